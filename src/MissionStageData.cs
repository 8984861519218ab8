/*
 * Describes one mission stage: scalar settings read from a table row, plus three bit masks for
 * which rock types the stage uses, which of those also spawn, and which one-time items it allows.
 * The dictionary constructor fills the masks from optional per-name columns, while SetEndless and
 * SetChallenge clear and rebuild them for generated stages. Every use* and spawn* rock property
 * tests one bit through UseXell or SpawnXell, and the grouped properties OR several of those
 * together. The one-time properties also require a related rock type to be in use. Bit positions
 * come from XellName and Consts.OnetimeName, so their values have to line up with the order of the
 * name and onetime arrays.
 */
using System.Collections.Generic;
using Debug = UnityEngine.Debug;
using UnityEngine;


/// <summary>
/// As a struct this is copied on assignment, so SetEndless or SetChallenge called on a copy leaves
/// the original's masks unchanged.
/// </summary>
public struct MissionStageData
{
	//--------------------------------------------------
	//  Define
	//--------------------------------------------------
	//２重テーブルに注意！大文字でパス。
	private static readonly string[] name =
	{ "FASTCHARGER", "DEATH", "UNBREAK", "GEM",
        "HARD", "BURST", "DROP", "ANTIGRAV", "REVERSE", "GYRATE", "TREASURE", "PANIC", "MIRACLE", "ALCHEMIST", "INK",
        "RUBY", "EMERALD", "SAPPHIRE", "ORICHALCUM" };

	/// <summary>
	/// Column keys for one-time items; position i in this array sets bit i of _useOnetime in the
	/// dictionary constructor.
	/// </summary>
	private static readonly string[] onetime =
	{ "MAKINGDO", "PERSISTENCE", "FILTERRING", "ORACLE", "PANDRA", "SNOWMAN" };



	//--------------------------------------------------
	//  Variable
	//--------------------------------------------------
	
	private int _id;
	
	private int _version;

    private int _map;
	
	private int _stage;

	private Consts.MissionType _type;
	
	/// <summary>
	/// Base score for the rate properties; 0 makes every rate 0.
	/// </summary>
	private int _maxscore;
    
    /// <summary>
    /// Mission target as used in play; for DEPTHLV missions it ends up one below the table value.
    /// </summary>
    private int _maxvalue;

    /// <summary>
    /// Table value kept without the DEPTHLV decrement; explain formats this one, not _maxvalue.
    /// </summary>
    private int _maxvalueM;

    private string _flavor;
	
	private bool _tutorial;
	
	private bool _announce;

	/// <summary>
	/// Read from the "battery" column, true by default and cleared by SetChallenge.
	/// </summary>
	private bool _battery;
	
	private int _extra;
	
	/// <summary>
	/// Read from the hardlvmin and hardlvmax columns; SetEndless sets both from the level instead.
	/// </summary>
	private int _lvmin;
	
	private int _lvmax;
    
    private int _chargerlvmin;
    
    private int _chargerlvmax;
	
    /// <summary>
    /// Bit i set means the rock type at name[i], equally XellName value i, is used on this stage.
    /// </summary>
    private int _useRockType;

    /// <summary>
    /// Bits for rock types that also spawn. Every constructor and setter here sets a spawn bit only
    /// together with its use bit, so this mask is a subset of _useRockType.
    /// </summary>
    private int _useRockSpawn;
    
    private int _useOnetime;



