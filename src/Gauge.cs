/*
 * Holds a fill from 0 to 1 and draws it on a UISprite that the first Refresh adds to this object;
 * every setter ends in Refresh, which rebuilds the sprite name from the mission colour and an
 * optional light suffix.
 */
using UnityEngine;

// Progress bar: a value out of max, drawn as the fill of its sprite.
public class Gauge : MonoBehaviour
{
	private UISprite _sprite;
	private float gaugeMax = 1f;
	private float _amount;
	private string color = "normal";
	private bool lighting;

	public float amount {
		get { return _amount; }
	}

	public int max {
		get { return (int)gaugeMax; }
	}

	public void SetGaugeMax(float max)
	{
		gaugeMax = max;
	}

	public void Current(float value)
	{
		// Example: with max 200, Current(50) sets a fill of 0.25; a max of zero or less empties
		// the gauge instead of dividing by it.
		Set(gaugeMax > 0f ? value / gaugeMax : 0f);
	}

	// Sets the fill itself, 0 to 1.
	public void Set(float value)
	{
		_amount = Mathf.Clamp01(value);
		Refresh();
	}

	public void ResetGauge()
	{
		lighting = false;
		Set(0f);
	}

	public void SetLighting()
	{
		lighting = true;
		Refresh();
	}

	public void SetMissionColor(Consts.MissionType type)
	{
		color = type.ToString().ToLower();
		Refresh();
	}

	private void Refresh()
	{
		if (_sprite == null) {
			_sprite = gameObject.AddComponent<UISprite>();
		}
		_sprite.spriteName = "gauge_" + color + (lighting ? "_light" : string.Empty);
		_sprite.fillAmount = _amount;
	}
}
