// Stand-in for the Unity engine: Vector3, Color, Mathf and Random.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3( float x, float y ) { this.x = x; this.y = y; z = 0f; }
		public Vector3( float x, float y, float z ) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3( 0f, 0f, 0f ); } }
		public static Vector3 one { get { return new Vector3( 1f, 1f, 1f ); } }
		public static Vector3 up { get { return new Vector3( 0f, 1f, 0f ); } }

		public float magnitude { get { return (float)Math.Sqrt( x * x + y * y + z * z ); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

		public static float Distance( Vector3 a, Vector3 b ) { return ( a - b ).magnitude; }
		public static float Dot( Vector3 a, Vector3 b ) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Scale( Vector3 a, Vector3 b ) { return new Vector3( a.x * b.x, a.y * b.y, a.z * b.z ); }

		public static Vector3 operator +( Vector3 a, Vector3 b ) { return new Vector3( a.x + b.x, a.y + b.y, a.z + b.z ); }
		public static Vector3 operator -( Vector3 a, Vector3 b ) { return new Vector3( a.x - b.x, a.y - b.y, a.z - b.z ); }
		public static Vector3 operator -( Vector3 a ) { return new Vector3( -a.x, -a.y, -a.z ); }
		public static Vector3 operator *( Vector3 a, float d ) { return new Vector3( a.x * d, a.y * d, a.z * d ); }
		public static Vector3 operator *( float d, Vector3 a ) { return a * d; }
		public static Vector3 operator /( Vector3 a, float d ) { return new Vector3( a.x / d, a.y / d, a.z / d ); }
		// Equal when closer than 1e-5, as in the engine.
		public static bool operator ==( Vector3 a, Vector3 b ) { Vector3 d = a - b; return Dot( d, d ) < 9.99999944E-11f; }
		public static bool operator !=( Vector3 a, Vector3 b ) { return !( a == b ); }
		public override bool Equals( object o ) { return o is Vector3 && x == ( (Vector3)o ).x && y == ( (Vector3)o ).y && z == ( (Vector3)o ).z; }
		public override int GetHashCode() { return x.GetHashCode() ^ ( y.GetHashCode() << 2 ) ^ ( z.GetHashCode() >> 2 ); }

		public override string ToString()
		{
			return string.Format( CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z );
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color( float r, float g, float b ) : this( r, g, b, 1f ) { }
		public Color( float r, float g, float b, float a ) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white { get { return new Color( 1f, 1f, 1f ); } }
		public static Color red { get { return new Color( 1f, 0f, 0f ); } }
		public static Color blue { get { return new Color( 0f, 0f, 1f ); } }

		/// <summary>
		/// Compares the components exactly, unlike Unity, whose Color == counts two colours as
		/// equal when they differ by less than a small epsilon.
		/// </summary>
		public static bool operator ==( Color x, Color y ) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
		public static bool operator !=( Color x, Color y ) { return !( x == y ); }
		public override bool Equals( object o ) { return o is Color && this == (Color)o; }
		public override int GetHashCode() { return r.GetHashCode() ^ ( g.GetHashCode() << 2 ) ^ ( b.GetHashCode() >> 2 ) ^ ( a.GetHashCode() >> 1 ); }
		public override string ToString() { return string.Format( CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a ); }
	}

	public static class Mathf
	{
		public static float Min( float a, float b ) { return a < b ? a : b; }
		public static int Min( int a, int b ) { return a < b ? a : b; }
		public static float Max( float a, float b ) { return a > b ? a : b; }
		public static int Max( int a, int b ) { return a > b ? a : b; }
		public static float Clamp( float value, float min, float max ) { return value < min ? min : value > max ? max : value; }
		public static float Clamp01( float value ) { return Clamp( value, 0f, 1f ); }
		public static float Sin( float f ) { return (float)Math.Sin( f ); }
		public static float Abs( float f ) { return Math.Abs( f ); }
		public static int FloorToInt( float f ) { return (int)Math.Floor( f ); }
	}

	// One generator for the run, seeded from GAME_SEED when it is set.
	public static class Random
	{
		static System.Random s_random = NewRandom();

		static System.Random NewRandom()
		{
			int seed;
			// Unity has no such environment hook; an unset or non-integer GAME_SEED leaves
			// System.Random on its default seed.
			return int.TryParse( Environment.GetEnvironmentVariable( "GAME_SEED" ), out seed ) ? new System.Random( seed ) : new System.Random();
		}

		// Host and test hook.
		public static void Seed( int seed ) { s_random = new System.Random( seed ); }

		// Both ends included.
		public static float Range( float min, float max ) { return min + ( max - min ) * (float)( s_random.Next( 0x1000001 ) / (double)0x1000000 ); }
		// The maximum excluded.
		public static int Range( int min, int max ) { return max <= min ? min : s_random.Next( min, max ); }
	}
}