    //--------------------------------------------------
    //  ctor
    //--------------------------------------------------
    public MissionStageData(int x)
    {
        _id = -1;
        _version = -1;
        _map = -1;
        _stage = -1;
        _type = Consts.MissionType.EMPTY;
        _maxscore = 0;
        _maxvalue = -1;
        _maxvalueM = -1;
        _flavor = string.Empty;
        _tutorial = false;
        _announce = false;
        _battery = true;
        _extra = 0;
        _lvmin = 0;
        _lvmax = 0;
        _chargerlvmin = 0;
        _chargerlvmax = 0;

        _useRockType = 0;
        for (int i = 0; i < name.Length; i++)
        {
            _useRockType |= Utility.Bit(i);
        }
        _useRockSpawn = 0;
        for (int i = 0; i < name.Length; i++)
        {
            _useRockSpawn |= Utility.Bit(i);
        }
        _useOnetime = 0;
        for (int i = 0; i < onetime.Length; i++)
        {
            _useOnetime |= Utility.Bit(i);
        }
    }
    /// <summary>
    /// Scalar keys are required and the indexer throws KeyNotFoundException if one is missing; the
    /// per-rock and per-item columns below are optional.
    /// </summary>
    public MissionStageData(Dictionary<string, System.Object> dictionary)
    {
        _id = System.Convert.ToInt32(dictionary["id"]);
        _version = System.Convert.ToInt32(dictionary["version"]);

		_map = System.Convert.ToInt32(dictionary["map"]);
		
		_stage = System.Convert.ToInt32(dictionary["stage"]);

		_type = (Consts.MissionType)System.Convert.ToInt32(dictionary["type"]);

        _maxscore = System.Convert.ToInt32(dictionary["maxscore"]);

        //MAX値
        _maxvalue = System.Convert.ToInt32(dictionary["value"]);
        _maxvalueM = _maxvalue;

        _flavor = string.Empty;

        // Only exactly 1 counts as true; 0, 2 or -1 all give false.
        _tutorial = System.Convert.ToInt32(dictionary["tutorial"]) == 1;
        _announce = System.Convert.ToInt32(dictionary["announce"]) == 1;
        _battery  = System.Convert.ToInt32(dictionary["battery" ]) == 1;

        _extra = System.Convert.ToInt32(dictionary["extra"]);

        _lvmin = System.Convert.ToInt32(dictionary["hardlvmin"]);
        _lvmax = System.Convert.ToInt32(dictionary["hardlvmax"]);

        _chargerlvmin = System.Convert.ToInt32(dictionary["chargerlvmin"]);
        _chargerlvmax = System.Convert.ToInt32(dictionary["chargerlvmax"]);

        System.Object work = 0;
        _useRockType = 0;
        _useRockSpawn = 0;
        for (int i = 0; i < MissionStageData.name.Length; i++)
        {
            work = 0;
            // The return value is ignored: when the key is missing, TryGetValue sets work to null,
            // and Convert.ToInt32(null) returns 0, so the column reads as off.
            dictionary.TryGetValue(MissionStageData.name[i], out work);
            int _flag = System.Convert.ToInt32(work);
            // Flag 0 leaves the rock off; 1 marks it used and spawning; any other nonzero value,
            // e.g. 2, marks it used but never spawned.
            if (_flag != 0)
            {
                _useRockType |= Utility.Bit(i);
                if (_flag == 1)
                {
                    _useRockSpawn |= Utility.Bit(i);
                }
            }
        }
        _useOnetime = 0;
        for (int i = 0; i < MissionStageData.onetime.Length; i++)
        {
            work = 0;
            dictionary.TryGetValue(MissionStageData.onetime[i], out work);
            int _flag = System.Convert.ToInt32(work);
            // Any nonzero value allows the item; unlike rock columns, 1 and 2 mean the same here.
            if (_flag != 0)
            {
                _useOnetime |= Utility.Bit(i);
            }
        }




        // Reads the type property, so it relies on _type being assigned above. Example: value 10
        // gives maxvalue 9 for DEPTHLV, while explain still shows 10.
        if (type == Consts.MissionType.DEPTHLV)
        {
            _maxvalue--;
        }
    }

	
	
