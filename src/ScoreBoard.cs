/*
 * Fills in a game-info board and animates its mission gauge. SetBoard picks sprites, colors and
 * the medal for a board type. SetNum stores one count per digit group and clears numsDrawn, so the
 * next Update redraws every active group. SetGauge and PlayGaugeAnim only raise flags, and Update
 * turns them into the CoSetGauge and CoPlayGaugeAnim coroutines. The fill waits until SetGauge has
 * replaced the -1 gaugeMax. Start must build the digit objects before any drawing, and
 * CoPlayGaugeAnim reuses the SetNum counts to tick group 10 down as the gauge fills.
 */
using UnityEngine;
using System.Collections;

public class ScoreBoard : MonoBehaviour
{
	/// <summary>
	/// Indexed by the final rate in SetBoard, so its six entries line up with MEDAL_NAMES; a rate
	/// of -1 reads the last one.
	/// </summary>
	private static readonly Color[] FLASH_COLORS = new Color[]
	{
		Utility.RGBColor(255f, 255f, 255f),
		Utility.RGBColor(255f, 206f, 0f),
		Utility.RGBColor(215f, 212f, 240f),
		Utility.RGBColor(244f, 190f, 109f),
		Utility.RGBColor(255f, 206f, 0f),
		Utility.RGBColor(215f, 212f, 240f)
	};

	/// <summary>
	/// Indexed by lv in SetBoard. Normal boards force lv to 0, and an endless lv above 6 runs past
	/// the seven entries.
	/// </summary>
	private static readonly Color[] ENDLESS_COLORS = new Color[]
	{
		Utility.RGBColor(255f, 255f, 255f),
		Utility.RGBColor(255f, 172f, 157f),
		Utility.RGBColor(255f, 216f, 157f),
		Utility.RGBColor(246f, 254f, 159f),
		Utility.RGBColor(157f, 235f, 208f),
		Utility.RGBColor(157f, 196f, 232f),
		Utility.RGBColor(230f, 157f, 227f)
	};

	/// <summary>
	/// Entries 0 and 1 color the two sub-backgrounds of a result board; entry 2 colors the single
	/// background used by every other board type.
	/// </summary>
	private static readonly Color[] EXPLAINBG_COLORS = new Color[]
	{
		Utility.RGBColor(255f, 242f, 96f),
		Utility.RGBColor(48f, 83f, 152f),
		Utility.RGBColor(52f, 124f, 65f)
	};

	/// <summary>
	/// Entry 0 is used for result boards, entry 1 for all other types.
	/// </summary>
	private static readonly Color[] BUTTONBG_COLORS = new Color[]
	{
		Utility.RGBColor(132f, 108f, 79f),
		Utility.RGBColor(79f, 119f, 132f)
	};

	private Consts.ScoreBoardType type = Consts.ScoreBoardType.EMPTY;

	private bool isNormal;

	private int depth = 6;

	/// <summary>
	/// -1 means no gauge yet: Update won't start the fill animation until SetGauge stores a real
	/// maximum.
	/// </summary>
	private float gaugeMax = -1f;

	/// <summary>
	/// Digit slots per number group; entry i sizes nums[i] and is the width passed when counts[i]
	/// is drawn. Update walks all eleven entries and reads nums[i], so numViews needs eleven groups
	/// in this order. Groups 7 and 9 carry one slot beyond their digit count, and Update turns slot
	/// 0 of each into a plus sign.
	/// </summary>
	private static readonly int[] DIGITS = new int[]
	{
		Define.GEM_DIGIT + 1,
		Define.GEM_DIGIT + 1,
		Define.GEM_DIGIT + 1,
		Define.GEM_DIGIT + 1,
		Define.DEPTH_INT_DIGIT,
		Define.DEPTH_DEC_DIGIT,
		Define.SCORE_DIGIT,
		Define.SCORE_DIGIT + 1,
		Define.NUM_MAX_DIGIT_STAGE,
		Define.GEM_DIGIT + 1,
		Define.NUM_MAX_DIGIT_REST
	};

	private static readonly Consts.RockType[] GEMS = new Consts.RockType[]
	{
		Consts.RockType.RUBY,
		Consts.RockType.EMERALD,
		Consts.RockType.SAPPHIRE,
		Consts.RockType.ORICHALCUM
	};

