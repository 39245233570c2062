/*
 * Static settings shared across scenes. memoire loads the flags and mixer in Awake, and initia
 * applies them. quit saves the flags and Rewired user data, then exits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
using Rewired;

public static class reglages
{
	[System.NonSerialized]
	public static AudioMixer mixeur;
	[System.NonSerialized]
	public static bool volumeMusique = true;
	[System.NonSerialized]
	public static bool volumeSon = true;
	[System.NonSerialized]
	public static bool fullscreen = true;

	public static void initia()
	{
		fullscreenSwitch();
		// setAudio needs mixeur, which memoire's Awake assigns before its Start calls this.
		setAudio();
	}

	public static void quit()
	{
		PlayerPrefsX.SetBool("volumeMusique", volumeMusique);
		PlayerPrefsX.SetBool("volumeSon", volumeSon);
		PlayerPrefsX.SetBool("fullscreen", fullscreen);
		ReInput.userDataStore.Save();
		Application.Quit();
	}

	public static void fullscreenSwitch()
	{
		Debug.Log("check fullscreen");
		if(!fullscreen)
			Screen.SetResolution(960,600,false);
		else
			Screen.SetResolution(Screen.currentResolution.width,Screen.currentResolution.height,true);
	}
	public static void setAudio()
	{
		Debug.Log("check audio");
		// 0 dB plays the group at its set level and -80 dB effectively mutes it.
		if(volumeMusique)
			mixeur.SetFloat("volMus",0f);
		else
			mixeur.SetFloat("volMus",-80f);
		if(volumeSon)
			mixeur.SetFloat("volBruit",0f);
		else
			mixeur.SetFloat("volBruit",-80f);
	}



}