	//--------------------------------------------------
	//  Method
	//--------------------------------------------------
    public void SetEndless(int lv)
    {
        _stage = -100;
        _id = lv;
        // SetXell and SetOnetime only OR bits in and nothing here clears one, so the masks must be
        // zeroed before rebuilding.
        _useRockType = 0;
        _useRockSpawn = 0;
        _useOnetime = 0;
        _chargerlvmin = 0;
        _chargerlvmax = 0;
        _lvmin = 0;
        _lvmax = 0;

        // These seven rock types are used and spawned at every level, including the default
        // branch.
        SetXell(MissionStageData.XellName.Death);
        SetXell(MissionStageData.XellName.Unbreak);
        SetXell(MissionStageData.XellName.Gem);
        SetXell(MissionStageData.XellName.Ruby);
        SetXell(MissionStageData.XellName.Emerald);
        SetXell(MissionStageData.XellName.Sapphire);
        SetXell(MissionStageData.XellName.Orichalcum);

        // Levels 2 to 6 each add to the previous level's rocks and items, with lvmax = lv and
        // lvmin = lv - 2; e.g. lv 4 gives hard levels 2 to 4, charger levels 0 to 1, eight extra
        // rocks and four items.
        switch(lv)
        {
            // Any lv outside 2 to 6, including 0, 1, 7 or negatives, lands here: level ranges stay
            // 0 and only Persistence is set.
            default:
                _chargerlvmin = 0;
                _chargerlvmax = 0;
                _lvmin = 0;
                _lvmax = 0;

                SetOnetime(Consts.OnetimeName.Persistence);
                break;

            case 2:
                _chargerlvmin = 0;
                _chargerlvmax = 0;
                _lvmin = 0;
                _lvmax = 2;

                SetXell(MissionStageData.XellName.FastCharger);
                SetXell(MissionStageData.XellName.Hard);
                SetXell(MissionStageData.XellName.Burst);

                SetOnetime(Consts.OnetimeName.Persistence);
                SetOnetime(Consts.OnetimeName.Oracle);
                break;

            case 3:
                _chargerlvmin = 0;
                _chargerlvmax = 1;
                _lvmin = 1;
                _lvmax = 3;

                SetXell(MissionStageData.XellName.FastCharger);
                SetXell(MissionStageData.XellName.Hard);
                SetXell(MissionStageData.XellName.Burst);
                SetXell(MissionStageData.XellName.Treasure);
                SetXell(MissionStageData.XellName.Antigrav);
                SetXell(MissionStageData.XellName.Reverse);

                SetOnetime(Consts.OnetimeName.Persistence);
                SetOnetime(Consts.OnetimeName.Oracle);
                SetOnetime(Consts.OnetimeName.Makingdo);
                break;

            case 4:
                _chargerlvmin = 0;
                _chargerlvmax = 1;
                _lvmin = 2;
                _lvmax = 4;

                SetXell(MissionStageData.XellName.FastCharger);
                SetXell(MissionStageData.XellName.Hard);
                SetXell(MissionStageData.XellName.Burst);
                SetXell(MissionStageData.XellName.Treasure);
                SetXell(MissionStageData.XellName.Antigrav);
                SetXell(MissionStageData.XellName.Reverse);
                SetXell(MissionStageData.XellName.Gyrate);
                SetXell(MissionStageData.XellName.Drop);

                SetOnetime(Consts.OnetimeName.Persistence);
                SetOnetime(Consts.OnetimeName.Oracle);
                SetOnetime(Consts.OnetimeName.Makingdo);
                SetOnetime(Consts.OnetimeName.Filtering);
                break;

            case 5:
                _chargerlvmin = 1;
                _chargerlvmax = 1;
                _lvmin = 3;
                _lvmax = 5;

                SetXell(MissionStageData.XellName.FastCharger);
                SetXell(MissionStageData.XellName.Hard);
                SetXell(MissionStageData.XellName.Burst);
                SetXell(MissionStageData.XellName.Treasure);
                SetXell(MissionStageData.XellName.Antigrav);
                SetXell(MissionStageData.XellName.Reverse);
                SetXell(MissionStageData.XellName.Gyrate);
                SetXell(MissionStageData.XellName.Drop);
                SetXell(MissionStageData.XellName.Panic);
                SetXell(MissionStageData.XellName.Miracle);

                SetOnetime(Consts.OnetimeName.Persistence);
                SetOnetime(Consts.OnetimeName.Oracle);
                SetOnetime(Consts.OnetimeName.Makingdo);
                SetOnetime(Consts.OnetimeName.Filtering);
                SetOnetime(Consts.OnetimeName.Pandra);
                break;

            // Level 6 ends with all 19 rock bits and six one-time items set.
            case 6:
                _chargerlvmin = 1;
                _chargerlvmax = 1;
                _lvmin = 4;
                _lvmax = 6;

                SetXell(MissionStageData.XellName.FastCharger);
                SetXell(MissionStageData.XellName.Hard);
                SetXell(MissionStageData.XellName.Burst);
                SetXell(MissionStageData.XellName.Treasure);
                SetXell(MissionStageData.XellName.Antigrav);
                SetXell(MissionStageData.XellName.Reverse);
                SetXell(MissionStageData.XellName.Gyrate);
                SetXell(MissionStageData.XellName.Drop);
                SetXell(MissionStageData.XellName.Panic);
                SetXell(MissionStageData.XellName.Miracle);
                SetXell(MissionStageData.XellName.Alchemist);
                SetXell(MissionStageData.XellName.Ink);

                SetOnetime(Consts.OnetimeName.Persistence);
                SetOnetime(Consts.OnetimeName.Oracle);
                SetOnetime(Consts.OnetimeName.Makingdo);
                SetOnetime(Consts.OnetimeName.Filtering);
                SetOnetime(Consts.OnetimeName.Pandra);
                SetOnetime(Consts.OnetimeName.Snowman);
                break;
        }
	}

