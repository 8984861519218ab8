// Stands in for UnityEngine.MonoBehaviour: a script component that gets Unity's messages and runs coroutines.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, enabledSent, started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy || !gameObject.live)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(this, routine);
			Player.routines.Add(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null) routine.done = true;
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
