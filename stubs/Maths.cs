// Stand-in for the Unity engine's maths types, not the engine: only the members that src/ calls,
// with System.Numerics doing the rotation maths. See README.md.
using System;
using N = System.Numerics;

namespace UnityEngine {

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		/// <summary>
		/// Critically damped spring toward target, reaching it in about smoothTime.
		/// </summary>
		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime) {
			// Unity clamps smoothTime to at least 0.0001 and stops the result overshooting target;
			// this stub does neither, so a zero smoothTime divides by zero.
			float omega = 2f / smoothTime;
			float x = omega * Time.deltaTime;
			float decay = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
			Vector3 change = current - target;
			Vector3 temp = (currentVelocity + change * omega) * Time.deltaTime;
			currentVelocity = (currentVelocity - temp * omega) * decay;
			return target + (change + temp) * decay;
		}

		internal N.Vector3 ToNumerics() {
			return new N.Vector3(x, y, z);
		}

		internal static Vector3 From(N.Vector3 v) {
			return new Vector3(v.X, v.Y, v.Z);
		}
	}

	public struct Quaternion {
		internal N.Quaternion q;

		internal Quaternion(N.Quaternion q) {
			this.q = q;
		}

		public static Quaternion identity { get { return new Quaternion(N.Quaternion.Identity); } }

		/// <summary>
		/// The rotation whose forward (z) axis points along forward, with y kept up.
		/// </summary>
		public static Quaternion LookRotation(Vector3 forward) {
			if (forward.sqrMagnitude < 1e-12f) return identity;
			N.Vector3 f = N.Vector3.Normalize(forward.ToNumerics());
			N.Vector3 right = N.Vector3.Cross(N.Vector3.UnitY, f);
			right = right.LengthSquared() < 1e-12f ? N.Vector3.UnitX : N.Vector3.Normalize(right);
			N.Vector3 up = N.Vector3.Cross(f, right);
			N.Matrix4x4 m = new N.Matrix4x4(right.X, right.Y, right.Z, 0f, up.X, up.Y, up.Z, 0f, f.X, f.Y, f.Z, 0f, 0f, 0f, 0f, 1f);
			return new Quaternion(N.Quaternion.CreateFromRotationMatrix(m));
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) {
			return new Quaternion(N.Quaternion.Slerp(a.q, b.q, Mathf.Clamp(t, 0f, 1f)));
		}

		public static Vector3 operator *(Quaternion rotation, Vector3 point) {
			return Vector3.From(N.Vector3.Transform(point.ToNumerics(), rotation.q));
		}

		// rotation turned further by angles in degrees about x, y and z
		internal static Quaternion Turned(Quaternion rotation, Vector3 degrees) {
			const float rad = (float)(Math.PI / 180.0);
			return new Quaternion(rotation.q * N.Quaternion.CreateFromYawPitchRoll(degrees.y * rad, degrees.x * rad, degrees.z * rad));
		}
	}

	public static class Mathf {
		public const float Infinity = float.PositiveInfinity;

		public static float Clamp(float value, float min, float max) {
			return value < min ? min : (value > max ? max : value);
		}
	}

	public static class Random {
		private static readonly System.Random _rng = new System.Random();

		// Both ends included.
		public static float Range(float min, float max) {
			return min + (max - min) * (_rng.Next(0, 16777217) / 16777216f);
		}

		// max left out.
		public static int Range(int min, int max) {
			return min < max ? _rng.Next(min, max) : min;
		}

		// Uniformly spread over all rotations.
		public static Quaternion rotation {
			get {
				double u1 = _rng.NextDouble(), u2 = _rng.NextDouble() * 2 * Math.PI, u3 = _rng.NextDouble() * 2 * Math.PI;
				double a = Math.Sqrt(1 - u1), b = Math.Sqrt(u1);
				return new Quaternion(new N.Quaternion((float)(a * Math.Sin(u2)), (float)(a * Math.Cos(u2)), (float)(b * Math.Sin(u3)), (float)(b * Math.Cos(u3))));
			}
		}
	}
}