    /// <summary>
    /// Fixed challenge setup: stage -300, id 1, battery off so useSLEEP is true, only Death and
    /// Burst used and spawned, and no one-time bits, so useONETIME is false.
    /// </summary>
    public void SetChallenge()
    {
        _stage = -300;
        _id = 1;
        _battery = false;
        _useRockType = 0;
        _useRockSpawn = 0;
        _useOnetime = 0;
        _chargerlvmin = 0;
        _chargerlvmax = 0;
        _lvmin = 0;
        _lvmax = 0;
        
        SetXell(MissionStageData.XellName.Death);

        SetXell(MissionStageData.XellName.Burst);
    }
	
	
	//--------------------------------------------------
	//  Accessor
	//--------------------------------------------------
	public int id
	{
		get { return _id; }
	}
	public int version
	{
		get { return _version; }
    }
    public int map
    {
        get { return _map; }
	}
	public int stage
	{
		get { return _stage; }
	}
	public Consts.MissionType type
	{
		get { return _type; }
    }
    public int maxvalue
    {
        get { return _maxvalue; }
    }
    public string flavor
    {
        get { return Utility.LocalizeText(_flavor); }
    }
    public bool tutorial
    {
        get { return _tutorial; }
    }
    public bool announce
    {
        get { return _announce; }
    }
    public bool battery
    {
        get { return _battery; }
    }
	//ミッションスターの基準点
    public int rateMAX
    {
        // Star thresholds are ceilings of _maxscore times a factor, computed in float: MAX and
        // GOLD are equal, SILVER is half rounded up (e.g. 7 gives ceil(3.5) = 4), and COPPER is
        // always 0.
        get { return Mathf.CeilToInt(_maxscore * 1.0f); }
    }
    public int rateGOLD
    {
        get { return Mathf.CeilToInt(_maxscore * 1.0f); }
    }
    public int rateSILVER
    {
        get { return Mathf.CeilToInt(_maxscore * 0.5f); }
    }
    public int rateCOPPER
	{
		get { return Mathf.CeilToInt(_maxscore * 0.0f); }
	}
	public int lvmin
	{
		get { return _lvmin; }
	}
	public int lvmax
	{
		get { return _lvmax; }
    }
    public int chargerlvmin
    {
        get { return _chargerlvmin; }
    }
    public int chargerlvmax
    {
        get { return _chargerlvmax; }
    }
    //割愛表記
    public string explain
    {
        get
        {
            string key = string.Empty;

            // Maps the mission type to a text key; the gem missions share one key, and a type not
            // listed keeps key as string.Empty.
            switch (type)
            {
                //破砕数
                case Consts.MissionType.BREAKCOUNT:
                    key = "MISSION-BREAKCOUNT";
                    break;

                //深度Lv　今回は使わない（未実装）
                case Consts.MissionType.DEPTHLV:
                    key = "MISSION-DEPTHLV";
                    break;

                //誘爆数
                case Consts.MissionType.BURST:
                    key = "MISSION-BURST";
                    break;

                case Consts.MissionType.DOLLAR:
                    key = "MISSION-DOLLAR";
                    break;

                //指定数
                case Consts.MissionType.ALLGEM:
                    key = "MISSION-ALLGEM";
                    break;
                    
                case Consts.MissionType.METER:
                    key = "MISSION-METER";
                    break;
                case Consts.MissionType.RUBY:
                case Consts.MissionType.EMERALD:
                case Consts.MissionType.SAPPHIRE:
                case Consts.MissionType.DIAMOND:
                case Consts.MissionType.TOPAZ:
                case Consts.MissionType.GARNET:
                case Consts.MissionType.ALEXANDRITE:
                case Consts.MissionType.ORICHALCUM:
                    key = "MISSION-GEM";
                    break;
            }

            // Logs the localized template every time explain is read.
            Debug.Log(Utility.LocalizeText(key));
            // {0} receives _maxvalueM, the undecremented target, and {1} the result of
            // Utility.GetGemName for the mission type; the template decides which of them appear.
            return string.Format(Utility.LocalizeText(key), _maxvalueM, Utility.GetGemName(type));
        }
    }

