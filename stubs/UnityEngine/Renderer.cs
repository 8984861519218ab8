// Stands in for UnityEngine.Renderer: holds the material it draws with.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material mat;

		public Material material
		{
			get { return mat ?? (mat = new Material()); }
			set { mat = value; }
		}
	}
}
