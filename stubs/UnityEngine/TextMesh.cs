// Stands in for UnityEngine.TextMesh: 3D text.
namespace UnityEngine
{
	public class TextMesh : Component
	{
		[field: SerializeField] public string text { get; set; }
	}
}
