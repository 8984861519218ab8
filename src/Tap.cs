using UnityEngine;

// Touch area: a release on it reports its area number to the registered receiver.
public class Tap : MonoBehaviour
{
	public int area;

	private IEventConfig config;

	public void SetEventConfig(IEventConfig config)
	{
		this.config = config;
	}

	public void Release()
	{
		// A hidden area takes no touch.
		if (config != null && isActiveAndEnabled) {
			config.OnRelease(area);
		}
	}
}
