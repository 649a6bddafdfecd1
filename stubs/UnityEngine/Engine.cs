// Stand-in for the Unity engine: the player loop and the host's hooks (not Unity API), used by example/ and tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Engine
	{
		public static Action<string> SceneLoader;
		public static string CurrentScene = "";
		public static bool IsQuit;

		internal static int s_frame;
		internal static string s_pendingLoad;
		static List<GameObject> s_objects = new List<GameObject>();
		static List<Coroutine> s_coroutines = new List<Coroutine>();
		static Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

		// Every live scene object (a snapshot).
		public static IEnumerable<GameObject> Objects
		{
			get { return s_objects.FindAll( go => go.IsScene ); }
		}

		// Destroys every object but the registered prefabs (no OnDestroy) and clears time, input and the screen.
		public static void Reset()
		{
			HashSet<GameObject> keep = new HashSet<GameObject>();
			foreach( GameObject prefab in Resources.Prefabs.Values ) keep.UnionWith( Subtree( prefab ) );
			foreach( GameObject go in s_objects )
			{
				if( keep.Contains( go ) ) continue;
				go.m_destroyed = true;
				foreach( Component c in go.m_components ) c.m_destroyed = true;
			}
			s_objects.RemoveAll( go => !keep.Contains( go ) );
			s_coroutines.Clear();
			s_frame = 0;
			s_pendingLoad = null;
			CurrentScene = "";
			IsQuit = false;
			Input.Clear();
			Screen.width = 640;
			Screen.height = 960;
			Social.ReportedScores.Clear();
		}

		// Drops every object not under DontDestroyOnLoad, then builds the named scene through the host.
		public static void LoadScene( string name )
		{
			foreach( GameObject go in s_objects.ToArray() )
				if( go.IsScene && ReferenceEquals( go.transform.m_parent, null ) && !go.m_dontDestroy ) Destroy( go );
			CurrentScene = name;
			if( SceneLoader != null ) SceneLoader( name );
		}

		// One frame: Start, FixedUpdate, Update, coroutines, then a pending LoadLevel.
		public static void Step()
		{
			s_frame++;
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach( GameObject go in s_objects.ToArray() )
				if( go.IsScene && go.activeInHierarchy )
					foreach( Component c in go.m_components )
						if( c is MonoBehaviour ) scripts.Add( (MonoBehaviour)c );
			foreach( MonoBehaviour mb in scripts ) if( Live( mb ) ) EnsureStarted( mb );
			foreach( MonoBehaviour mb in scripts ) if( Live( mb ) ) { EnsureStarted( mb ); Send( mb, "FixedUpdate", null ); }
			foreach( MonoBehaviour mb in scripts ) if( Live( mb ) ) { EnsureStarted( mb ); Send( mb, "Update", null ); }
			foreach( Coroutine co in s_coroutines.ToArray() )
			{
				if( co.m_done ) continue;
				GameObject go = co.m_owner.gameObject;
				if( co.m_owner.m_destroyed || !go.IsScene || !go.activeInHierarchy ) { Stop( co ); continue; }
				if( co.m_waitFor != null ) { if( !co.m_waitFor.m_done ) continue; co.m_waitFor = null; Advance( co ); }
				else if( co.m_readyFrame <= s_frame ) Advance( co );
			}
			Input.EndFrame();
			if( s_pendingLoad != null )
			{
				string name = s_pendingLoad;
				s_pendingLoad = null;
				LoadScene( name );
			}
		}

		public static void Run( float seconds )
		{
			int frames = (int)Math.Round( seconds / 0.02 );
			for( int i = 0; i < frames && !IsQuit; i++ ) Step();
		}

		public static void Pause( bool isPause )
		{
			foreach( GameObject go in s_objects.ToArray() )
				if( go.IsScene && go.activeInHierarchy )
					foreach( Component c in go.m_components.ToArray() )
						if( c is MonoBehaviour && Live( (MonoBehaviour)c ) ) Send( c, "OnApplicationPause", isPause );
		}

		// An asset: it and its children get no messages and are not in the scene until Awaken.
		public static GameObject NewAsset( string name )
		{
			GameObject go = new GameObject( name );
			go.m_isAsset = true;
			return go;
		}

		// Asset roots become scene objects; then Awake goes to every component on their active objects.
		public static void Awaken( params GameObject[] roots )
		{
			foreach( GameObject root in roots ) root.transform.root.gameObject.m_isAsset = false;
			foreach( GameObject root in roots )
				foreach( GameObject go in Subtree( root ) )
					if( go.IsScene && go.activeInHierarchy )
						foreach( Component c in go.m_components.ToArray() ) SendAwake( c );
		}

		// Engine seconds since the frame (plus a hair, so a whole length ends on its frame).
		internal static float Elapsed( int frame ) { return (float)( ( s_frame - frame ) * 0.02 + 1e-6 ); }

		internal static void Register( GameObject go ) { s_objects.Add( go ); }

		// The object and its descendants in hierarchy order (depth first, parents first).
		internal static List<GameObject> Subtree( GameObject root, List<GameObject> list = null )
		{
			if( list == null ) list = new List<GameObject>();
			list.Add( root );
			foreach( Transform child in root.transform.m_children ) Subtree( child.gameObject, list );
			return list;
		}

		internal static GameObject Find( string name )
		{
			foreach( GameObject go in s_objects )
				if( go.name == name && go.IsScene && go.activeInHierarchy ) return go;
			return null;
		}

		// After an active flag or parent change: Awake for newly active scene objects, coroutines stop on inactive ones.
		internal static void ActiveChanged( GameObject root )
		{
			foreach( GameObject go in Subtree( root ) )
			{
				if( go.IsScene && go.activeInHierarchy )
				{
					foreach( Component c in go.m_components.ToArray() ) SendAwake( c );
				}
				else if( !go.activeInHierarchy )
				{
					foreach( Component c in go.m_components ) if( c is MonoBehaviour ) StopCoroutines( (MonoBehaviour)c );
				}
			}
		}

		internal static void SendAwake( Component c )
		{
			if( c.m_awoken || c.m_destroyed ) return;
			c.m_awoken = true;
			Send( c, "Awake", null );
		}

		static bool Live( MonoBehaviour mb )
		{
			return !mb.m_destroyed && mb.enabled && mb.gameObject.IsScene && mb.gameObject.activeInHierarchy;
		}

		static void EnsureStarted( MonoBehaviour mb )
		{
			if( mb.m_started ) return;
			SendAwake( mb );
			mb.m_started = true;
			Send( mb, "Start", null );
		}

		// Destroy: OnDestroy to awoken components first, then the objects leave the scene.
		internal static void Destroy( GameObject go )
		{
			if( go.m_dying ) return;
			List<GameObject> all = Subtree( go );
			foreach( GameObject g in all ) g.m_dying = true;
			foreach( GameObject g in all )
				foreach( Component c in g.m_components.ToArray() )
					if( c.m_awoken && !c.m_destroyed ) Send( c, "OnDestroy", null );
			Transform parent = go.transform.m_parent;
			if( !ReferenceEquals( parent, null ) ) { parent.m_children.Remove( go.transform ); go.transform.m_parent = null; }
			foreach( GameObject g in all )
			{
				foreach( Component c in g.m_components ) Kill( c );
				g.m_destroyed = true;
				s_objects.Remove( g );
			}
		}

		static void Kill( Component c )
		{
			c.m_destroyed = true;
			if( c is MonoBehaviour ) StopCoroutines( (MonoBehaviour)c );
		}

		// Runs to the first yield at once.
		internal static Coroutine StartCoroutine( MonoBehaviour owner, IEnumerator routine )
		{
			Coroutine co = new Coroutine { m_owner = owner };
			if( !owner.gameObject.activeInHierarchy )
			{
				Debug.Log( "Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!" );
				co.m_done = true;
				return co;
			}
			co.m_stack.Push( routine );
			s_coroutines.Add( co );
			Advance( co );
			return co;
		}

		internal static void StopCoroutines( MonoBehaviour owner )
		{
			foreach( Coroutine co in s_coroutines.ToArray() )
				if( ReferenceEquals( co.m_owner, owner ) ) Stop( co );
		}

		static void Stop( Coroutine co )
		{
			co.m_done = true;
			s_coroutines.Remove( co );
		}

		// Steps until the next wait: `yield return null` (or any other value) waits a frame, a nested
		// IEnumerator runs inside, a Coroutine is waited for.
		static void Advance( Coroutine co )
		{
			while( !co.m_done )
			{
				IEnumerator top = co.m_stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch { Stop( co ); throw; }
				if( co.m_done ) return;
				if( !more )
				{
					co.m_stack.Pop();
					if( co.m_stack.Count == 0 ) Stop( co );
					continue;
				}
				object current = top.Current;
				if( current is IEnumerator ) { co.m_stack.Push( (IEnumerator)current ); continue; }
				Coroutine other = current as Coroutine;
				if( other != null ) { if( !other.m_done ) { co.m_waitFor = other; return; } continue; }
				co.m_readyFrame = s_frame + 1;
				return;
			}
		}

		// Calls the named method (private ones and base classes' too) when the component has it.
		internal static void Send( Component c, string message, object arg )
		{
			MethodInfo method = FindMethod( c.GetType(), message );
			if( method == null ) return;
			ParameterInfo[] ps = method.GetParameters();
			object[] args = null;
			if( ps.Length > 0 )
			{
				args = new object[ps.Length];
				for( int i = 0; i < ps.Length; i++ )
				{
					Type t = ps[i].ParameterType;
					args[i] = i == 0 && arg != null ? arg : t.IsValueType ? Activator.CreateInstance( t ) : null;
				}
			}
			object result;
			try { result = method.Invoke( c, args ); }
			catch( TargetInvocationException e ) { ExceptionDispatchInfo.Capture( e.InnerException ).Throw(); throw; }
			if( result is IEnumerator && c is MonoBehaviour ) StartCoroutine( (MonoBehaviour)c, (IEnumerator)result );
		}

		static MethodInfo FindMethod( Type type, string name )
		{
			MethodInfo found;
			if( s_methods.TryGetValue( ( type, name ), out found ) ) return found;
			for( Type t = type; t != null && found == null; t = t.BaseType )
				foreach( MethodInfo m in t.GetMethods( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) )
					if( m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition ) { found = m; break; }
			return s_methods[( type, name )] = found;
		}
	}
}