	/// <summary>
	/// MEDAL_INTERVALS and MEDAL_COUNTS feed rateIconAnim for the same rate index; only rates 4 and
	/// 5 get a non-zero interval (6) and a frame count (4).
	/// </summary>
	private static readonly int[] MEDAL_INTERVALS = new int[]
	{
		0,
		0,
		0,
		0,
		6,
		6
	};

	private static readonly int[] MEDAL_COUNTS = new int[]
	{
		0,
		0,
		0,
		0,
		4,
		4
	};

	/// <summary>
	/// Rates 0 to 3 name single sprites for the still medal. The last two end in a dash and serve
	/// as frame-name prefixes for rateIconAnim.
	/// </summary>
	private static readonly string[] MEDAL_NAMES = new string[]
	{
		"GAMEINFO-RATE-00-BLANK",
		"GAMEINFO-RATE-01-GOLD",
		"GAMEINFO-RATE-02-SILVER",
		"GAMEINFO-RATE-03-COPPER",
		"GAMEINFO-RATE-NEWRECORD-",
		"GAMEINFO-RATE-FINISH-"
	};

	/// <summary>
	/// nums[group][slot] holds the digit objects built in Start, one inner array per numViews
	/// entry.
	/// </summary>
	private Num[][] nums;

	/// <summary>
	/// Null until the first SetNum; while it is null, Update draws nothing and retries on every
	/// frame.
	/// </summary>
	private long[] counts;

	private bool isNew;

	private bool numsDrawn;

	/// <summary>
	/// Starts true so no gauge setup runs before SetGauge clears it. Update sets it back before
	/// starting the coroutine, so each SetGauge starts CoSetGauge once.
	/// </summary>
	private bool gaugeSetDone = true;

	private string hinttext;

	private Consts.MissionType mtype;

	private float gaugeCurrent;

	/// <summary>
	/// Cleared by PlayGaugeAnim; Update sets it back before starting CoPlayGaugeAnim, so one call
	/// plays one fill.
	/// </summary>
	private bool gaugeAnimDone = true;

	public UISprite background;

	public UISprite character;

	public UISprite gamemode;

	public GameObject worklv;

	public UISprite endless;

	public UISprite rateIcon;

	public SpriteAnim rateIconAnim;

	public UISprite rateFlash;

	public UISprite explainBG;

	public UISprite explainBGSub1;

	public UISprite explainBGSub2;

	public UILabel explain;

	public UISprite buttonBG;

	public GameObject hintView;

	public UISprite spriteHint;

	public UILabel labelHint;

	public GameObject newrecord;

	public GameObject bonus;

	public GameObject[] numViews;

	public GameObject progress;

	public UISprite progressBlink;

	public Gauge gaugeMission;

	public UILabel labelMission;

	/// <summary>
	/// Set by SetUseShare to make a running fill jump to its end. CoSetGauge clears it, so a call
	/// made before the gauge setup runs is dropped.
	/// </summary>
	private bool useShare;

	/// <summary>
	/// Builds DIGITS[i] digit objects under each numViews[i], all at the same depth. It then hides
	/// the blink overlay with an empty fill, so the overlay shows only when CoPlayGaugeAnim turns
	/// it on.
	/// </summary>
	public void Start()
	{
		int groupCount = this.numViews.Length;
		this.nums = new Num[groupCount][];
		for (int i = 0; i < groupCount; i++)
		{
			this.nums[i] = new Num[ScoreBoard.DIGITS[i]];
			for (int j = 0; j < ScoreBoard.DIGITS[i]; j++)
			{
				this.nums[i][j] = Num.Instantiate(this.numViews[i], this.depth).GetComponentInChildren<Num>();
			}
		}
		this.progressBlink.fillAmount = 0f;
		this.progressBlink.gameObject.SetActive(false);
	}

