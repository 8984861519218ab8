/*
 * Builds a migration page address from a localized language code and opens it in a web view that
 * must first be handed over through Init.
 */
using UnityEngine;


public class AppMigration : MonoBehaviour {

	private static readonly string URL_TEMPLATE = "http://apps.migration.example/{0}/{1}/{2}/";

	private static readonly string APP_CODE = "wsn";
	private static readonly string OS_CODE  = "and";

	private InfoWebView infoWebview;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Stores the web view that later button presses open the page in. Until this has run,
	/// OnOpenButtonPressed only logs a warning.
	/// </summary>
	public void Init(InfoWebView infoWebview) {
		this.infoWebview = infoWebview;
	}

	public void OnOpenButtonPressed() {
		if (this.infoWebview == null) {
			Debug.LogWarning("AppMigration, Null WebView");
			return;
		}
		
		string lang = Utility.LocalizeText("URL-LANGUAGE-MIGRATION");
		// The template slots are filled in order: {0} with APP_CODE, {1} with the localized
		// language, {2} with OS_CODE.
		string url = string.Format(URL_TEMPLATE, APP_CODE, lang, OS_CODE);
		
		Debug.Log("AppMigration, url=" + url);

		// The address and content type are set before Show so that the view opens on the migration
		// page.
		this.infoWebview.URL = url;
		this.infoWebview.Type = InfoWebView.ContentType.Migration;
		this.infoWebview.Show(true);

		KPI.Title(KPI.TitleSubEvent.OBOK);
	}
}
