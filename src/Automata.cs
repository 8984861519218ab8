/*
 * Shows one character on screen. Its sprite takes atlas, frame names and animation from the
 * assigned Character and the current status, and a countdown number appears while panicking.
 * Instantiate loads the prefab and records the parent; Start then reparents and initialises the
 * object, so it should be created through Instantiate. Assigning status, character or type
 * reapplies the animation and renames the object, and assigning character or type also resets the
 * stats. A counter limits how many times CheckTough may succeed.
 */
using UnityEngine;

/// <summary>
/// キャラのビュー部を担当するクラス.
/// </summary>
public class Automata : MonoBehaviour
{
	public UISprite sprite;
	public SpriteAnim spriteAnimation;
	public UIAtlas[] atlasList;
	public UISprite countdown;
	#region FIELD

	/// <summary>
	/// Set by Instantiate before Start runs; Start attaches the object to it.
	/// </summary>
	private UnityEngine.Transform parent;
	private string spriteName = string.Empty;

	private Consts.AutomataStatus _status;
	private int _type;
	/// <summary>
	/// currentTough counts uses consumed and hasTough is the allowance; CheckTough succeeds while
	/// currentTough is below hasTough.
	/// </summary>
	private int currentTough;
	private int hasTough;

	// Status
	private int _tough;
	private int _power;
	private float _charge;
	private float _mileage;

	private Character _character;

	#endregion
	public static GameObject Instantiate(GameObject parent)
	{
		// Resources.Load returns null when no asset named Automata exists in a Resources folder,
		// and Object.Instantiate then throws.
		GameObject automataObject = (GameObject)Object.Instantiate(Resources.Load("Automata"));
		automataObject.GetComponent<Automata>().parent = parent.transform;
		return automataObject;
	}

	#region UNITY

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		transform.parent = parent;
		transform.localScale = Vector3.one;
		transform.localPosition = Vector3.zero;

		// Character is assigned before type because the type setter runs SetAutomataType, which
		// reads character for the atlas and the sprite name.
		character = new Character(0);
		countdown.gameObject.SetActive(false);