	/// <summary>
	/// Redraws the digit groups once per SetNum, then starts any gauge coroutine that SetGauge or
	/// PlayGaugeAnim asked for.
	/// </summary>
	public void Update()
	{
		if (!this.numsDrawn)
		{
			bool isCenter = false;
			int margin = -1;
			int direction = 1;
			if (this.counts != null)
			{
				// The visibility toggles are reapplied here along with the digits, using isNew and
				// isNormal stored by SetBoard; hintView shows on result boards only.
				this.newrecord.SetActive(this.isNew);
				this.bonus.SetActive(!this.isNormal);
				this.worklv.SetActive(this.isNormal);
				this.hintView.SetActive(this.type == Consts.ScoreBoardType.RESULT);
				for (int i = 0; i < ScoreBoard.DIGITS.Length; i++)
				{
					// Inactive groups are skipped. numsDrawn is still set below, so those groups
					// stay stale until the next SetNum.
					if (Utility.IsActiveNums(this.nums[i]))
					{
						isCenter = false;
						// Groups 0 to 5 share small white digits with the same layout. Each branch
						// picks the digit size, color, margin and direction for its group before
						// the shared positioning call.
						if (i <= 3)
						{
							Utility.UpdateNumsDigitS(ref this.nums[i], this.counts[i], ScoreBoard.DIGITS[i], 3, Consts.NumColor.WHITE);
							margin = -2;
							direction = 1;
						}
						else if (i <= 5)
						{
							Utility.UpdateNumsDigitS(ref this.nums[i], this.counts[i], ScoreBoard.DIGITS[i], 3, Consts.NumColor.WHITE);
							margin = -2;
							direction = 1;
						}
						else if (i == 6)
						{
							Utility.UpdateNumsDigitML(ref this.nums[i], this.counts[i], ScoreBoard.DIGITS[i], -1, Consts.NumColor.WHITE);
							margin = -1;
							direction = 1;
						}
						else if (i == 7)
						{
							// Bright yellow extra-small digits; slot 0, the spare slot from
							// DIGITS, becomes a plus sign.
							Utility.UpdateNumsDigitXS(ref this.nums[i], this.counts[i], ScoreBoard.DIGITS[i], -1, Consts.NumColor.BRIGHTYELLOW);
							this.nums[i][0].SetSPlus(Consts.NumColor.BRIGHTYELLOW);
							margin = -2;
							direction = 1;
						}
						else if (i == 8)
						{
							// The only group laid out with direction -1.
							Utility.UpdateNumsDigitM(ref this.nums[i], this.counts[i], ScoreBoard.DIGITS[i], -1, Consts.NumColor.WHITE);
							margin = -1;
							direction = -1;
						}
						else if (i == 9)
						{
							Utility.UpdateNumsDigitXS(ref this.nums[i], this.counts[i], ScoreBoard.DIGITS[i], -1, Consts.NumColor.LIME);
							this.nums[i][0].SetSPlus(Consts.NumColor.LIME);
							margin = -2;
							direction = 1;
						}
						else if (i == 10)
						{
							Utility.UpdateNumsDigitM(ref this.nums[i], this.counts[i], ScoreBoard.DIGITS[i], -1, Consts.NumColor.WHITE);
							// Group 10 is the only centred group, and CoPlayGaugeAnim redraws it
							// the same way while the gauge fills.
							isCenter = true;
							margin = -1;
							direction = 1;
						}
						Utility.UpdateNumsPosition(ref this.nums[i], ref this.numViews[i], isCenter, 0, margin, direction);
					}
				}
				this.numsDrawn = true;
			}
		}
		if (!this.gaugeSetDone)
		{
			this.gaugeSetDone = true;
			base.StartCoroutine(this.CoSetGauge());
		}
		// PlayGaugeAnim called before SetGauge stays pending until a maximum arrives. When both
		// flags are served in one frame, CoSetGauge runs up to its first yield first, so the gauge
		// is reset to zero before the first fill tick.
		if (!this.gaugeAnimDone && this.gaugeMax != -1f)
		{
			this.gaugeAnimDone = true;
			base.StartCoroutine(this.CoPlayGaugeAnim());
		}
	}

	public string type2s
	{
		get
		{
			return this.type.ToString();
		}
	}

	public int type2i
	{
		get
		{
			return (int)this.type;
		}
	}

	public bool IsResult
	{
		get
		{
			return this.type == Consts.ScoreBoardType.RESULT;
		}
	}

	public bool IsPause
	{
		get
		{
			return this.type == Consts.ScoreBoardType.PAUSE;
		}
	}

