// Stands in for NGUI's UICamera: the camera that sends the UI its events.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static Camera currentCamera;

	void Awake()
	{
		if (currentCamera == null) currentCamera = GetComponent<Camera>();
	}
}