    public string param()
    {
        // Debug summary with stage ({14}) placed first; 14 rock flags appear, leaving out Unbreak
        // and the four named gems.
        return string.Format("MissionStageData {14} [FC{0}, DH{1}, GE{2}, HA{3}, BS{4}, DR{5}, AG{6}, RV{7}, GR{8}, TR{9},PN{10}, MR{11}, AL{12}, IK{13},]",
            useFASTCHARGER, useDEATH, useGEM, useHARD, useBURST, useDROP, useANTIGRAV, useREVERSE, useGYRATE, useTREASURE, usePANIC, useMIRACLE, useALCHEMIST, useINK, stage);
    }

    /// <summary>
    /// useSLEEP and useBOOT both derive from battery and are always opposite.
    /// </summary>
    public bool useSLEEP
    {
        get { return !battery; }
    }
    public bool useBOOT
    {
        get { return battery; }
    }

    public bool useFASTCHARGER
    {
        get { return UseXell(XellName.FastCharger); }
    }
    public bool useDEATH
    {
        get { return UseXell(XellName.Death); }
    }
    public bool useUNBREAK
    {
        get { return UseXell(XellName.Unbreak); }
    }
    public bool useGEM
    {
        get { return UseXell(XellName.Gem); }
    }
    public bool useHARD
    {
        get { return UseXell(XellName.Hard); }
    }
    public bool useBURST
    {
        get { return UseXell(XellName.Burst); }
    }
    public bool useDROP
    {
        get { return UseXell(XellName.Drop); }
    }
    public bool useANTIGRAV
    {
        get { return UseXell(XellName.Antigrav); }
    }
    public bool useREVERSE
    {
        get { return UseXell(XellName.Reverse); }
    }
    public bool useGYRATE
    {
        get { return UseXell(XellName.Gyrate); }
    }
    public bool useTREASURE
    {
        get { return UseXell(XellName.Treasure); }
    }
    public bool usePANIC
    {
        get { return UseXell(XellName.Panic); }
    }
    public bool useMIRACLE
    {
        get { return UseXell(XellName.Miracle); }
    }
    public bool useALCHEMIST
    {
        get { return UseXell(XellName.Alchemist); }
    }
    public bool useINK
    { 
        get { return UseXell(XellName.Ink); }
    }
    public bool useRUBY
    {
        get { return UseXell(XellName.Ruby); }
    }
    public bool useEMERALD
    {
        get { return UseXell(XellName.Emerald); }
    }
    public bool useSAPPHIRE
    {
        get { return UseXell(XellName.Sapphire); }
    }
    public bool useORICHALCUM
    {
        get { return UseXell(XellName.Orichalcum); }
    }