	/// <summary>
	/// Sets up everything except the numbers and the gauge. The rate index chooses the medal
	/// sprite, its animation settings and the flash color. Normal result boards show a still medal,
	/// or the progress bar instead when rate is 0. Every other combination shows the animated
	/// medal, with the progress bar scaled to zero. Example: an endless pause board with lv 3 and
	/// rate -1 uses ENDLESS_COLORS[3] and animates with prefix MEDAL_NAMES[5], interval 6 and 4
	/// frames.
	/// </summary>
	public void SetBoard(Consts.ScoreBoardType t, bool isNormal, int lv, UIAtlas atlas, string spriteName, int rate, bool flash, bool isNewRecord, string text, string hinttext)
	{
		this.isNormal = isNormal;
		this.type = t;
		// The board type's enum name is appended, so a RESULT board uses GAMEINFO-BG-RESULT.
		this.background.spriteName = "GAMEINFO-BG-" + this.type2s;
		this.character.atlas = atlas;
		this.character.spriteName = spriteName;
		this.gamemode.spriteName = ((!isNormal) ? "TEXT-GAMEINFO-ENDLESS" : "TEXT-GAMEINFO-WORKLV");
		this.endless.spriteName = ((!isNormal) ? string.Format("TEXT-GAMEINFO-ENDLESS-LV{0}", lv) : string.Empty);
		this.explain.text = text;
		// Result boards anchor the explain text on the left and others on the right, though the
		// label is hidden for result boards at the end.
		this.explain.pivot = ((!this.IsResult) ? UIWidget.Pivot.Right : UIWidget.Pivot.Left);
		this.labelHint.text = hinttext;
		int buttonColor;
		if (this.IsResult)
		{
			buttonColor = 0;
		}
		else
		{
			buttonColor = 1;
		}
		if (this.IsResult)
		{
			this.explainBG.gameObject.SetActive(false);
			this.explainBGSub1.gameObject.SetActive(true);
			this.explainBGSub2.gameObject.SetActive(true);
			this.explainBGSub1.color = ScoreBoard.EXPLAINBG_COLORS[0];
			this.explainBGSub2.color = ScoreBoard.EXPLAINBG_COLORS[1];
		}
		else
		{
			this.explainBG.gameObject.SetActive(true);
			this.explainBGSub1.gameObject.SetActive(false);
			this.explainBGSub2.gameObject.SetActive(false);
			this.explainBG.color = ScoreBoard.EXPLAINBG_COLORS[2];
		}
		this.buttonBG.color = ScoreBoard.BUTTONBG_COLORS[buttonColor];
		if (isNormal)
		{
			// Normal boards always take color entry 0, whatever lv was passed.
			lv = 0;
		}
		this.gamemode.color = ScoreBoard.ENDLESS_COLORS[lv];
		this.endless.color = ScoreBoard.ENDLESS_COLORS[lv];
		this.worklv.SetActive(isNormal);
		if (rate == -1)
		{
			// -1 selects the last medal entry, index 5.
			rate = ScoreBoard.MEDAL_NAMES.Length - 1;
		}
		if (isNormal && this.IsResult)
		{
			this.rateIconAnim.enabled = false;
			if (rate == 0)
			{
				this.progress.transform.localScale = Vector3.one;
				this.rateIcon.gameObject.SetActive(false);
			}
			else
			{
				this.progress.transform.localScale = Vector3.zero;
				this.rateIcon.gameObject.SetActive(true);
			}
			// Set even when rate 0 hides the icon, so the hidden icon keeps the blank medal name.
			this.rateIcon.spriteName = ScoreBoard.MEDAL_NAMES[rate];
		}
		else
		{
			this.progress.transform.localScale = Vector3.zero;
			this.rateIcon.gameObject.SetActive(true);
			this.rateIconAnim.enabled = true;
			this.rateIconAnim.namePrefix = ScoreBoard.MEDAL_NAMES[rate];
			this.rateIconAnim.animInterval = ScoreBoard.MEDAL_INTERVALS[rate];
			this.rateIconAnim.spriteCount = ScoreBoard.MEDAL_COUNTS[rate];
		}
		this.rateFlash.gameObject.SetActive(flash);
		this.rateFlash.color = ScoreBoard.FLASH_COLORS[rate];
		this.isNew = isNewRecord;
		this.newrecord.SetActive(isNewRecord);
		this.worklv.SetActive(isNormal);
		if (this.IsResult)
		{
			this.explain.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Copies the first numViews.Length values in group order and ignores any extras; fewer values
	/// than groups throws on the datas index. The counts array is allocated once and then reused.
	/// </summary>
	public void SetNum(params long[] datas)
	{
		if (this.counts == null)
		{
			this.counts = new long[this.numViews.Length];
		}
		for (int i = 0; i < this.counts.Length; i++)
		{
			this.counts[i] = datas[i];
		}
		this.numsDrawn = false;
	}

	/// <summary>
	/// Stores the mission, maximum and target value and hides the blink overlay. The next Update
	/// starts CoSetGauge, which resets the gauge to zero. The stored gaugeMax also releases a
	/// pending PlayGaugeAnim.
	/// </summary>
	public void SetGauge(Consts.MissionType type, float max, float current)
	{
		this.mtype = type;
		this.gaugeMax = max;
		this.gaugeCurrent = current;
		this.progressBlink.fillAmount = 0f;
		this.progressBlink.gameObject.SetActive(false);
		this.gaugeSetDone = false;
	}

	public void PlayGaugeAnim()
	{
		this.gaugeAnimDone = false;
	}

	/// <summary>
	/// Prepares an empty gauge: maximum, mission color, and a label whose localization key is
	/// MISSION-INFO- followed by the mission's enum name.
	/// </summary>
	private IEnumerator CoSetGauge()
	{
		this.useShare = false;
		this.gaugeMission.SetGaugeMax(this.gaugeMax);
		this.gaugeMission.SetMissionColor(this.mtype);
		this.gaugeMission.Current(0f);
		this.labelMission.text = Utility.LocalizeText("MISSION-INFO-" + this.mtype);
		yield return null;
		yield break;
	}

	public void SetUseShare()
	{
		this.useShare = true;
	}

	/// <summary>
	/// Fills the gauge toward gaugeCurrent in steps of one tenth, one step every 0.1 seconds, while
	/// group 10 shows its stored count minus the filled amount. Example: gaugeCurrent 25 and
	/// counts[10] 30 give g 2.5, 5 … 25 over ten ticks, and the counter reads 30 minus the
	/// truncated g: 28 on the first tick, 5 on the last. A gaugeCurrent of 0 gives a zero step, and
	/// 0 &gt;= 0 ends the loop on the first tick.
	/// </summary>
	private IEnumerator CoPlayGaugeAnim()
	{
		int restGroup = 10;
		bool filling = true;
		float g = 0f;
		float step = this.gaugeCurrent / 10f;
		while (filling)
		{
			g += step;
			if (g >= this.gaugeCurrent)
			{
				g = this.gaugeCurrent;
				filling = false;
			}
			// After SetUseShare, this tick shows the full value. Unless the fill already ended
			// this tick, filling stays true, so the next tick adds a step, clamps to gaugeCurrent
			// and ends the loop.
			if (this.useShare)
			{
				g = this.gaugeCurrent;
				this.useShare = false;
			}
			this.gaugeMission.Current(g);
			// Lighting turns on once the gauge reports at least half full and is reapplied on each
			// later tick.
			if (this.gaugeMission.amount >= 0.5f)
			{
				this.gaugeMission.SetLighting();
			}
			Utility.UpdateNumsDigitM(ref this.nums[restGroup], this.counts[restGroup] - (int)g, ScoreBoard.DIGITS[restGroup], -1, Consts.NumColor.WHITE);
			Utility.UpdateNumsPosition(ref this.nums[restGroup], ref this.numViews[restGroup], true, 0, -1);
			yield return new WaitForSeconds(0.1f);
		}
		// Sets the exact final value after the loop. At 80 percent or more, the blink overlay
		// covers the filled part, with its alpha tween restarted from 0.
		this.gaugeMission.Current(this.gaugeCurrent);
		if (this.gaugeMission.amount >= 0.8f)
		{
			this.progressBlink.alpha = 0f;
			this.progressBlink.fillAmount = this.gaugeMission.amount;
			this.progressBlink.GetComponent<TweenAlpha>().ResetToBeginning();
			this.progressBlink.gameObject.SetActive(true);
		}
		yield break;
	}
}
