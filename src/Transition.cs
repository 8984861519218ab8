using UnityEngine;

public class Transition : MonoBehaviour {
	private AsyncOperation asyncOperation;

	// Use this for initialization
	void Start () {
        // Loads the Main2 scene by name, so that name must be listed in the build settings.
        Application.LoadLevel("Main2");
	}
}