    /// <summary>
    /// The use groups cover fewer rocks than the spawn groups: useXellDEATH is Death alone while
    /// spawnXellDEATH adds Unbreak, and Hard, Treasure and Unbreak sit in no use group.
    /// </summary>
    public bool useXellDEATH
    {
        get { return useDEATH; }
    }

    public bool useXellJEWEL
    {
        get { return useGEM || useFASTCHARGER; }
    }

    public bool useXellUNIQUE
    {
        get { return useBURST || useMIRACLE || useALCHEMIST; }
    }

    public bool useXellOTHER_N
    {
        get { return useDROP || useINK; }
    }

    public bool useXellOTHER_R
    {
        get { return useANTIGRAV || useREVERSE || useGYRATE || usePANIC; }
    }

    public bool useXellOTHER
    {
        get { return useXellOTHER_N || useXellOTHER_R; }
    }


    public bool spawnFASTCHARGER
    {
        get { return SpawnXell(XellName.FastCharger); }
    }
    public bool spawnDEATH
    {
        get { return SpawnXell(XellName.Death); }
    }
    public bool spawnUNBREAK
    {
        get { return SpawnXell(XellName.Unbreak); }
    }
    public bool spawnGEM
    {
        // Counts any of the four named gems as well, so a stage whose only gem column is RUBY = 1
        // has spawnGEM true but useGEM false.
        get { return SpawnXell(XellName.Gem) || spawnRUBY || spawnEMERALD || spawnSAPPHIRE || spawnORICHALCUM; }
    }
    public bool spawnHARD
    {
        get { return SpawnXell(XellName.Hard); }
    }
    public bool spawnBURST
    {
        get { return SpawnXell(XellName.Burst); }
    }
    public bool spawnDROP
    {
        get { return SpawnXell(XellName.Drop); }
    }
    public bool spawnANTIGRAV
    {
        get { return SpawnXell(XellName.Antigrav); }
    }
    public bool spawnREVERSE
    {
        get { return SpawnXell(XellName.Reverse); }
    }
    public bool spawnGYRATE
    {
        get { return SpawnXell(XellName.Gyrate); }
    }
    public bool spawnTREASURE
    {
        get { return SpawnXell(XellName.Treasure); }
    }
    public bool spawnPANIC
    {
        get { return SpawnXell(XellName.Panic); }
    }
    public bool spawnMIRACLE
    {
        get { return SpawnXell(XellName.Miracle); }
    }
    public bool spawnALCHEMIST
    {
        get { return SpawnXell(XellName.Alchemist); }
    }
    public bool spawnINK
    {
        get { return SpawnXell(XellName.Ink); }
    }
    public bool spawnRUBY
    {
        get { return SpawnXell(XellName.Ruby); }
    }
    public bool spawnEMERALD
    {
        get { return SpawnXell(XellName.Emerald); }
    }
    public bool spawnSAPPHIRE
    {
        get { return SpawnXell(XellName.Sapphire); }
    }
    public bool spawnORICHALCUM
    {
        get { return SpawnXell(XellName.Orichalcum); }
    }
    
    public bool spawnXellDEATH
    {
        get { return spawnDEATH || spawnUNBREAK; }
    }

    public bool spawnXellJEWEL
    {
        get { return spawnGEM || spawnFASTCHARGER; }
    }

    public bool spawnXellUNIQUE
    {
        get { return spawnBURST || spawnMIRACLE || spawnALCHEMIST; }
    }

    public bool spawnXellOTHER_N
    {
        get { return spawnDROP || spawnINK; }
    }

    public bool spawnXellOTHER_R
    {
        get { return spawnANTIGRAV || spawnREVERSE || spawnGYRATE || spawnPANIC; }
    }

    public bool spawnXellOTHER
    {
        get { return spawnXellOTHER_N || spawnXellOTHER_R; }
    }


