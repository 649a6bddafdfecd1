// Stand-in for the Unity engine: Transform, position and scale in a parent hierarchy (no rotation).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Vector3 m_localPosition;
		internal Vector3 m_localScale = Vector3.one;
		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }

		public Vector3 lossyScale
		{
			get { return ReferenceEquals( m_parent, null ) ? m_localScale : Vector3.Scale( m_parent.lossyScale, m_localScale ); }
		}

		// World position = parent.position + Scale(parent.lossyScale, localPosition).
		public Vector3 position
		{
			get { return ReferenceEquals( m_parent, null ) ? m_localPosition : m_parent.position + Vector3.Scale( m_parent.lossyScale, m_localPosition ); }
			set
			{
				if( ReferenceEquals( m_parent, null ) ) { m_localPosition = value; return; }
				Vector3 s = m_parent.lossyScale, d = value - m_parent.position;
				m_localPosition = new Vector3( Div( d.x, s.x ), Div( d.y, s.y ), Div( d.z, s.z ) );
			}
		}

		static float Div( float a, float b ) { return b == 0f ? 0f : a / b; }

		// Keeps the world position, like the engine.
		public Transform parent
		{
			get { return m_parent; }
			set
			{
				if( ReferenceEquals( value, m_parent ) ) return;
				Vector3 world = position;
				if( !ReferenceEquals( m_parent, null ) ) m_parent.m_children.Remove( this );
				m_parent = value;
				if( !ReferenceEquals( value, null ) ) value.m_children.Add( this );
				position = world;
				Engine.ActiveChanged( gameObject );
			}
		}

		public Transform root { get { return ReferenceEquals( m_parent, null ) ? this : m_parent.root; } }
		public int childCount { get { return m_children.Count; } }
		/// <summary>
		/// An index outside the children throws List's ArgumentOutOfRangeException here, while
		/// Unity throws a UnityException for an out-of-bounds child.
		/// </summary>
		public Transform GetChild( int index ) { return m_children[index]; }
	}
}
