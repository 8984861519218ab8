// Stands in for UnityEngine.WaitForSeconds: a coroutine yield that waits simulated seconds.
namespace UnityEngine
{
	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
