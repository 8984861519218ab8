/*
 * Pairs a Consts.RockType with a count and has no setters, so a value stays as constructed; the
 * gem-based constructors place a gem type in the rock enum by adding 3 to its value.
 */
using Debug = UnityEngine.Debug;


public struct GemCount
{
	//--------------------------------------------------
	//  Define
	//--------------------------------------------------
	
	
	
	//--------------------------------------------------
	//  Variable
	//--------------------------------------------------
    private Consts.RockType     _rtype;
    private int                 _count;
	
	
	//--------------------------------------------------
	//  ctor
	//--------------------------------------------------
    public GemCount(int i)
    {
		// This overload always yields RockType.EMPTY with count -1.
		_rtype = Consts.RockType.EMPTY;
        _count = -1;
    }

    public GemCount(int type, int count)
    {
        // The EMPTY gem value is checked first so it maps to RockType.EMPTY; any other value is
        // shifted, e.g. type 2 becomes RockType value 5.
        _rtype = (type == (int)Consts.GemType.EMPTY) ? Consts.RockType.EMPTY : (Consts.RockType)(3 + type);
        _count = count;
    }
    public GemCount(Consts.GemType gtype, int count)
    {
        // Unlike the int overload there is no EMPTY check here: every GemType value, EMPTY
        // included, is shifted by 3.
        _rtype = (Consts.RockType)(3 + (int)gtype);
        _count = count;
    }
    public GemCount(Consts.RockType rtype, int count)
    {
        _rtype = rtype;
        _count = count;
    }
	
	
	//--------------------------------------------------
	//  Accessor
	//--------------------------------------------------
    public Consts.RockType rtype
    {
		get { return _rtype; }
    }
    public int count
    {
		get { return _count; }
    }
}
