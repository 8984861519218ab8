/*
 * Holds one hint row (an id, a level and a text entry) read from a dictionary in the constructor;
 * each of the three keys must exist or the indexer throws.
 */
using System.Collections.Generic;
using Debug = UnityEngine.Debug;


public class Hint
{
	//--------------------------------------------------
	//  Define
	//--------------------------------------------------
	
	
	
	//--------------------------------------------------
	//  Variable
	//--------------------------------------------------
	
	private int _id;
	
	private int _lv;
	
	private string _text;

	
	//--------------------------------------------------
	//  ctor
	//--------------------------------------------------
	public Hint(Dictionary<string,System.Object> dictionary)
    {
		_id    = System.Convert.ToInt32(dictionary["id"]);
		_lv    = System.Convert.ToInt32(dictionary["lv"]);
		_text  = System.Convert.ToString(dictionary["text"]);
    }
	
	
	//--------------------------------------------------
	//  Accessor
	//--------------------------------------------------
	public int id
	{
		get { return _id; }
	}
	public int lv
	{
		get { return _lv; }
	}
	public string text
	{
		// The raw "text" value is passed to Utility.LocalizeText on every read rather than once at
		// construction, so each read reflects that call's result at that moment.
		get { return Utility.LocalizeText(_text); }
	}
}
