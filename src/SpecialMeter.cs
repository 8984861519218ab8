using System.Collections;
using UnityEngine;

// Burst meter. It starts full; Reset(n) empties it and it charges again over n seconds. The
// "burst ready" message shows each time it is full, until FadeOutMessage fades it.
public class SpecialMeter : MonoBehaviour
{
	private const float FADE_TIME = 0.5f;
	private const float PUSH_TIME = 0.1f;

	private UISprite meter;
	private UISprite message;
	private float chargeTime;
	private float charge = 1f;

	public bool IsFullMeter {
		get { return charge >= 1f; }
	}

	void Awake()
	{
		Refresh();
	}

	void Update()
	{
		if (charge < 1f) {
			charge = Mathf.Min(1f, charge + Time.deltaTime / chargeTime);
			Refresh();
		}
	}

	public void Reset(int value)
	{
		chargeTime = value;
		charge = value > 0 ? 0f : 1f;
		Refresh();
	}

	public IEnumerator FadeOutMessage()
	{
		Refresh();
		for (float t = 0f; t < FADE_TIME; t += Time.deltaTime) {
			if (IsFullMeter) {
				yield break;
			}
			message.alpha = 1f - t / FADE_TIME;
			yield return null;
		}
		message.alpha = 0f;
		message.enabled = false;
	}

	// Press animation of a tap on a meter that is not full.
	public IEnumerator Push()
	{
		transform.localScale = new Vector3(0.9f, 0.9f, 1f);
		yield return new WaitForSeconds(PUSH_TIME);
		transform.localScale = Vector3.one;
	}

	private void Refresh()
	{
		if (meter == null) {
			meter = gameObject.AddComponent<UISprite>();
			GameObject o = new GameObject("message");
			o.transform.SetParent(transform, false);
			message = o.AddComponent<UISprite>();
			message.spriteName = "burst_message";
		}
		meter.spriteName = IsFullMeter ? "burst_full" : "burst_charge";
		meter.fillAmount = charge;
		if (IsFullMeter) {
			message.alpha = 1f;
			message.enabled = true;
		}
	}
}
