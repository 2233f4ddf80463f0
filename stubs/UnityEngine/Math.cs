// Stand-in for the Unity engine: vectors, rotations and the maths helpers. Left-handed, y up,
// angles in degrees; Euler angles apply z, then x, then y.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float _x, float _y) { x = _x; y = _y; }
		public static Vector2 zero { get { return new Vector2(0f, 0f); } }
		public static Vector2 operator +(Vector2 _a, Vector2 _b) { return new Vector2(_a.x + _b.x, _a.y + _b.y); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float _x, float _y, float _z) { x = _x; y = _y; z = _z; }

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
		public Vector3 normalized { get { float t_m = magnitude; return t_m > 1e-5f ? this / t_m : zero; } }

		public static Vector3 operator +(Vector3 _a, Vector3 _b) { return new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z); }
		public static Vector3 operator -(Vector3 _a, Vector3 _b) { return new Vector3(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z); }
		public static Vector3 operator -(Vector3 _a) { return new Vector3(-_a.x, -_a.y, -_a.z); }
		public static Vector3 operator *(Vector3 _a, float _d) { return new Vector3(_a.x * _d, _a.y * _d, _a.z * _d); }
		public static Vector3 operator *(float _d, Vector3 _a) { return _a * _d; }
		public static Vector3 operator /(Vector3 _a, float _d) { return new Vector3(_a.x / _d, _a.y / _d, _a.z / _d); }

		public static float Dot(Vector3 _a, Vector3 _b) { return _a.x * _b.x + _a.y * _b.y + _a.z * _b.z; }
		public static Vector3 Cross(Vector3 _a, Vector3 _b)
		{
			return new Vector3(_a.y * _b.z - _a.z * _b.y, _a.z * _b.x - _a.x * _b.z, _a.x * _b.y - _a.y * _b.x);
		}
		public static float Distance(Vector3 _a, Vector3 _b) { return (_a - _b).magnitude; }
		public static float Angle(Vector3 _from, Vector3 _to)
		{
			float t_d = (float)Math.Sqrt(_from.sqrMagnitude * _to.sqrMagnitude);
			if (t_d < 1e-15f) return 0f;
			return (float)(Math.Acos(Mathf.Clamp(Dot(_from, _to) / t_d, -1f, 1f)) * 180.0 / Math.PI);
		}
		public static Vector3 MoveTowards(Vector3 _current, Vector3 _target, float _max_delta)
		{
			Vector3 t_d = _target - _current;
			float t_m = t_d.magnitude;
			if (t_m <= _max_delta || t_m == 0f) return _target;
			return _current + t_d / t_m * _max_delta;
		}
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float _x, float _y, float _z, float _w) { x = _x; y = _y; z = _z; w = _w; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public static Quaternion operator *(Quaternion _a, Quaternion _b)
		{
			return new Quaternion(
				_a.w * _b.x + _a.x * _b.w + _a.y * _b.z - _a.z * _b.y,
				_a.w * _b.y - _a.x * _b.z + _a.y * _b.w + _a.z * _b.x,
				_a.w * _b.z + _a.x * _b.y - _a.y * _b.x + _a.z * _b.w,
				_a.w * _b.w - _a.x * _b.x - _a.y * _b.y - _a.z * _b.z);
		}

		public static Vector3 operator *(Quaternion _q, Vector3 _v)
		{
			Vector3 t_u = new Vector3(_q.x, _q.y, _q.z);
			Vector3 t_c = Vector3.Cross(t_u, _v);
			return _v + t_c * (2f * _q.w) + Vector3.Cross(t_u, t_c) * 2f;
		}

		public static Quaternion Inverse(Quaternion _q)
		{
			float t_n = _q.x * _q.x + _q.y * _q.y + _q.z * _q.z + _q.w * _q.w;
			return new Quaternion(-_q.x / t_n, -_q.y / t_n, -_q.z / t_n, _q.w / t_n);
		}

		static Quaternion Axis(float _degrees, float _ax, float _ay, float _az)
		{
			double t_half = _degrees * Math.PI / 360.0;
			float t_s = (float)Math.Sin(t_half);
			return new Quaternion(_ax * t_s, _ay * t_s, _az * t_s, (float)Math.Cos(t_half));
		}

		public static Quaternion Euler(float _x, float _y, float _z)
		{
			return Axis(_y, 0f, 1f, 0f) * Axis(_x, 1f, 0f, 0f) * Axis(_z, 0f, 0f, 1f);
		}
		public static Quaternion Euler(Vector3 _euler) { return Euler(_euler.x, _euler.y, _euler.z); }

		public Vector3 eulerAngles
		{
			get
			{
				float m00 = 1f - 2f * (y * y + z * z), m02 = 2f * (x * z + w * y), m10 = 2f * (x * y + w * z);
				float m11 = 1f - 2f * (x * x + z * z), m12 = 2f * (y * z - w * x), m20 = 2f * (x * z - w * y);
				float m22 = 1f - 2f * (x * x + y * y);
				double t_x = Math.Asin(Mathf.Clamp(-m12, -1f, 1f)), t_y, t_z;
				if (Math.Abs(m12) < 0.99999f)
				{
					t_y = Math.Atan2(m02, m22);
					t_z = Math.Atan2(m10, m11);
				}
				else
				{
					t_y = Math.Atan2(-m20, m00);
					t_z = 0;
				}
				return new Vector3(Degrees(t_x), Degrees(t_y), Degrees(t_z));
			}
			set { this = Euler(value); }
		}

		static float Degrees(double _radians)
		{
			double t_d = _radians * 180.0 / Math.PI;
			t_d %= 360.0;
			if (t_d < 0) t_d += 360.0;
			return t_d >= 359.9999 ? 0f : (float)t_d;
		}

		public static Quaternion LookRotation(Vector3 _forward) { return LookRotation(_forward, Vector3.up); }
		public static Quaternion LookRotation(Vector3 _forward, Vector3 _up)
		{
			// A zero forward gives identity silently here; Unity also returns identity but logs
			// that the viewing vector is zero.
			if (_forward.sqrMagnitude < 1e-12f) return identity;
			Vector3 f = _forward.normalized;
			Vector3 r = Vector3.Cross(_up, f);
			r = r.sqrMagnitude < 1e-10f ? Vector3.right : r.normalized;
			Vector3 u = Vector3.Cross(f, r);
			float m00 = r.x, m01 = u.x, m02 = f.x, m10 = r.y, m11 = u.y, m12 = f.y, m20 = r.z, m21 = u.z, m22 = f.z;
			float t_trace = m00 + m11 + m22;
			if (t_trace > 0f)
			{
				float s = (float)Math.Sqrt(t_trace + 1f) * 2f;
				return new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			}
			if (m00 > m11 && m00 > m22)
			{
				float s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
				return new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			}
			if (m11 > m22)
			{
				float s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
				return new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			}
			float t_s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
			return new Quaternion((m02 + m20) / t_s, (m12 + m21) / t_s, 0.25f * t_s, (m10 - m01) / t_s);
		}

		static float Dot(Quaternion _a, Quaternion _b) { return _a.x * _b.x + _a.y * _b.y + _a.z * _b.z + _a.w * _b.w; }

		// Along the shorter way, normalized; t is clamped to 0..1.
		public static Quaternion Lerp(Quaternion _a, Quaternion _b, float _t)
		{
			_t = Mathf.Clamp01(_t);
			float t_sign = Dot(_a, _b) < 0f ? -1f : 1f;
			Quaternion q = new Quaternion(
				_a.x + (t_sign * _b.x - _a.x) * _t, _a.y + (t_sign * _b.y - _a.y) * _t,
				_a.z + (t_sign * _b.z - _a.z) * _t, _a.w + (t_sign * _b.w - _a.w) * _t);
			float t_n = (float)Math.Sqrt(Dot(q, q));
			return new Quaternion(q.x / t_n, q.y / t_n, q.z / t_n, q.w / t_n);
		}

		public static float Angle(Quaternion _a, Quaternion _b)
		{
			float t_dot = Math.Min(Math.Abs(Dot(_a, _b)), 1f);
			return t_dot > 0.999999f ? 0f : (float)(Math.Acos(t_dot) * 2.0 * 180.0 / Math.PI);
		}
	}

	public static class Mathf
	{
		public static float Lerp(float _a, float _b, float _t) { return _a + (_b - _a) * Clamp01(_t); }
		public static float Clamp(float _value, float _min, float _max) { return _value < _min ? _min : (_value > _max ? _max : _value); }
		public static int Clamp(int _value, int _min, int _max) { return _value < _min ? _min : (_value > _max ? _max : _value); }
		public static float Clamp01(float _value) { return Clamp(_value, 0f, 1f); }
		public static float Abs(float _value) { return Math.Abs(_value); }
	}

	public static class Random
	{
		/// <summary>
		/// Seeded with 0, and reseeded by Engine.Reset, so every run draws the same sequence; Unity
		/// seeds its generator differently at each start.
		/// </summary>
		static System.Random generator = new System.Random(0);

		internal static void Seed() { generator = new System.Random(0); }

		// The maximum is excluded; an empty range gives the minimum.
		public static int Range(int _min, int _max) { return _max <= _min ? _min : generator.Next(_min, _max); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float _r, float _g, float _b, float _a) { r = _r; g = _g; b = _b; a = _a; }
		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float _x, float _y, float _width, float _height) { x = _x; y = _y; width = _width; height = _height; }
	}
}
