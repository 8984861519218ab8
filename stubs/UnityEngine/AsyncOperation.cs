// Stands in for UnityEngine.AsyncOperation: an operation that is already done when it is returned.
namespace UnityEngine
{
	public class AsyncOperation
	{
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
	}
}
