// Stand-in for the Unity engine: Time, Screen, Application, SystemInfo, Input, Debug, Resources and Social (Game Center).
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	// Engine time: exactly 0.02 s a frame.
	public static class Time
	{
		public static float time { get { return (float)( Engine.s_frame * 0.02 ); } }
		public static float realtimeSinceStartup { get { return time; } }
		public static int frameCount { get { return Engine.s_frame; } }
	}

	public static class Screen
	{
		public static int width = 640;
		public static int height = 960;
		public static int sleepTimeout = -2;	// the system's setting
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static string loadedLevelName { get { return Engine.CurrentScene; } }

		public static string persistentDataPath { get { return DataFolder( "persistent" ); } }
		public static string temporaryCachePath { get { return DataFolder( "cache" ); } }

		// Under GAME_DATA_DIR (read each time), else under the working directory; created when read.
		internal static string DataFolder( string name )
		{
			string root = Environment.GetEnvironmentVariable( "GAME_DATA_DIR" );
			string path = Path.Combine( string.IsNullOrEmpty( root ) ? Directory.GetCurrentDirectory() : root, name );
			Directory.CreateDirectory( path );
			return path;
		}

		// The load happens when the current frame ends.
		public static void LoadLevel( string name ) { Engine.s_pendingLoad = name; }
		public static void Quit() { Engine.IsQuit = true; }
		public static void OpenURL( string url ) { Console.WriteLine( "OpenURL: " + url ); }
	}

	public static class SystemInfo
	{
		// GAME_DEVICE_ID when set, else a hash of the machine's name.
		public static string deviceUniqueIdentifier
		{
			get
			{
				string id = Environment.GetEnvironmentVariable( "GAME_DEVICE_ID" );
				if( !string.IsNullOrEmpty( id ) ) return id;
				return Convert.ToHexString( SHA1.HashData( Encoding.UTF8.GetBytes( Environment.MachineName ) ) ).ToLowerInvariant();
			}
		}
	}

	public enum KeyCode { None = 0, Escape = 27 }

	// Set by the host; mouse button 0 stands for touch 0.
	public static class Input
	{
		static bool s_button;
		static HashSet<KeyCode> s_keys = new HashSet<KeyCode>();

		public static Vector3 acceleration { get; set; }
		public static Vector3 mousePosition { get; set; }
		public static bool GetMouseButton( int button ) { return button == 0 && s_button; }
		public static bool GetKeyDown( KeyCode key ) { return s_keys.Contains( key ); }

		// Host hooks. A pressed key shows as down during the next frame.
		public static void SetMouseButton( bool down ) { s_button = down; }

		public static void PressKey( KeyCode key ) { s_keys.Add( key ); }

		internal static void EndFrame() { s_keys.Clear(); }

		internal static void Clear()
		{
			EndFrame();
			s_button = false;
			acceleration = mousePosition = Vector3.zero;
		}
	}

	public static class Debug
	{
		public static void Log( object message ) { Console.WriteLine( message != null ? message.ToString() : "Null" ); }
	}

	public static class Resources
	{
		// Prefab assets by path, filled by the host.
		public static Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();

		// A registered prefab, else a blank placeholder picture named path.
		public static Object Load( string path )
		{
			GameObject prefab;
			if( Prefabs.TryGetValue( path, out prefab ) ) return prefab;
			return new Texture { name = path };
		}
	}

	// Game Center: keeps the best score reported to each board.
	public static class Social
	{
		public static IDictionary<string, long> ReportedScores = new Dictionary<string, long>();

		public static void ReportScore( long score, string board, Action<bool> callback )
		{
			long best;
			if( !ReportedScores.TryGetValue( board, out best ) || score > best ) ReportedScores[board] = score;
			if( callback != null ) callback( true );
		}

		public static void ShowLeaderboardUI()
		{
			foreach( KeyValuePair<string, long> pair in ReportedScores )
				Console.WriteLine( "Leaderboard " + pair.Key + ": " + pair.Value );
		}
	}
}
