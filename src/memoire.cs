using UnityEngine;
using UnityEngine.Audio;

[System.Serializable]
public class memoire : MonoBehaviour
{
	//fonctions: menu supprime, demande de save a la fermeture
	public AudioMixer mixeur;

	//desactive les destroy
	public void Awake()
	{
		// Survives scene loads. Saved settings are read here, defaulting to on, so Start can apply
		// them.
		DontDestroyOnLoad(this.gameObject);
		reglages.mixeur = mixeur;
		reglages.volumeMusique = PlayerPrefsX.GetBool("volumeMusique",true);
		reglages.volumeSon = PlayerPrefsX.GetBool("volumeSon",true);
		reglages.fullscreen = PlayerPrefsX.GetBool("fullscreen",true);
	}

	public void Start()
	{
		reglages.initia();
	}

	public void Update()
	{
		// Escape saves and quits from any scene.
		if(Input.GetKey("escape"))
		{
			reglages.quit();
		}
	}

	//pour le bouton quitter
	public void quit()
	{
		reglages.quit();
	}


}
