/*
 * Options menu toggles. Start copies the music, sound and fullscreen flags from reglages and
 * labels each ON or OFF. Each switch method flips its flag, relabels it, writes it back to
 * reglages and applies it.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class menuOptions : MonoBehaviour
{

	public bool music;
	public bool son;
	public bool fullscreen;


	public Text texteMusique;
	public Text texteSon;
	public Text texteFullscreen;

	public void Start()
	{
		music = reglages.volumeMusique;
		son = reglages.volumeSon;
		fullscreen = reglages.fullscreen;

		if(music)
			texteMusique.text = "MUSIC : ON";
		else
			texteMusique.text = "MUSIC : OFF";
		if(son)
			texteSon.text = "SOUNDS : ON";
		else
			texteSon.text = "SOUNDS : OFF";
		if(fullscreen)
			texteFullscreen.text = "FULLSCREEN : ON";
		else
			texteFullscreen.text = "FULLSCREEN : OFF";
	}

	public void switchMusic()
	{
		if(music)
		{
			music = false;
			texteMusique.text = "MUSIC : OFF";
		}
		else
		{
			music = true;
			texteMusique.text = "MUSIC : ON";
		}
		// This changes the shared value only; PlayerPrefs are written when reglages.quit runs.
		reglages.volumeMusique = music;
		reglages.setAudio();
	}

	public void switchFullscreen()
	{
		if(fullscreen)
		{
			fullscreen = false;
			texteFullscreen.text = "FULLSCREEN : OFF";
		}
		else
		{
			fullscreen = true;
			texteFullscreen.text = "FULLSCREEN : ON";
		}
		reglages.fullscreen = fullscreen;
		// This applies the resolution immediately.
		reglages.fullscreenSwitch();
	}

	public void switchSon()
	{
		if(son)
		{
			son = false;
			texteSon.text = "SOUNDS : OFF";
		}
		else
		{
			son = true;
			texteSon.text = "SOUNDS : ON";
		}
		reglages.volumeSon = son;
		reglages.setAudio();
	}

}
