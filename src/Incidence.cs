/*
 * Holds one level's table of integers, looked up by rock category or rock type. The constructor
 * reads one optional column for each entry of name into a parallel array. The two get overloads
 * then map enum values to fixed positions in that array and return 0 for any value they don't
 * list.
 */
using System.Collections.Generic;
using Debug = UnityEngine.Debug;

public class Incidence
{
    //--------------------------------------------------
    //  Define
    //--------------------------------------------------



    //--------------------------------------------------
    //  Variable
    //--------------------------------------------------
    private static readonly string[] name = { "DEATH", "UNIQUE", "OTHER", "JEWEL", "ORE", "GEM", "FASTCHARGER", "RUBY", "EMERALD", "SAPPHIRE", "ORICHALCUM" };

	private int _lv;
	/// <summary>
	/// Indexed in the order of name; the get methods hard-code positions 0 to 10, so adding or
	/// reordering names must be matched there.
	/// </summary>
	private int[] _incidences;//incident性
    
    //--------------------------------------------------
    //  ctor
    //--------------------------------------------------
    public Incidence(int x)
    {
        // The int overload gives level -1 with every slot 0.
        _lv = -1;
        _incidences = new int[name.Length];
        for (int i = 0; i < name.Length; i++)
        {
            _incidences[i] = 0;
        }
    }
    public Incidence(Dictionary<string, System.Object> dictionary)
    {
        _lv = System.Convert.ToInt32(dictionary["lv"]);

        System.Object work = 0;
        _incidences = new int[name.Length];
        for (int i = 0; i < name.Length; i++)
        {
            _incidences[i] = 0;
            work = 0;
            // Columns are optional: a missing key leaves that slot at 0 instead of throwing,
            // unlike "lv", which is required.
            if (dictionary.TryGetValue(name[i], out work) == true)
            {
                int cnt = System.Convert.ToInt32(work);
                if (cnt != 0)
                {
                    _incidences[i] = cnt;
                }
            }
        }
    }


    //--------------------------------------------------
    //  Method
    //--------------------------------------------------

    public int get(Consts.RockCategory category)
    {
        switch (category)
        {
            case Consts.RockCategory.DEATH: return _incidences[0];
			case Consts.RockCategory.UNIQUE: return _incidences[1];
            case Consts.RockCategory.OTHER: return _incidences[2];
            case Consts.RockCategory.JEWEL: return _incidences[3];
        }
        return 0;
    }
    public int get(Consts.RockType type)
    {
        // ORE and GEM are read here by rock type, while DEATH through JEWEL are read by category
        // in the other overload.
        switch (type)
        {
            case Consts.RockType.ORE: return _incidences[4];
            case Consts.RockType.GEM: return _incidences[5];
            case Consts.RockType.FASTCHARGER: return _incidences[6];
            case Consts.RockType.RUBY: return _incidences[7];
            case Consts.RockType.EMERALD: return _incidences[8];
            case Consts.RockType.SAPPHIRE: return _incidences[9];
            case Consts.RockType.ORICHALCUM: return _incidences[10];
        }
        return 0;
    }

}
