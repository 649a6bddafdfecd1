// Test helpers: a fresh engine, fresh game singletons and an empty data folder for each test.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

public abstract class GameTest : IDisposable
{
	protected readonly string DataDir = Path.Combine( Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString( "N" ) );

	protected GameTest()
	{
		Environment.SetEnvironmentVariable( "GAME_DATA_DIR", DataDir );
		Engine.Reset();
		UnityEngine.Random.Seed( 1 );
		Facebook.FB.Reset();
		ParseClass.ResetServer();
		GoogleIAB.testPaysPurchases = false;
		// Singletons live in static fields named m_… or s_…; events of the billing plug-in are static too.
		foreach( Type type in typeof( GameData ).Assembly.GetTypes() )
		{
			if( type.Namespace != null ) continue;
			foreach( FieldInfo field in type.GetFields( BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public ) )
			{
				bool singleton = ( field.Name.StartsWith( "m_" ) || field.Name.StartsWith( "s_" ) ) && !field.IsInitOnly && !field.IsLiteral;
				if( singleton || type == typeof( GoogleIABManager ) && typeof( Delegate ).IsAssignableFrom( field.FieldType ) )
				{
					field.SetValue( null, field.FieldType.IsValueType ? Activator.CreateInstance( field.FieldType ) : null );
				}
			}
		}
		Scenes.Install();
	}

	public void Dispose()
	{
		Engine.Reset();
		if( Directory.Exists( DataDir ) ) Directory.Delete( DataDir, true );
	}

	protected void Load( string scene )
	{
		Engine.LoadScene( scene );
	}

	/// <summary>
	/// Writes the sample facebook.json into the server folder, so sign-in succeeds.
	/// </summary>
	protected void WithFacebook()
	{
		File.Copy( Path.Combine( RepoRoot, "example", "facebook.json" ), Facebook.FB.DataPath, true );
	}

	/// <summary>
	/// Writes setting.json, the file SettingData reads, as a saved setting would be.
	/// </summary>
	protected static void SavedSetting( bool music, bool effect, bool push )
	{
		string json = MiniJSON.Json.Serialize( new System.Collections.Hashtable { { "control", 0 }, { "tutorial", true }, { "bgm", music }, { "effect", effect }, { "push", push } } );
		File.WriteAllText( Path.Combine( Application.persistentDataPath, "setting.json" ), json );
	}

	protected void SignIn()
	{
		WithFacebook();
		FlyingBoyFacebook.Instance.Login();
	}

	protected static string RepoRoot
	{
		get
		{
			string dir = AppContext.BaseDirectory;
			while( !File.Exists( Path.Combine( dir, "README.md" ) ) ) dir = Path.GetDirectoryName( dir );
			return dir;
		}
	}

	protected static GameObject Find( string path )
	{
		foreach( GameObject go in Engine.Objects )
		{
			if( go.activeInHierarchy && ( go.name == path || go.transform.parent != null && go.transform.parent.name + "/" + go.name == path ) ) return go;
		}
		return null;
	}

	protected static bool Active( string path )
	{
		return Find( path ) != null;
	}

	protected static T Get<T>() where T : Component
	{
		return Engine.Objects.Select( go => go.GetComponent<T>() ).First( c => c != null );
	}

	protected static bool Playing( AudioClip clip )
	{
		return AudioManager.Instance.GetComponents<AudioSource>().Any( s => s.clip == clip && s.isPlaying );
	}

	protected static string Text( string path )
	{
		return Find( path ).GetComponent<UILabel>().text;
	}

	/// <summary>
	/// What the action prints (Debug.Log lines among it).
	/// </summary>
	protected static string Output( Action action )
	{
		TextWriter old = Console.Out;
		StringWriter writer = new StringWriter();
		Console.SetOut( writer );
		try { action(); } finally { Console.SetOut( old ); }
		return writer.ToString();
	}

	protected static void Click( string path )
	{
		Assert.True( Scenes.Click( path ), "no active " + path );
		Engine.Step();
	}
}
