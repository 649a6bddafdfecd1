// Stand-in for the Unity engine: Camera, with orthographic conversions between world, viewport and screen.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool isOrthoGraphic = true;
		public float orthographicSize = 5f;
		public float fov = 60f;

		public float aspect { get { return Screen.width / (float)Screen.height; } }

		// The view is centred on the camera; half height = orthographicSize, half width = that * aspect.
		// The perspective path uses the same formula.
		public Vector3 WorldToViewportPoint( Vector3 p )
		{
			Vector3 c = transform.position;
			float h = orthographicSize, w = orthographicSize * aspect;
			return new Vector3( ( p.x - c.x ) / ( 2f * w ) + 0.5f, ( p.y - c.y ) / ( 2f * h ) + 0.5f, p.z - c.z );
		}

		public Vector3 ViewportToWorldPoint( Vector3 v )
		{
			Vector3 c = transform.position;
			float h = orthographicSize, w = orthographicSize * aspect;
			return new Vector3( c.x + ( v.x - 0.5f ) * 2f * w, c.y + ( v.y - 0.5f ) * 2f * h, c.z + v.z );
		}

		public Vector3 ScreenToWorldPoint( Vector3 s )
		{
			return ViewportToWorldPoint( new Vector3( s.x / Screen.width, s.y / Screen.height, s.z ) );
		}
	}
}
