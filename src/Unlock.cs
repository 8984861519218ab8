/*
 * Pairs a level with a message key read from a dictionary. The key is localized each time message
 * is read.
 */
using System.Collections.Generic;

public class Unlock {
	private int _lv;
	private string _message;
	
	public Unlock(Dictionary<string, object> dictionary) {
		this._lv = System.Convert.ToInt32(dictionary["lv"]);
		this._message = System.Convert.ToString(dictionary["message"]);
	}

	public int lv {
		get { return this._lv; }
	}
	
	public string message {
		get { return Utility.LocalizeText(this._message); }
	}
}
