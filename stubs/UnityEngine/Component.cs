// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (scripts and their coroutines).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal bool m_awoken;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }

		public T GetComponent<T>() where T : Component { return m_gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return m_gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return m_gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>( bool includeInactive = false ) where T : Component { return m_gameObject.GetComponentsInChildren<T>( includeInactive ); }
		public void SendMessage( string methodName, object value = null ) { m_gameObject.SendMessage( methodName, value ); }

		public Camera camera { get { return m_gameObject.camera; } }
		public Animation animation { get { return m_gameObject.animation; } }
		public Collider collider { get { return m_gameObject.collider; } }
		public Renderer renderer { get { return m_gameObject.renderer; } }

		// A fresh copy made by Instantiate: engine state is not taken from the source.
		internal virtual void OnCloned( GameObject go )
		{
			m_gameObject = go;
			m_awoken = false;
			m_destroyed = false;
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// In this stub enabled is a plain field, so setting it calls neither OnEnable nor
		/// OnDisable; in Unity it is a property whose change calls them.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_started;
		public bool useGUILayout = true;

		public Coroutine StartCoroutine( IEnumerator routine ) { return Engine.StartCoroutine( this, routine ); }

		internal override void OnCloned( GameObject go )
		{
			base.OnCloned( go );
			m_started = false;
		}
	}

	// A running coroutine: a stack of nested enumerators, resumed once a frame.
	public sealed class Coroutine
	{
		internal MonoBehaviour m_owner;
		internal Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal Coroutine m_waitFor;
		internal int m_readyFrame;
		internal bool m_done;
	}
}
