using System.Collections;
using UnityEngine;

// Confetti effect; Destroy(delay) tears it down after delay seconds.
public class BreakEffect : MonoBehaviour
{
	public void Destroy(float delay)
	{
		if (delay > 0f && isActiveAndEnabled) {
			StartCoroutine(DestroyLater(delay));
		} else {
			Object.Destroy(gameObject);
		}
	}

	private IEnumerator DestroyLater(float delay)
	{
		yield return new WaitForSeconds(delay);
		Object.Destroy(gameObject);
	}
}
