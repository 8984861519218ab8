// Stands in for UnityEngine.Input: the only key is the Android back key (Escape), typed as `back`.
namespace UnityEngine
{
	public static class Input
	{
		// Set by the player for one frame.
		internal static bool escapeDown;

		public static bool GetKeyDown(KeyCode key)
		{
			return key == KeyCode.Escape && escapeDown;
		}

		// No joystick or keyboard axis moves here.
		public static float GetAxisRaw(string axisName)
		{
			return 0f;
		}
	}

	public enum KeyCode { None = 0, Escape = 27 }
}
