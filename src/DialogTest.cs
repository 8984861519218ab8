/*
 * Test harness for the new-unlock dialog. Start loads the character rows from a CSV resource and
 * creates a NewUnlockDialog under the UI Root if none is assigned. Each press of the on-screen
 * button shows the dialog for the next character in turn.
 */
using UnityEngine;
using System.Collections.Generic;
using SocialConnector;

public class DialogTest : MonoBehaviour {

	public MessageDialog messageDialog;
	public InfoWebView infoWebview;
	public CharacterSelect characterSelect;
	public OptionWindow optionWindow;
	public NewUnlockDialog newUnlockDialog;

	private bool dialogShow;
	private Character[] characters;
	private int charaIndex;

	// Use this for initialization
	void Start () {

		{
			// character load
			List<Dictionary<string, object>> dataArray;
			CSVLoader cl = new CSVLoader( "CSV/character" );
			dataArray = cl.convert( );

			// The array is first sized to every CSV row and trimmed afterwards to the count kept.
			characters = new Character[dataArray.Count];

			int i = 0;
			foreach (Dictionary<string, object> data in dataArray)
			{
				// Rows without an id default to -99 and are skipped; characters is then cut to the
				// rows kept.
				object id;
				if (!data.TryGetValue("id", out id)) id = -99;
				if (System.Convert.ToInt32(id) >= 0)
				{
					characters[i] = new Character(data);
					i++;
				}
			}
			System.Array.Resize(ref characters, i);
		}

		charaIndex = 0;


		GameObject uiRoot = GameObject.Find("UI Root");

		// newUnlockDialog
		if (newUnlockDialog == null)
		{
			GameObject result = Instantiate(Resources.Load("NewUnlockDialog")) as GameObject;
			newUnlockDialog = result.GetComponent<NewUnlockDialog>();
			// Passing false keeps the prefab's local transform values under the UI Root.
			result.transform.SetParent(uiRoot.transform, false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI()
	{
		if (GUI.Button(new Rect(20, 60, 100, 50), "Show Dialog"))
		{
			newUnlockDialog.SetCharaType(characters[charaIndex]);
			newUnlockDialog.Show(true);

			charaIndex ++;
			// Wraps back to the first character after the last, so repeated presses cycle through
			// all of them.
			if( charaIndex >= characters.Length )charaIndex = 0;
		}
	}
	
	void YesClicked()
	{
	}

	void NoClicked()
	{
	}
}
