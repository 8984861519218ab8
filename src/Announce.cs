using UnityEngine;
using System.Collections;

/// <summary>
/// Announce.
/// </summary>
public class Announce : MonoBehaviour
{
	public Anim anim;
	public UILabel explain;
	public UISprite sprite;
	public UIRootScale rootScale;

	private bool showAnnounce = false;

	#region UNITY
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	public void Start()
	{
		// Setting the property, not the field, also deactivates the sprite at start.
		showing = false;
	}

	public void Update()
	{
	}

	#endregion

	#region PUBLIC

	/// <summary>
	/// Show the specified type.
	/// </summary>
	/// <param name="type">Type.</param>
	public IEnumerator Show(Consts.AnnounceType type)
	{
		Debug.Log("Show" + type.ToString());

		if(showAnnounce)
		{
			yield return StartCoroutine(Hide());
		}

		// Repositions before the text changes, so the earlier banner fades out at its old place.
		move(0);

		explain.text = Conv(type);
		showing = true;
		yield return StartCoroutine(anim.FADEIN());
	}

	public IEnumerator Show(Consts.AnnounceType type, int movetype)
	{
		Debug.Log("Show" + type.ToString());
		
		if(showAnnounce)
		{
			yield return StartCoroutine(Hide());
		}
		
		move(movetype);
		
		explain.text = Conv(type);
		showing = true;
		yield return StartCoroutine(anim.FADEIN());
	}

	/// <summary>
	/// Hide this instance.
	/// </summary>
	public IEnumerator Hide()
	{
		Debug.Log("Hide");

		// Fades only if the sprite is active; otherwise it still yields once so callers always get
		// a coroutine that waits a frame.
		if(active)
		{
			yield return StartCoroutine(anim.FADEOUT());
		}
		else
		{
			yield return new WaitForSeconds(0f);
		}
		showing = false;
	}

	#endregion

	#region PROPERTY

	public bool active
	{
		get{
			return sprite.gameObject.activeSelf;
		}
		set{
			// Alpha is zeroed on every set, so a shown banner starts transparent for FADEIN and a
			// hidden one stays invisible if reactivated.
			sprite.alpha = 0;
			if(sprite.gameObject.activeSelf != value)
			{
				sprite.gameObject.SetActive(value);
			}
		}
	}

	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="Announce"/> is showing.
	/// </summary>
	/// <value><c>true</c> if showing; otherwise, <c>false</c>.</value>
	public bool showing
	{
		get{
			return showAnnounce;
		}
		set{
			showAnnounce = value;
			active = value;
		}
	}

	#endregion

	#region PRIVATE
	
	/// <summary>
	/// Convs the specified type.
	/// </summary>
	/// <returns>The conv.</returns>
	/// <param name="type">Type.</param>
	private string Conv(Consts.AnnounceType type)
	{
		// Keys are built from the enum's integer value, so renumbering AnnounceType changes which
		// text is shown.
		return Utility.LocalizeText(string.Format("ANNOUNCE-{0}", (int)type));
	}

	/// <summary>
	/// Move the specified movetype.
	/// </summary>
	/// <param name="movetype">Movetype.</param>
	/// 				0	デフォルト
	/// 				1	通常より上
	/// 				2	通常より下
	/// 				3	通常より上（ROOT調整なし）
	/// 				4	通常より下（ROOT調整なし）
	/// 				5	下固定
	private void move(int movetype)
	{
		Vector3 position = Vector3.zero;
		// Half the root offset; applied only by types 3 and 4. Unknown types fall back to y 0 like
		// type 0.
		float offsetMinus = rootScale.offset / 2;
		switch(movetype)
		{
			case 0:
			break;

			case 1:
				position.y = 40 + 10;
				break;
			
			case 2:
				position.y = -40;
				break;

			case 3:
				position.y = 56 + offsetMinus;
				break;

			case 4:
				position.y = -10 + offsetMinus;
				break;
			case 5:
				position.y = -16;
				break;
		}
		gameObject.transform.localPosition = position;
	}

	#endregion
}