		type = 0;
		currentTough = 0;
		hasTough = 0;
	}

	void Update()
	{
	}

	#endregion

	#region PROPERTY

	/// <summary>
	/// Gets the power.
	/// </summary>
	/// <value>The power.</value>
	public int power
	{
		get
		{
			return _power;
		}
	}

	/// <summary>
	/// Gets the charge.
	/// </summary>
	/// <value>The charge.</value>
	public float charge
	{
		get
		{
			return _charge;
		}
	}

	/// <summary>
	/// Gets the mileage.
	/// </summary>
	/// <value>The mileage.</value>
	public float mileage
	{
		get
		{
			return _mileage;
		}
	}

	/// <summary>
	/// direction -1 faces yaw 0 and any other value faces yaw 180. panic above 0 turns the sprite
	/// 180 and shows the countdown with frame NUM-L-{panic}. The countdown's rotation depends on
	/// direction compared with ReverseDir, which is 1, or -1 when isReverse. For example, direction
	/// 1 without anti-gravity or reverse gives flip (0,-180,0). With anti-gravity it gives
	/// (0,0,180) and the countdown drops to y -20.
	/// </summary>
	public void SetDirection(int direction, int panic, bool isAntiGrav, bool isReverse)
	{
		bool isPanic = (panic > 0);
		int dir = (direction == -1) ? 0 : 180;
		this.transform.localEulerAngles = new Vector3(0.0f, (float)dir, 0.0f);

		int spriteDir = (isPanic == true) ? 180 : 0;
		this.sprite.gameObject.transform.localEulerAngles = new Vector3(0.0f, (float)spriteDir, 0.0f);
		
		int y_pos = (isAntiGrav == true) ? -20 : 0;
		Vector3 countdownPos = new Vector3(0.0f, (float)y_pos, 0.0f);

		Vector3 flip;
		int ReverseDir = (isReverse == true) ? -1 : 1;
		if(isAntiGrav==true && direction==ReverseDir)
		{
			flip = new Vector3(0.0f, 0.0f, 180.0f);
		}
		else if(isAntiGrav==true && direction==-ReverseDir)
		{
			flip = new Vector3(0.0f, 180.0f,180.0f);
		}
		else if(direction==ReverseDir)
		{
			flip = new Vector3(0.0f, -180.0f, 0.0f);
		}
		else
		{
			flip = new Vector3(0.0f, 0.0f, 0.0f);
		}
		countdown.gameObject.SetActive(isPanic);
		countdown.gameObject.transform.localPosition = countdownPos;
		countdown.gameObject.transform.localEulerAngles = flip;
		countdown.spriteName = string.Format("NUM-L-{0}", panic);
	}

	public void ResetTough()
	{
		currentTough = 0;
	}

	/// <summary>
	/// Consumes one unit of the allowance when any remains. Example: after SetTough(2) with _tough
	/// 0, three calls return true, true, then false. ResetTough restores the allowance without
	/// changing hasTough.
	/// </summary>
	public bool CheckTough()
	{
		if (currentTough >= hasTough)
		{
			return false;
		}
		currentTough++;
		return true;
	}

	public bool IsTough()
	{
		if (currentTough >= hasTough)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Gets or sets the status.
	/// </summary>
	/// <value>The status.</value>
	public Consts.AutomataStatus status
	{
		get
		{
			return _status;
		}
		set
		{
			_status = value;
			UpdateObjectAnimation(false);
			UpdateObjectName();
		}
	}
	public Character character
	{
		get
		{
			return _character;
		}
		set
		{
			_character = value;
			SetAutomataType();
			UpdateObjectAnimation(false);
			UpdateObjectName();
		}
	}
	/// <summary>
	/// Gets or sets the type.
	/// </summary>
	/// <value>The type.</value>
	public int type
	{
		get
		{
			return _type;
		}
		set
		{
			_type = value;
			SetAutomataType();
			UpdateObjectAnimation(false);
			UpdateObjectName();
		}
	}

	/// <summary>
	/// Gets or sets the position.
	/// </summary>
	/// <value>The position.</value>
	public Vector3 position
	{
		get
		{
			return transform.localPosition;
		}
		set
		{
			transform.localPosition = value;
			UpdateObjectName();
		}
	}

	/// <summary>
	/// Gets or sets the position X.
	/// </summary>
	/// <value>The position X.</value>
	public float positionX
	{
		get
		{
			return position.x;
		}
		set
		{
			Vector3 pos = position;
			pos.x = value;
			position = pos;
			UpdateObjectName();
		}
	}

	/// <summary>
	/// Gets or sets the position Y.
	/// </summary>
	/// <value>The position Y.</value>
	public float positionY
	{
		get
		{
			return position.y;
		}
		set
		{
			Vector3 pos = position;
			pos.y = value;
			position = pos;
			UpdateObjectName();
		}
	}

	#endregion

	#region PUBLIC

	/// <summary>
	/// Sets the pause.
	/// </summary>
	/// <param name="isPaused">If set to <c>true</c> is paused.</param>
	public void SetPause(bool isPaused)
	{
		// Writes 0 while paused and 6 otherwise.
		spriteAnimation.animInterval = (isPaused == true) ? 0 : 6;
	}

	/// <summary>
	/// The total allowance is the base _tough plus the argument. SetAutomataType sets _tough to 0,
	/// so the argument alone counts. currentTough is not reset here.
	/// </summary>
	public void SetTough(int tough)
	{
		hasTough = _tough + tough;
	}

	/// <summary>
	/// Remaining allowance. It goes negative only if a later SetTough lowers hasTough below
	/// currentTough.
	/// </summary>
	public int GetCurrentTough()
	{
		return hasTough - currentTough;
	}

	public UIAtlas atlas
	{
		get{
			// character.atlas must be a valid index into atlasList; otherwise this throws
			// IndexOutOfRangeException.
			return atlasList[character.atlas];
		}
	}

	public string GetSpriteName(Consts.AutomataStatus status)
	{
		// Name of the first frame of a status's motion: the sprite prefix, then the motion name,
		// then 00.
		return spriteName + Define.CHARA_ANIMATIONS[(int)status].motionName + "00";
	}

	/// <summary>
	/// Unlocked characters get 255 on each channel. Locked ones scale with amount above 0.5: amount
	/// 0.75 gives 128*(0.25/0.5)=64, amount 1.0 gives 128, and amount 0.5 or less keeps 1.0.
	/// </summary>
	public void SetColor(bool isUnlocked, float amount)
	{
		float grayScale = 1.0f;
		if(amount > 0.5f)
		{
			grayScale = 128 * ((amount - 0.5f) / 0.5f);
		}

		float color = isUnlocked ? 255.0f : grayScale;
		sprite.color = Utility.RGBColor(color, color, color);
	}

	public void SetColor(bool isUnlocked)
	{
		// Passing 0 gives locked characters the value 1.0.
		SetColor(isUnlocked, 0.0f);
	}
	#endregion

	#region PRIVATE

	/// <summary>
	/// Updates the object animation.
	/// </summary>
	/// <param name="isPaused">If set to <c>true</c> is paused.</param>
	private void UpdateObjectAnimation(bool isPaused)
	{
		// EMPTY and MAX are mapped to animation entry 0.
		int index = (int)status;
		if (status == Consts.AutomataStatus.EMPTY)
		{
			index = 0;
		}
		if (status == Consts.AutomataStatus.MAX)
		{
			index = 0;
		}

		// The animator is reset, and its pause interval reapplied, before its prefixes, frame
		// count and once flag are replaced.
		spriteAnimation.Reset();
		SetPause(isPaused);

		AnimationStatus animStatus = Define.CHARA_ANIMATIONS[index];
		// Multi-motion entries give the animator a list of sub-prefixes, copied element by element
		// into a new array. This branch leaves the displayed sprite name unchanged.
		if(animStatus.UseSubPrefixes())
		{
			int length = animStatus.motionNames.Length;
			spriteAnimation.namePrefix = spriteName;
			spriteAnimation.subprefixes = new string[length];
			for(int i=0; i<length; i++)
			{
				spriteAnimation.subprefixes[i] = animStatus.motionNames[i];
			}
		}
		// 通常時
		else
		{
			// Single-motion entries set the sprite to frame 00 at once, so it shows the new
			// motion's first frame immediately.
			string namePrefix = spriteName + animStatus.motionName;
			sprite.spriteName = namePrefix + "00";
			spriteAnimation.namePrefix = namePrefix;
			spriteAnimation.subprefixes = null;
		}
		spriteAnimation.spriteCount = animStatus.count;
		spriteAnimation.animOnce = animStatus.once;
	}

	/// <summary>
	/// Updates the name of the object.
	/// </summary>
	private void UpdateObjectName()
	{
		// The object name shows the status, for example AUTOMATA[EMPTY], so the state is visible
		// in the scene hierarchy.
		string objectName = "AUTOMATA";
		objectName += "[" + _status.ToString() + "]";

		transform.name = objectName;
	}

	/// <summary>
	/// Sets the type of the automata.
	/// </summary>
	private void SetAutomataType()
	{
		// Stats are set to the same fixed values whatever character or type is assigned.
		_tough = 0;
		_power = 1;
		_charge = 10.0f;
		_mileage = 0.04f;
		sprite.atlas = atlas;

		spriteName = character.sprite;
	}

	#endregion
}
