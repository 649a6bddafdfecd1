// Stand-in for the Unity engine: Physics (gravity, Raycast against box colliders), RaycastHit, Collider, BoxCollider.
using System;

namespace UnityEngine
{
	public static class Physics
	{
		public static Vector3 gravity = new Vector3( 0f, -9.81f, 0f );

		// Nearest enabled BoxCollider on an active scene object, as an axis-aligned box, within distance
		// along the normalized direction. Boxes that hold the origin are ignored, as in the engine.
		public static bool Raycast( Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance )
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			if( dir.x == 0f && dir.y == 0f && dir.z == 0f ) return false;
			float best = float.PositiveInfinity;
			foreach( GameObject go in Engine.Objects )
			{
				if( !go.activeInHierarchy ) continue;
				foreach( BoxCollider box in go.GetComponents<BoxCollider>() )
				{
					if( !box.enabled ) continue;
					Vector3 center = box.transform.position + box.center;
					Vector3 ext = Vector3.Scale( box.size, box.transform.lossyScale ) / 2f;
					Vector3 min = center - Abs( ext ), max = center + Abs( ext );
					float t;
					if( !Slab( origin, dir, min, max, out t ) || t > distance || t >= best ) continue;
					best = t;
					hitInfo = new RaycastHit { point = origin + dir * t, collider = box };
				}
			}
			return !float.IsPositiveInfinity( best );
		}

		static Vector3 Abs( Vector3 v ) { return new Vector3( Math.Abs( v.x ), Math.Abs( v.y ), Math.Abs( v.z ) ); }

		// Entry distance of the ray into the box; false when it misses or starts inside.
		static bool Slab( Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float enter )
		{
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
			for( int i = 0; i < 3; i++ )
			{
				if( ds[i] == 0f )
				{
					if( os[i] < mins[i] || os[i] > maxs[i] ) { enter = 0f; return false; }
					continue;
				}
				float t1 = ( mins[i] - os[i] ) / ds[i], t2 = ( maxs[i] - os[i] ) / ds[i];
				tMin = Math.Max( tMin, Math.Min( t1, t2 ) );
				tMax = Math.Min( tMax, Math.Max( t1, t2 ) );
			}
			enter = tMin;
			return tMin <= tMax && tMin > 0f;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Collider collider;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}
}
