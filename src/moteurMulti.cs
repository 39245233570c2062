/*
 * Runs one match between the player and the enemy side. Start randomly dresses both characters,
 * pans the camera and fades in the score, then launches reset. reset hangs the ball in a claw over
 * the serving side's origin, counts down 3-2-1, releases the ball and sets jeu true. goal awards a
 * point from the ball's x position, nudges the enemy's difficulte, flips serviceJ, and either runs
 * reset again or, once a side reaches five, shows the winner and sets restartInput. Update reads
 * Rewired buttons to restart through a camera tween and a scene reload, or to toggle pause.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

[System.Serializable]
public class moteurMulti : MonoBehaviour
{

	public int scoreJ;
	public int scoreE;
	public bool jeu;
	public bool decompteF;
	public Rigidbody2D balle;
	public bool serviceJ = true;
	public Transform origineJ;
	public Transform origineE;
	public Text indicScore;
	public RectTransform goalTexte;
	public Text resultats;
	public Text indicDecompte;
	public Transform pinceObj;
	public Transform pinceGauche;
	public Transform pinceDroite;
	public string[] adjectifs;
	public GameObject restart;
	public bool restartInput;
	public AudioSource ambiance;
	public Sprite[] spriteAddons;
	public SpriteRenderer[] piedsJoueur;
	public SpriteRenderer[] piedsEnnemi;
	public SpriteRenderer addonJoueur;
	public SpriteRenderer addonEnnemi;
	public Color[] couleurs;
	public ennemi scriptEnnemi;
	public GameObject pauseUI;
	public bool pauseBool;

	// Cache
	private Rewired.Player player;
	
	public int playerID = 1; // The Rewired player id of this character

	IEnumerator Start()
	{
		player = Rewired.ReInput.players.GetPlayer(playerID);

		// Each side has a 75% chance of an addon, and only then a further 75% chance of coloured
		// feet, so feet appear with probability 0.75 × 0.75 = 0.5625.
		if (Random.value <= 0.75f)
		{
			addonJoueur.enabled = true;
			int tempChoix = Random.Range(0, spriteAddons.Length);
			addonJoueur.sprite = spriteAddons[tempChoix];
			// Only addon sprites at index 2 or above get a random tint; indices 0 and 1 keep the
			// renderer's existing colour.
			if (tempChoix > 1)
			{
				addonJoueur.color = couleurs[Random.Range(0, couleurs.Length)];
			}
			if (Random.value <= 0.75f)
			{
				Color tempCol = couleurs[Random.Range(0, couleurs.Length)];
				// Expects at least four foot renderers, all given the same colour.
				for (int a = 0; a < 4; a++)
				{
					piedsJoueur[a].enabled = true;
					piedsJoueur[a].color = tempCol;

				}
			}

		}
		if (Random.value <= 0.75f)
		{
			addonEnnemi.enabled = true;
			int tempChoix = Random.Range(0, spriteAddons.Length);
			addonEnnemi.sprite = spriteAddons[tempChoix];
			if (tempChoix > 1)
			{
				addonEnnemi.color = couleurs[Random.Range(0, couleurs.Length)];
			}
			if (Random.value <= 0.75f)
			{
				Color tempCol = couleurs[Random.Range(0, couleurs.Length)];
				for (int a = 0; a < 4; a++)
				{
					piedsEnnemi[a].enabled = true;
					piedsEnnemi[a].color = tempCol;
				}
			}
		}


		yield return new WaitForSeconds(1);

		Camera.main.transform.DOMoveY(40, 2).SetEase(Ease.OutBack);
		indicScore.DOFade(1, 3);

		yield return new WaitForSeconds(2);

		StartCoroutine(reset());
	}

	IEnumerator reset() {
		decompteF = false;
		pinceObj.gameObject.SetActive(true);
		// Kinematic and parented, the ball rides the claw without physics until it is released.
		balle.isKinematic = true;
		balle.transform.parent = pinceObj;
		balle.transform.localPosition = new Vector3(0,0,-2);
		// serviceJ chooses which origin's x the claw sits over; its y and z are kept.
		if (serviceJ) {
			pinceObj.transform.position = new Vector3(origineJ.position.x, pinceObj.transform.position.y, pinceObj.transform.position.z);
		} else {
			pinceObj.transform.position = new Vector3(origineE.position.x, pinceObj.transform.position.y, pinceObj.transform.position.z);
		}

		yield return new WaitForSeconds(1);

		// The claw descends to origineJ's height whichever side serves.
		pinceObj.DOMoveY(origineJ.position.y, 1);

		yield return new WaitForSeconds(1);

		indicDecompte.text = "3";
		// decompteF marks that the countdown is running; reset clears it first.
		decompteF = true;
		
		yield return new WaitForSeconds(1);

		indicDecompte.text = "2";
		
		yield return new WaitForSeconds(1);

		indicDecompte.text = "1";

		yield return new WaitForSeconds(1);

		indicDecompte.text = "GO";
		pinceGauche.DOLocalRotate(new Vector3(0, 0, 0), 1);
		pinceDroite.DOLocalRotate(new Vector3(0, 0, 0), 1);

		jeu = true;
		print("on lance le jeu");
		balle.GetComponent<AudioSource>().Play();
		// Unparenting before re-enabling physics keeps the ball from following the claw's later
		// climb.
		balle.transform.parent = null;
		balle.isKinematic = false;

		yield return new WaitForSeconds(.5f);

		indicDecompte.text = string.Empty;

		yield return new WaitForSeconds(.5f);

		pinceObj.DOMoveY(100, 2).SetEase(Ease.Linear);

		yield return new WaitForSeconds(2);

		// Undoes the rotation to zero made at GO, so the next reset starts with the jaws at ±25
		// degrees.
		pinceGauche.localRotation = Quaternion.Euler(0,0,25);
		pinceDroite.localRotation = Quaternion.Euler(0,0,-25);

		pinceObj.gameObject.SetActive(false);

	}
	
	IEnumerator goal() {
		jeu = false;
		// The ball's x decides the scorer: at x = 3 the player scores and difficulte rises by 0.2;
		// at x ≤ 1 the enemy scores and it drops by 0.2.
		if (balle.transform.position.x > 1) {
			scoreJ++;
			scriptEnnemi.difficulte = scriptEnnemi.difficulte + 0.2f;
			goalTexte.anchoredPosition = new Vector2(-280, goalTexte.anchoredPosition.y);
		} else {
			scoreE++;
			goalTexte.anchoredPosition = new Vector2(280, goalTexte.anchoredPosition.y);
			scriptEnnemi.difficulte = scriptEnnemi.difficulte - 0.2f;
		}
		goalTexte.GetComponent<Text>().DOText("GOAL !", .4f);
		
		indicScore.text = scoreJ + " - " + scoreE;

		yield return new WaitForSeconds(3);

		goalTexte.GetComponent<Text>().text = string.Empty;

		// The serve alternates after every goal, whoever scored.
		if (serviceJ) {
			serviceJ = false;
		} else {
			serviceJ = true;
		}

		// Scores rise by one per goal, so the match ends at exactly 5, and scoreJ == 5 identifies
		// the player as the winner.
		if (scoreJ < 5 && scoreE < 5) {
			StartCoroutine(reset());
		} else {
			if (scoreJ == 5) {
				var temp3 = resultats.GetComponent<RectTransform>().anchoredPosition;
				temp3.x = -270;
				resultats.GetComponent<RectTransform>().anchoredPosition = temp3;
			} else {
				var temp4 = resultats.GetComponent<RectTransform>().anchoredPosition;
				temp4.x = 270;
				resultats.GetComponent<RectTransform>().anchoredPosition = temp4;
			}
			resultats.DOText(adjectifs[Random.Range(0 , adjectifs.Length)] + "\nGIRAFFE\nWINS !", 2).SetEase(Ease.OutElastic);

			yield return new WaitForSeconds(4);
			
			restart.SetActive(true);
			restartInput = true;
		}
	}

	void Update (){
		// GetButton fires every frame the button is held, but restartInput is cleared at once, so
		// the restart sequence runs only once.
		if (player.GetButton ("Kick") && restartInput) {
			restartInput = false;
			restart.SetActive(false);
			indicScore.DOFade(0, 1);
			resultats.DOFade(0, 1);
			// reload runs only after the two-second camera tween completes.
			Camera.main.transform.DOMoveY(125, 2).SetEase(Ease.OutBack).OnComplete(reload);
			ambiance.DOFade(0, 1).SetEase(Ease.InCirc);
		}

		//PAUSE
		if (player.GetButtonDown("Pause")) {
			// Pausing sets timeScale to 0, which freezes physics and the WaitForSeconds waits in
			// the coroutines; unpausing restores the ball's volume to 0.503.
			if (pauseBool) {
				pauseUI.SetActive(false);
				pauseBool = false;
				balle.GetComponent<AudioSource>().volume = 0.503f;
				ambiance.Play();
				Time.timeScale = 1;
			} else {
				pauseUI.SetActive(true);
				pauseBool = true;
				ambiance.Pause();
				balle.GetComponent<AudioSource>().volume = 0;
				Time.timeScale = 0;
			}
		}		

	}


	public void reload() {
		// Loads the scene at build index 1.
		UnityEngine.SceneManagement.SceneManager.LoadScene(1);
	}
}
