// Stand-in for Unity's Transform, Vector3, Quaternion, Mathf and Random (UnityEngine), not the
// engine's own: positions and rotations in a parent hierarchy (no scale), with Unity's left-handed
// axes and its Z, X, Y order of Euler angles. Only what the game's scripts and the example call.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public sealed class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;

		public Vector3 localPosition { get => localPos; set => localPos = value; }
		public Quaternion localRotation { get => localRot; set => localRot = value; }

		// Setting the parent keeps the world position and rotation, as Unity does.
		public Transform parent
		{
			get => parentTransform;
			set
			{
				bool wasActive = gameObject.activeInHierarchy;
				Vector3 pos = position;
				Quaternion rot = rotation;
				Detach();
				parentTransform = value;
				value?.children.Add(this);
				position = pos;
				rotation = rot;
				bool isActive = gameObject.activeInHierarchy;
				if (isActive && !wasActive) Engine.EnableTree(gameObject);
				if (wasActive && !isActive) Engine.DisableTree(gameObject);
			}
		}

		internal void Detach()
		{
			parentTransform?.children.Remove(this);
			parentTransform = null;
		}

		public Vector3 position
		{
			get => parentTransform is null ? localPos : parentTransform.rotation * localPos + parentTransform.position;
			set => localPos = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
		}

		public Quaternion rotation
		{
			get => parentTransform is null ? localRot : parentTransform.rotation * localRot;
			set => localRot = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

		public void Rotate(Vector3 eulers) => localRot = localRot * Quaternion.Euler(eulers);

		public void LookAt(Transform target) => LookAt(target.position);

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 forward = worldPosition - position;
			if (forward.magnitude > 1e-5f) rotation = Quaternion.LookRotation(forward);
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 up => new Vector3(0, 1, 0);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;

		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

		public static Vector3 Cross(Vector3 a, Vector3 b) =>
			new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 toTarget = target - current;
			float distance = toTarget.magnitude;
			if (distance <= maxDistanceDelta || distance == 0f) return target;
			return current + toTarget * (maxDistanceDelta / distance);
		}

		public override string ToString() =>
			string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 axis = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(axis, v) * 2f;
			return v + t * q.w + Vector3.Cross(axis, t);
		}

		public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

		// Unity turns about Z first, then X, then Y.
		public static Quaternion Euler(float x, float y, float z)
		{
			Quaternion Axis(float degrees, float ax, float ay, float az)
			{
				double half = degrees * Math.PI / 360.0;
				float s = (float)Math.Sin(half);
				return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
			}
			return Axis(y, 0, 1, 0) * Axis(x, 1, 0, 0) * Axis(z, 0, 0, 1);
		}

		public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

		/// <summary>
		/// A zero forward vector divides by zero here and gives NaN components, whereas Unity logs
		/// that the viewing vector is zero and returns identity; LookAt avoids this case with its
		/// own length check.
		/// </summary>
		public static Quaternion LookRotation(Vector3 forward)
		{
			Vector3 f = forward * (1f / forward.magnitude);
			Vector3 r = Vector3.Cross(Vector3.up, f);
			r = r.magnitude < 1e-6f ? new Vector3(1, 0, 0) : r * (1f / r.magnitude);
			Vector3 u = Vector3.Cross(f, r);
			return FromMatrix(r.x, u.x, f.x, r.y, u.y, f.y, r.z, u.z, f.z);
		}

		static Quaternion FromMatrix(float m00, float m01, float m02, float m10, float m11, float m12, float m20, float m21, float m22)
		{
			double trace = m00 + m11 + m22;
			if (trace > 0)
			{
				double s = Math.Sqrt(trace + 1.0) * 2;
				return new Quaternion((float)((m21 - m12) / s), (float)((m02 - m20) / s), (float)((m10 - m01) / s), (float)(0.25 * s));
			}
			if (m00 > m11 && m00 > m22)
			{
				double s = Math.Sqrt(1.0 + m00 - m11 - m22) * 2;
				return new Quaternion((float)(0.25 * s), (float)((m01 + m10) / s), (float)((m02 + m20) / s), (float)((m21 - m12) / s));
			}
			if (m11 > m22)
			{
				double s = Math.Sqrt(1.0 + m11 - m00 - m22) * 2;
				return new Quaternion((float)((m01 + m10) / s), (float)(0.25 * s), (float)((m12 + m21) / s), (float)((m02 - m20) / s));
			}
			double s2 = Math.Sqrt(1.0 + m22 - m00 - m11) * 2;
			return new Quaternion((float)((m02 + m20) / s2), (float)((m12 + m21) / s2), (float)(0.25 * s2), (float)((m10 - m01) / s2));
		}

		// Read back in 0 to 360, rounded to 1e-4 degree so that a set angle reads back as set.
		public Vector3 eulerAngles
		{
			get
			{
				double m12 = 2.0 * (y * z - w * x);
				double ex, ey, ez;
				if (Math.Abs(m12) < 0.999999)
				{
					ex = Math.Asin(-m12);
					ey = Math.Atan2(2.0 * (x * z + w * y), 1 - 2.0 * (x * x + y * y));
					ez = Math.Atan2(2.0 * (x * y + w * z), 1 - 2.0 * (x * x + z * z));
				}
				else
				{
					ex = m12 < 0 ? Math.PI / 2 : -Math.PI / 2;
					ey = Math.Atan2(-2.0 * (x * z - w * y), 1 - 2.0 * (y * y + z * z));
					ez = 0;
				}
				float Degrees(double radians)
				{
					double d = Math.Round(radians * 180.0 / Math.PI, 4) % 360.0;
					return (float)(d < 0 ? d + 360.0 : d + 0.0);
				}
				return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
			}
		}
	}

	public static class Mathf
	{
		public static float Floor(float f) => (float)Math.Floor(f);
		public static int RoundToInt(float f) => (int)Math.Round(f);
		public static float Min(float a, float b) => a < b ? a : b;
	}

	public static class Random
	{
		static System.Random generator = new System.Random();
		public static void InitState(int seed) => generator = new System.Random(seed);
		// The integer form excludes max, as Unity's does.
		public static int Range(int min, int max) => max <= min ? min : generator.Next(min, max);
	}
}
