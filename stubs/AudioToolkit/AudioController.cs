// Stands in for Audio Toolkit's AudioController: a sound device that prints what plays, pauses and stops.
using UnityEngine;

public static class AudioController
{
	static AudioObject music;

	/// <summary>
	/// This stub plays no sound, unlike Audio Toolkit, which does: it only logs, ignores startTime
	/// and returns a new AudioObject for each call.
	/// </summary>
	public static AudioObject Play(string audioID, float volume, float delay = 0, float startTime = 0)
	{
		Debug.Log(string.Format("Sound: play {0} volume {1} delay {2}", audioID, volume, delay));
		return new AudioObject(audioID);
	}

	public static AudioObject PlayMusic(string audioID, float volume = 1, float delay = 0, float startTime = 0)
	{
		StopMusic();
		Debug.Log(string.Format("Music: play {0} volume {1} delay {2}", audioID, volume, delay));
		music = new AudioObject(audioID);
		return music;
	}

	public static bool PauseMusic()
	{
		if (music == null) return false;
		music.paused = true;
		Debug.Log("Music: pause " + music.audioID);
		return true;
	}

	public static bool UnpauseMusic()
	{
		if (music == null) return false;
		music.paused = false;
		Debug.Log("Music: unpause " + music.audioID);
		return true;
	}

	public static bool StopMusic()
	{
		if (music == null) return false;
		Debug.Log("Music: stop " + music.audioID);
		music = null;
		return true;
	}

	public static void StopCategory(string categoryName)
	{
		Debug.Log("Sound: stop category " + categoryName);
	}

	public static void SetCategoryVolume(string name, float volume)
	{
		Debug.Log("Sound: category " + name + " volume " + volume);
	}
}
