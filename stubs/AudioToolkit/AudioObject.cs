// Stands in for Audio Toolkit's AudioObject: one playing sound.
using UnityEngine;

public class AudioObject
{
	public readonly string audioID;
	internal bool paused;
	float _pitch = 1;

	public AudioObject(string audioID)
	{
		this.audioID = audioID;
	}

	public float pitch
	{
		get { return _pitch; }
		set { if (value != _pitch) Debug.Log("Sound: " + audioID + " pitch " + value); _pitch = value; }
	}

	public bool IsPaused()
	{
		return paused;
	}
}
