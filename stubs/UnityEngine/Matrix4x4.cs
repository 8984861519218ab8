// Stands in for UnityEngine.Matrix4x4: only the scaling matrices IMGUI is given here.
namespace UnityEngine
{
	public struct Matrix4x4
	{
		public float m00, m11, m22, m33;

		public static Matrix4x4 Scale(Vector3 vector)
		{
			return new Matrix4x4 { m00 = vector.x, m11 = vector.y, m22 = vector.z, m33 = 1f };
		}
	}
}
