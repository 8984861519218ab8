/*
 * Drives a background lamp whose colour follows a 0-to-1 amount and whose position and alpha
 * tweens run during play. Init hides the lamp and rewinds the tweens, GameStart shows it and
 * enables the tweens, and GameEnd disables them.
 */
using UnityEngine;

/// <summary>
/// 背景赤ランプを担当するクラス.
/// </summary>
public class BGAlert : MonoBehaviour
{
	#region FIELD

	public UISprite sprite;
	public UISprite fade;
	public TweenPosition tweenPosition;
	public TweenAlpha tweenAlpha;

	#endregion

	#region UNITY

	void Update()
	{
	}

	#endregion

	#region PUBLIC

	public void Init()
	{
		Alpha(0.0f);
		Active(false);
		tweenPosition.enabled = false;
		tweenAlpha.enabled = false;
		tweenPosition.ResetToBeginning();
		tweenAlpha.ResetToBeginning();
	}

	public void GameStart()
	{
		Active(true);
		SetAction(true);
	}

	public void GameEnd()
	{
		SetAction(false);
	}

	/// <summary>
	/// 白と赤の割合を指定.
	/// </summary>
	public void SetColor(float amount)
	{
		// The fade overlay is 0 above 0.5, 1 below 0.4, and ramps between, so 0.45 gives 0.5. Red
		// falls above 0.5 and green falls below it: 0.75 gives red 127.5 and green 255, while 0.3
		// gives red 255 and green 153.
		float fadeAlpha = 0.0f;
		if (amount >= 0.4f && amount <= 0.5f)
		{
			fadeAlpha = (0.5f - amount) / 0.1f;
		}
		else if (amount < 0.4f)
		{
			fadeAlpha = 1.0f;
		}
		fade.alpha = fadeAlpha;

		float redColor = 255.0f;
		float greenColor = 255.0f;
		float blueColor = 0.0f;

		if (amount > 0.5f)
		{
			redColor *= 1.0f - (amount - 0.5f) / 0.5f;
		}
		else
		{
			greenColor *= amount / 0.5f;
		}
		sprite.color = Utility.RGBColor(redColor, greenColor, blueColor);
	}

	/// <summary>
	/// ゲージの割合から白と赤の割合を指定.
	/// </summary>
	public void SetColorByCurrent(float current)
	{
		// current is a 0-100 gauge value; for example, 50 maps to 0.5.
		SetColor(current / 100);
	}

	public void SetAction(bool flg)
	{
		tweenPosition.enabled = flg;
		tweenAlpha.enabled = flg;
	}

	private void Active(bool flg)
	{
		if(sprite.gameObject.activeSelf != flg)
		{
			sprite.gameObject.SetActive(flg);
		}
	}

	private void Alpha(float alpha)
	{
		sprite.alpha = alpha;
	}

	#endregion

	// End class
}
