/*
 * Stand-in for the Unity engine's math types (Vector2, Vector3, Quaternion, Mathf, Random, Color),
 * written from what the game's scripts call; the real engine cannot be had outside Unity.
 */
namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2( float _x, float _y ) { x = _x; y = _y; }

		public static Vector2 zero { get { return new Vector2( 0, 0 ); } }
		public float magnitude { get { return (float)System.Math.Sqrt( x * x + y * y ); } }
		public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

		public static Vector2 operator +( Vector2 _a, Vector2 _b ) { return new Vector2( _a.x + _b.x, _a.y + _b.y ); }
		public static Vector2 operator -( Vector2 _a, Vector2 _b ) { return new Vector2( _a.x - _b.x, _a.y - _b.y ); }
		public static Vector2 operator -( Vector2 _a ) { return new Vector2( -_a.x, -_a.y ); }
		public static Vector2 operator *( Vector2 _a, float _d ) { return new Vector2( _a.x * _d, _a.y * _d ); }
		public static Vector2 operator /( Vector2 _a, float _d ) { return new Vector2( _a.x / _d, _a.y / _d ); }
		public static implicit operator Vector3( Vector2 _v ) { return new Vector3( _v.x, _v.y, 0 ); }
		public static implicit operator Vector2( Vector3 _v ) { return new Vector2( _v.x, _v.y ); }
		public override string ToString() { return string.Format( "({0:F1}, {1:F1})", x, y ); }
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3( float _x, float _y, float _z ) { x = _x; y = _y; z = _z; }

		public static Vector3 zero { get { return new Vector3( 0, 0, 0 ); } }
		public static Vector3 up { get { return new Vector3( 0, 1, 0 ); } }
		public float magnitude { get { return (float)System.Math.Sqrt( x * x + y * y + z * z ); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this * ( 1 / m ) : zero; } }

		public static float Distance( Vector3 _a, Vector3 _b ) { return ( _a - _b ).magnitude; }

		public static Vector3 operator +( Vector3 _a, Vector3 _b ) { return new Vector3( _a.x + _b.x, _a.y + _b.y, _a.z + _b.z ); }
		public static Vector3 operator -( Vector3 _a, Vector3 _b ) { return new Vector3( _a.x - _b.x, _a.y - _b.y, _a.z - _b.z ); }
		public static Vector3 operator *( Vector3 _a, float _d ) { return new Vector3( _a.x * _d, _a.y * _d, _a.z * _d ); }
		public override string ToString() { return string.Format( "({0:F1}, {1:F1}, {2:F1})", x, y, z ); }
	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion( float _x, float _y, float _z, float _w ) { x = _x; y = _y; z = _z; w = _w; }

		public static Quaternion identity { get { return new Quaternion( 0, 0, 0, 1 ); } }

		public static Quaternion AngleAxis( float _angle, Vector3 _axis )
		{
			Vector3 n = _axis.normalized;
			double half = _angle * System.Math.PI / 360;
			float s = (float)System.Math.Sin( half );
			return new Quaternion( n.x * s, n.y * s, n.z * s, (float)System.Math.Cos( half ) );
		}

		// Unity's order: about z, then x, then y.
		public static Quaternion Euler( Vector3 _angles )
		{
			return AngleAxis( _angles.y, new Vector3( 0, 1, 0 ) ) * AngleAxis( _angles.x, new Vector3( 1, 0, 0 ) ) * AngleAxis( _angles.z, new Vector3( 0, 0, 1 ) );
		}

		public static Quaternion Inverse( Quaternion _q ) { return new Quaternion( -_q.x, -_q.y, -_q.z, _q.w ); }

		public static Quaternion operator *( Quaternion _a, Quaternion _b )
		{
			return new Quaternion(
				_a.w * _b.x + _a.x * _b.w + _a.y * _b.z - _a.z * _b.y,
				_a.w * _b.y - _a.x * _b.z + _a.y * _b.w + _a.z * _b.x,
				_a.w * _b.z + _a.x * _b.y - _a.y * _b.x + _a.z * _b.w,
				_a.w * _b.w - _a.x * _b.x - _a.y * _b.y - _a.z * _b.z );
		}

		public static Vector3 operator *( Quaternion _q, Vector3 _v )
		{
			Quaternion r = _q * new Quaternion( _v.x, _v.y, _v.z, 0 ) * Inverse( _q );
			return new Vector3( r.x, r.y, r.z );
		}
	}

	public static class Mathf
	{
		public static float Sign( float _f ) { return _f >= 0 ? 1 : -1; }
		public static int FloorToInt( float _f ) { return (int)System.Math.Floor( _f ); }
		public static int Clamp( int _value, int _min, int _max ) { return System.Math.Clamp( _value, _min, _max ); }
	}

	public static class Random
	{
		static System.Random s_random = new System.Random();

		public static void InitState( int _seed ) { s_random = new System.Random( _seed ); }

		// The upper bound is left out.
		public static int Range( int _min, int _max ) { return _max > _min ? s_random.Next( _min, _max ) : _min; }
		/// <summary>
		/// Unity's float Range can return _max itself, while this stub scales NextDouble, which
		/// stays below one, so only rounding to float could reach _max.
		/// </summary>
		public static float Range( float _min, float _max ) { return _min + (float)s_random.NextDouble() * ( _max - _min ); }

		public static Vector2 insideUnitCircle
		{
			get
			{
				double angle = s_random.NextDouble() * 2 * System.Math.PI;
				float radius = (float)System.Math.Sqrt( s_random.NextDouble() );
				return new Vector2( (float)System.Math.Cos( angle ) * radius, (float)System.Math.Sin( angle ) * radius );
			}
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color( float _r, float _g, float _b ) { r = _r; g = _g; b = _b; a = 1; }

		public static Color white { get { return new Color( 1, 1, 1 ); } }
		public static Color red { get { return new Color( 1, 0, 0 ); } }
		public static Color green { get { return new Color( 0, 1, 0 ); } }
		public static Color yellow { get { return new Color( 1, 0.92f, 0.016f ); } }
		public static Color cyan { get { return new Color( 0, 1, 1 ); } }
		public static Color magenta { get { return new Color( 1, 0, 1 ); } }
	}
}
