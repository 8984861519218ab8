/// <summary>
/// Describes one one-time item: its Consts.OnetimeName, word ids for its name and explanation, the
/// normal mission and endless level at which it opens, an unlock threshold, the currency item that
/// prices it and a selection flag. LoadTable builds a fresh array of the six entries on each call,
/// so selection made with SetSelected lives only in the array the caller keeps. Text getters
/// localize word ids at call time, and the cost is read from Network.ItemDetails on each call.
/// </summary>
public class OnetimeItem
{
    private Consts.OnetimeName name;
    private string name_word_id;
    private int openNormalMission;
    private int openEndlessLevel;
    private string explain_word_id;
    private int unlockMission;
	private Network.VirtualCurrencyItem virtualCurrencyItem;
	private bool selected;

    /// <summary>
    /// Indexes 0 to 5, in the same order as the entries LoadTable returns.
    /// </summary>
    public static readonly int YARIKURI = 0;
    public static readonly int HUKUTSU = 1;
    public static readonly int FILTERING = 2;
    public static readonly int TENKEI = 3;
    public static readonly int PANDRA = 4;
    public static readonly int SNOWMAN = 5;

    public OnetimeItem(Consts.OnetimeName name, string name_word_id, int openNormalMission, int openEndlessLevel, string explain_word_id, int unlockMission, Network.VirtualCurrencyItem virtualCurrencyItem)
        {
        this.name = name;
        this.name_word_id = name_word_id;
        this.openNormalMission = openNormalMission;
        this.openEndlessLevel = openEndlessLevel;
        this.explain_word_id = explain_word_id;
        this.unlockMission = unlockMission;
		this.virtualCurrencyItem = virtualCurrencyItem;
		this.selected = false;
	}

	public static OnetimeItem[] LoadTable()
	{
		return new OnetimeItem[]
		{
			new OnetimeItem(Consts.OnetimeName.Makingdo,    "ONETIMEITEM-NAME-0", 0, 1, "ONETIMEITEM-EXPLAIN-0", 0, Network.VirtualCurrencyItem.OneTimeItem00),
			new OnetimeItem(Consts.OnetimeName.Persistence, "ONETIMEITEM-NAME-1", 3, 2, "ONETIMEITEM-EXPLAIN-1", 0, Network.VirtualCurrencyItem.OneTimeItem01),
			new OnetimeItem(Consts.OnetimeName.Filtering,   "ONETIMEITEM-NAME-2", 28, 3, "ONETIMEITEM-EXPLAIN-2", 0, Network.VirtualCurrencyItem.OneTimeItem02),
			new OnetimeItem(Consts.OnetimeName.Oracle,      "ONETIMEITEM-NAME-3", 0, 4, "ONETIMEITEM-EXPLAIN-3", 0, Network.VirtualCurrencyItem.OneTimeItem03),
			new OnetimeItem(Consts.OnetimeName.Pandra,      "ONETIMEITEM-NAME-4", 0, 5, "ONETIMEITEM-EXPLAIN-4", 0, Network.VirtualCurrencyItem.OneTimeItem04),
			new OnetimeItem(Consts.OnetimeName.Snowman,     "ONETIMEITEM-NAME-5", 0, 6, "ONETIMEITEM-EXPLAIN-5", 0, Network.VirtualCurrencyItem.OneTimeItem05),
		};
	}

    public Consts.OnetimeName GetOnetimeName()
    {
        return name;
    }

    public string GetNameWordId()
    {
        return name_word_id;
    }

	public string GetName()
	{
		return Utility.LocalizeText(name_word_id);
	}

	public string GetNameEn()
	{
		// Localizes the same word id for Define.EN_US, whatever the current language.
		return Utility.LocalizeText(name_word_id, Define.EN_US);
	}

    public int GetOpenNormalMission()
    {
        return openNormalMission;
    }

    public int GetOpenEndlessLevel()
    {
        return openEndlessLevel;
    }

    public string GetExplainWordId()
    {
        return explain_word_id;
    }

	public string GetExplain()
	{
		return Utility.LocalizeText(explain_word_id);
	}

    public int GetConsumeOrichalcumNum()
    {
        // Reads the rate for this item's currency entry in Network.ItemDetails on every call.
        return Network.ItemDetails[virtualCurrencyItem].rate;
	}

	public Network.VirtualCurrencyItem GetVirtualCurrencyItem()
	{
		return virtualCurrencyItem;
	}

    public bool IsUnlock(int unlockMission)
    {
        // True when the stored threshold is at most the argument; every table entry uses 0, so
        // IsUnlock(0) or higher is true and IsUnlock(-1) is false.
        return this.unlockMission <= unlockMission;
    }

	public bool IsSelected()
	{
		return selected;
	}

	public void SetSelected(bool value)
	{
		selected = value;
	}
}
