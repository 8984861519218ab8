// Stands in for UnityEngine.GUIStyle and GUIStyleState: text looks, kept but not drawn.
namespace UnityEngine
{
	public class GUIStyle
	{
		public int fontSize { get; set; }
		public GUIStyleState normal { get; set; } = new GUIStyleState();
	}

	public class GUIStyleState
	{
		public Color textColor { get; set; }
	}
}
