// Stands in for UnityEngine.Material.
namespace UnityEngine
{
	public class Material : Object
	{
		public int renderQueue { get; set; } = 3000;
	}
}
