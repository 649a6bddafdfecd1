// Stand-in for the Unity engine: GameObject, a named holder of components with active flags.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_isAsset;		// meaningful on a root: the hierarchy is an asset, not in the scene
		internal bool m_dontDestroy;	// meaningful on a root: survives LoadLevel
		internal bool m_dying;
		Transform m_transform;

		/// <summary>
		/// Any string is accepted here; Unity checks a tag when it is set and raises an error for
		/// one that is not defined in the project's tag list.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this( "New Game Object" ) { }

		public GameObject( string name )
		{
			this.name = name;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add( m_transform );
			Engine.Register( this );
		}

		public Transform transform { get { return m_transform; } }
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get { return m_activeSelf && ( ReferenceEquals( m_transform.m_parent, null ) || m_transform.m_parent.gameObject.activeInHierarchy ); }
		}

		// In the scene: not destroyed and not part of an asset.
		internal bool IsScene { get { return !m_destroyed && !m_transform.root.gameObject.m_isAsset; } }

		public void SetActive( bool value )
		{
			m_activeSelf = value;
			Engine.ActiveChanged( this );
		}

		public void SetActiveRecursively( bool value )
		{
			foreach( GameObject go in Engine.Subtree( this ) ) go.m_activeSelf = value;
			Engine.ActiveChanged( this );
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent( typeof( T ) ); }

		public Component AddComponent( Type type )
		{
			Component c = (Component)Activator.CreateInstance( type, true );
			c.m_gameObject = this;
			m_components.Add( c );
			if( IsScene && activeInHierarchy ) Engine.SendAwake( c );
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent( typeof( T ) ); }

		public Component GetComponent( Type type )
		{
			foreach( Component c in m_components )
				if( !c.m_destroyed && type.IsInstanceOfType( c ) ) return c;
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach( Component c in m_components )
				if( !c.m_destroyed && c is T ) list.Add( (T)c );
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>( bool includeInactive = false ) where T : Component
		{
			List<T> list = new List<T>();
			foreach( GameObject go in Engine.Subtree( this ) )
				if( includeInactive || go.activeInHierarchy ) list.AddRange( go.GetComponents<T>() );
			return list.ToArray();
		}

		public static GameObject Find( string name ) { return Engine.Find( name ); }

		// Calls the named method (private ones too) on every component that has it.
		public void SendMessage( string methodName, object value = null )
		{
			if( m_destroyed || !activeInHierarchy ) return;
			foreach( Component c in m_components.ToArray() )
				if( !c.m_destroyed ) Engine.Send( c, methodName, value );
		}

		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
	}
}
