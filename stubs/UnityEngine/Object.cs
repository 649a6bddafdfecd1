// Stand-in for the Unity engine: Object, the base of engine objects, with Instantiate and Unity's "fake null".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string m_name = "";
		internal bool m_destroyed;

		public virtual string name { get { return m_name; } set { m_name = value; } }

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==( Object a, Object b )
		{
			bool aNull = IsNull( a ), bNull = IsNull( b );
			if( aNull || bNull ) return aNull && bNull;
			return ReferenceEquals( a, b );
		}
		public static bool operator !=( Object a, Object b ) { return !( a == b ); }
		public static implicit operator bool( Object o ) { return !IsNull( o ); }
		static bool IsNull( Object o ) { return ReferenceEquals( o, null ) || o.m_destroyed; }
		public override bool Equals( object o ) { return ReferenceEquals( this, o ); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate( Object original ) { return Clone( original ); }

		public static void DontDestroyOnLoad( Object target )
		{
			GameObject go = target as GameObject;
			if( go == null && target is Component ) go = ( (Component)target ).gameObject;
			if( go != null ) go.transform.root.gameObject.m_dontDestroy = true;
		}

		// Deep-clones the hierarchy, then points references inside it at the clones, then sends Awake.
		static Object Clone( Object original )
		{
			if( original == null ) throw new ArgumentException( "The Object you want to instantiate is null." );
			GameObject source = original as GameObject;
			if( source == null && original is Component ) source = ( (Component)original ).gameObject;
			if( source == null )
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>( ReferenceEqualityComparer.Instance );
			List<Component> components = new List<Component>();
			GameObject root = CloneTree( source, null, map, components );
			root.name = source.name + "(Clone)";
			root.transform.m_localPosition = source.transform.position;
			foreach( Component c in components ) Remap( c, map );
			Engine.Awaken( root );
			return map[original];
		}

		static GameObject CloneTree( GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> components )
		{
			GameObject go = new GameObject( source.name );
			go.tag = source.tag;
			go.m_activeSelf = source.m_activeSelf;
			Transform t = go.transform, st = source.transform;
			t.m_localPosition = st.m_localPosition;
			t.m_localScale = st.m_localScale;
			if( parent != null ) { t.m_parent = parent; parent.m_children.Add( t ); }
			map[source] = go;
			map[st] = t;
			foreach( Component c in source.m_components )
			{
				if( c is Transform ) continue;
				// MemberwiseClone copies every field, private and non-serialized ones included,
				// whereas Unity's Instantiate copies only serialized fields and leaves the rest at
				// their defaults; Remap below likewise walks all declared fields, not only
				// serialized ones.
				Component copy = (Component)c.MemberwiseClone();
				copy.OnCloned( go );
				go.m_components.Add( copy );
				components.Add( copy );
				map[c] = copy;
			}
			foreach( Transform child in st.m_children ) CloneTree( child.gameObject, t, map, components );
			return go;
		}

		static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

		// The script's own fields (engine base classes keep their state themselves).
		static FieldInfo[] FieldsOf( Type type )
		{
			FieldInfo[] result;
			if( s_fields.TryGetValue( type, out result ) ) return result;
			List<FieldInfo> list = new List<FieldInfo>();
			for( Type t = type; t != typeof( MonoBehaviour ) && t != typeof( Behaviour ) && t != typeof( Component ); t = t.BaseType )
				list.AddRange( t.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) );
			return s_fields[type] = list.ToArray();
		}

		static void Remap( Component c, Dictionary<Object, Object> map )
		{
			foreach( FieldInfo f in FieldsOf( c.GetType() ) )
			{
				object value = f.GetValue( c );
				Object o = value as Object;
				Object mapped;
				if( !ReferenceEquals( o, null ) )
				{
					if( map.TryGetValue( o, out mapped ) ) f.SetValue( c, mapped );
				}
				else if( value is Delegate )
				{
					f.SetValue( c, null );	// the engine does not copy delegates
				}
				else if( value is Array && ( (Array)value ).Rank == 1 )
				{
					f.SetValue( c, RemapList( (IList)( (Array)value ).Clone(), map ) );
				}
				else if( value != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof( List<> ) )
				{
					f.SetValue( c, RemapList( (IList)Activator.CreateInstance( value.GetType(), value ), map ) );
				}
			}
		}

		static IList RemapList( IList list, Dictionary<Object, Object> map )
		{
			for( int i = 0; i < list.Count; i++ )
			{
				Object o = list[i] as Object;
				Object mapped;
				if( !ReferenceEquals( o, null ) && map.TryGetValue( o, out mapped ) ) list[i] = mapped;
			}
			return list;
		}
	}
}
