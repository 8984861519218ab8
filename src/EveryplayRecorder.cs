/*
 * Allows Everyplay recording and sharing only when two flags are set. recordAvailable is set by
 * the plugin's ReadyForRecording event, which is subscribed in Start. RecordEnable is false from
 * Awake and is set by other code. StartRecording and Share do nothing unless both flags are true,
 * while StopRecording acts whenever a recording is running.
 */
using UnityEngine;

public class EveryplayRecorder : MonoBehaviour
{
	/// <summary>
	/// Static, so every instance shares the readiness value the plugin last reported.
	/// </summary>
	static bool recordAvailable;

	public bool RecordAvailable{
		get{
			Debug.Log ( "RecordAvailable** recordAvailable" + recordAvailable);
			Debug.Log ( "RecordAvailable** IsRecordingSupported" + Everyplay.IsRecordingSupported ());
			// Only this property also checks device support; StartRecording and Share test just
			// the two flags.
			if( !Everyplay.IsRecordingSupported ()){
				return false;
			}else{
				return recordAvailable;
			}
		}
	}

	public bool RecordEnable{
		get;
		set;
	}

	public void OnReadyForRecording(bool enabled)
	{
		Debug.Log ("[everyplay] OnReadyForRecording:" + enabled);
		recordAvailable = enabled;
	}

	void Awake()
	{
		this.RecordEnable = false;
	}

	// Use this for initialization
	void Start ()
	{
		Debug.Log ("Everyplay.IsSupported:" + Everyplay.IsSupported());
		Everyplay.ReadyForRecording += OnReadyForRecording;
	}

	void OnDestroy()
	{
		Everyplay.ReadyForRecording -= OnReadyForRecording;
	}	

	// Update is called once per frame
	void Update ()
	{
	}


	public void StartRecording()
	{
		if(recordAvailable == false)return;
		if(RecordEnable == false)return;
				
		Everyplay.StartRecording();

		Debug.Log("EveryPlay record start");
    }
	
	public void StopRecording()
	{
		if(Everyplay.IsRecording() == true)
		{
			Everyplay.StopRecording();
			Debug.Log("EveryPlay record stop");
		}
	}

	/// <summary>
	/// シェア実行
	/// </summary>
	/// <param name="lv"></param>
	/// <param name="score"></param>
	public void Share(int lv,long score)
	{
		if(recordAvailable == false)return;
		if(RecordEnable == false)return;

		// The level and score are attached as metadata before the sharing modal opens.
		Everyplay.SetMetadata("level", lv);
        Everyplay.SetMetadata("score", score);

		Everyplay.ShowSharingModal();
	}

}