    public bool useONETIME
    {
        // True when any one-time item is both allowed by its bit and usable under its rock
        // condition below.
        get { return useMAKINGDO || usePERSISTENCE || useFILTERING || useORACLE || usePANDRA || useSNOWMAN; }
    }
    public bool useMAKINGDO
    {
        get { return UseOnetime(Consts.OnetimeName.Makingdo); }
    }
    public bool usePERSISTENCE
    {
        // Each one-time property needs its bit and a rock condition; e.g. Oracle allowed on a
        // stage without Burst still reads false.
        get { return UseOnetime(Consts.OnetimeName.Persistence) && useDEATH; }
    }
    public bool useFILTERING
    {
        // Filtering needs a unique or other-group rock in use, so a stage with only Death and gems
        // reads false here.
        get { return UseOnetime(Consts.OnetimeName.Filtering) && (useXellUNIQUE || useXellOTHER); }
    }
    public bool useORACLE
    {
        get { return UseOnetime(Consts.OnetimeName.Oracle) && useBURST; }
    }
    public bool usePANDRA
    {
        get { return UseOnetime(Consts.OnetimeName.Pandra) && (useDEATH || useGEM); }
    }
    public bool useSNOWMAN
    {
        get { return UseOnetime(Consts.OnetimeName.Snowman) && useGEM; }
    }
    /// <summary>
    /// Lets callers ask by integer index: the int is cast to Consts.OnetimeName and routed to the
    /// matching gated property.
    /// </summary>
    public bool useOneItem(int i)
    {
        bool result = false;
        // Values matching no listed OnetimeName leave result false.
        switch((Consts.OnetimeName)i)
        {
        case Consts.OnetimeName.Makingdo:
            result = useMAKINGDO;
            break;
        case Consts.OnetimeName.Persistence:
            result = usePERSISTENCE;
            break;
        case Consts.OnetimeName.Filtering:
            result = useFILTERING;
            break;
        case Consts.OnetimeName.Oracle:
            result = useORACLE;
            break;
        case Consts.OnetimeName.Pandra:
            result = usePANDRA;
            break;
        case Consts.OnetimeName.Snowman:
            result = useSNOWMAN;
            break;
        }
        return result;
    }

    private bool UseXell(XellName xn)
    {
        // Utility.Has is given the XellName value as a bit position in the mask.
        return Utility.Has(_useRockType, Conv(xn));
    }
    private bool SpawnXell(XellName xn)
    {
        return Utility.Has(_useRockSpawn, Conv(xn));
    }
    private void SetXell(XellName xn)
    {
        // Marks the rock as both used and spawning, so a rock set here can never be used without
        // also spawning.
        _useRockType |= Utility.Bit(Conv(xn));
        _useRockSpawn |= Utility.Bit(Conv(xn));
    }
    private int Conv(XellName xn)
    {
        // The enum value is the bit position itself, matching name's index; e.g. Ruby = 15 is the
        // position of "RUBY".
        return (int)xn;
    }

    private bool UseOnetime(Consts.OnetimeName on)
    {
        // Tests bit (int)on, so Consts.OnetimeName values must equal positions in onetime for
        // masks read from a table to be read back correctly.
        return Utility.Has(_useOnetime, Conv(on));
    }
    private void SetOnetime(Consts.OnetimeName on)
    {
        _useOnetime |= Utility.Bit(Conv(on));
    }
    private int Conv(Consts.OnetimeName on)
    {
        return (int)on;
    }


    private enum XellName
    {
        EMPTY = -1,
        FastCharger = 0,
        Death = 1,
		Unbreak = 2,
		Gem = 3,
		Hard = 4,
		Burst = 5,
		Drop = 6,
		Antigrav = 7,
		Reverse = 8,
		Gyrate = 9,
		Treasure = 10,
        Panic = 11,
        Miracle = 12,
        Alchemist = 13,
        Ink = 14,
        Ruby = 15,
        Emerald = 16,
        Sapphire = 17,
        Orichalcum = 18,

        /// <summary>
        /// MAX takes the implicit value 19, the number of entries in name.
        /// </summary>
        MAX
    };
}
