// Stands in for UnityEngine.Quaternion: a rotation, made from and read back as Euler angles (Z, X, Y order).
using System;

namespace UnityEngine
{
	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion Euler(Vector3 euler)
		{
			double r = Math.PI / 360.0;
			double cx = Math.Cos(euler.x * r), sx = Math.Sin(euler.x * r);
			double cy = Math.Cos(euler.y * r), sy = Math.Sin(euler.y * r);
			double cz = Math.Cos(euler.z * r), sz = Math.Sin(euler.z * r);
			return new Quaternion((float)(sx * cy * cz + cx * sy * sz), (float)(cx * sy * cz - sx * cy * sz),
				(float)(cx * cy * sz - sx * sy * cz), (float)(cx * cy * cz + sx * sy * sz));
		}

		internal Vector3 eulerAngles
		{
			get
			{
				double d = 180.0 / Math.PI;
				double sx = Math.Max(-1.0, Math.Min(1.0, 2.0 * (w * x - y * z)));
				double ex = Math.Asin(sx) * d;
				double ey = Math.Atan2(2.0 * (w * y + x * z), 1.0 - 2.0 * (x * x + y * y)) * d;
				double ez = Math.Atan2(2.0 * (w * z + x * y), 1.0 - 2.0 * (x * x + z * z)) * d;
				return new Vector3(Wrap(ex), Wrap(ey), Wrap(ez));
			}
		}

		static float Wrap(double a)
		{
			// Rounding to four places is something Unity does not do, so a value such as 359.99999
			// comes out here as 0.
			a = Math.Round(a, 4) % 360.0;
			return (float)(a < 0 ? a + 360.0 : a);
		}
	}
}
