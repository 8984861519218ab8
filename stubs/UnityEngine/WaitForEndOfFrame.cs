// Stands in for UnityEngine.WaitForEndOfFrame: a coroutine yield that waits one frame.
namespace UnityEngine
{
	public sealed class WaitForEndOfFrame
	{
	}
}
