/*
 * Plays background music and three sound effects, each gated by a switch kept in PlayerPrefs that
 * reads as on until first set.
 */
using UnityEngine;

public class AudioSystem : MonoBehaviour {

	public AudioSource music;
	public AudioSource btnClick;
	public AudioSource cameraClick;
	public AudioSource delete;

	// Kept in PlayerPrefs, so that they last across scenes and runs.
	public bool MusicEnabled
	{
		get { return PlayerPrefs.GetInt("MusicEnabled", 1) == 1; }
		set
		{
			// Applied at once: true calls Play even if the music is already playing.
			PlayerPrefs.SetInt("MusicEnabled", value ? 1 : 0);
			PlayerPrefs.Save();
			if (value)
			{
				music.Play();
			}
			else
			{
				music.Stop();
			}
		}
	}

	public bool FXEnabled
	{
		get { return PlayerPrefs.GetInt("FXEnabled", 1) == 1; }
		set
		{
			PlayerPrefs.SetInt("FXEnabled", value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}

	void Start()
	{
		if (MusicEnabled)
		{
			music.Play();
		}
	}

	public void PlayBtnClick()
	{
		PlayFX(btnClick);
	}

	public void PlayCameraClick()
	{
		PlayFX(cameraClick);
	}

	public void PlayDelete()
	{
		PlayFX(delete);
	}

	/// <summary>
	/// The switch is read on each call, so a change takes effect from the next sound.
	/// </summary>
	void PlayFX(AudioSource source)
	{
		if (FXEnabled)
		{
			source.Play();
		}
	}
}
