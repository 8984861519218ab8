/*
 * Holds one table row as a read-only id and value pair: the constructor converts the dictionary's
 * "id" and "value" entries to int once, and the getters return those stored numbers.
 */
using System.Collections.Generic;
using Debug = UnityEngine.Debug;


public class Gate
{
	//--------------------------------------------------
	//  Define
	//--------------------------------------------------
	
	
	
	//--------------------------------------------------
	//  Variable
	//--------------------------------------------------
	
	private int _id;
	
	private int _value;

	
	//--------------------------------------------------
	//  ctor
	//--------------------------------------------------
	public Gate(Dictionary<string,System.Object> dictionary)
    {
		// Both keys are required, since the dictionary indexer throws KeyNotFoundException when
		// one is missing.
		_id   = System.Convert.ToInt32(dictionary["id"]);
		_value = System.Convert.ToInt32(dictionary["value"]);
    }
	
	
	//--------------------------------------------------
	//  Accessor
	//--------------------------------------------------
	public int id
	{
		get { return _id; }
	}
	public int value
	{
		get { return _value; }
	}
}
