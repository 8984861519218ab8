// Stands in for UnityEngine.Camera: an orthographic camera that fills the screen.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		[field: SerializeField] public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		// World (0,0) is the centre of the camera's viewport; one world unit is half its height (orthographic size 1).
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float w = Screen.width * rect.width, h = Screen.height * rect.height, k = h / 2f;
			return new Vector3(Screen.width * rect.x + w / 2f + position.x * k, Screen.height * rect.y + h / 2f + position.y * k, position.z);
		}
	}
}
