// Stands in for UnityEngine.GUI (IMGUI): records what OnGUI draws; a button is pressed by the typed `gui TEXT`.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		// What the OnGUI calls of the last frame drew, one line each.
		internal static List<string> drawn = new List<string>(), drawing = new List<string>();
		// The text of the button to press in the next OnGUI.
		internal static string press;

		public static Matrix4x4 matrix { get; set; }

		static void Draw(string what, string text)
		{
			drawing.Add(what + " " + text.Replace("\n", "\\n"));
		}

		public static void Label(Rect position, string text)
		{
			Draw("label", text);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Label(position, text);
		}

		public static void Box(Rect position, string text)
		{
			Draw("box", text);
		}

		public static bool Button(Rect position, string text)
		{
			Draw("button", text);
			if (press != text) return false;
			press = null;
			return true;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			Draw("slider", value.ToString());
			return value;
		}
	}
}
