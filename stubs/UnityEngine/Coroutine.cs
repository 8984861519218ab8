// Stands in for UnityEngine.Coroutine: a running IEnumerator, resumed by the frame loop as its yields allow.
using System;
using System.Collections;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		internal bool done;
		Coroutine waitFor;
		double resumeAt;
		int steppedFrame = -1;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		// What waits for this one goes on in the same frame.
		void Finish()
		{
			done = true;
			foreach (Coroutine c in Player.routines.ToArray())
				if (c.waitFor == this) c.Step();
		}

		// Runs until the next yield that waits; called once a frame after Update.
		internal void Step()
		{
			if (done || steppedFrame == Time.frameCount && waitFor == null) return;
			while (!done)
			{
				if (waitFor != null)
				{
					if (!waitFor.done) return;
					waitFor = null;
				}
				if (Time.now < resumeAt - 1e-6) return;
				steppedFrame = Time.frameCount;
				try
				{
					if (!routine.MoveNext()) { Finish(); return; }
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish();
					return;
				}
				object y = routine.Current;
				// null, WaitForEndOfFrame and the rest wait a frame; WWW and AsyncOperation are already done.
				if (y is WaitForSeconds w) { resumeAt = Time.now + w.seconds; return; }
				if (y is Coroutine c) waitFor = c;
				else if (y is IEnumerator e) waitFor = owner.StartCoroutine(e);
				else if (!(y is WWW || y is AsyncOperation)) return;
			}
		}
	}
}
