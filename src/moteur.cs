/*
 * Runs one match of a two-side ball game. It first gives each side a random chance of accessory
 * sprites, then plays an intro camera move. After that it loops through serve, countdown and goal
 * until one score reaches 5. Start chains into reset, which lowers the claw holding the ball and
 * releases it. goal updates the scores, nudges the opponent's difficulte, alternates the server
 * and then either calls reset again or shows the result. Update reads the Rewired player's
 * buttons: during play Pause toggles pause, and once restartInput is set after a match, buttons
 * lead through reload to a scene load.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using DG.Tweening;
using Rewired;

[System.Serializable]
public class moteur : MonoBehaviour {
    public int scoreJ;
    public int scoreE;
    public bool jeu;
    public bool decompteF;
    public Rigidbody2D balle;
    public bool serviceJ;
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
    public int playerID;
    public AudioSource musique;
    [System.NonSerialized] private Player player;

    /// <summary>
    /// Defaults: the player side serves first and input comes from Rewired player 1; serialized
    /// Inspector values are applied after construction and replace these.
    /// </summary>
    public moteur() {
        serviceJ = true;
        playerID = 1;
    }

    public virtual IEnumerator Start() {
        this.player = ReInput.players.GetPlayer(playerID);
        // Each side gets an accessory only when Random.value exceeds 0.75, about one start in
        // four; a second such roll inside it colours the feet, so coloured feet appear on about
        // one start in sixteen.
        if (Random.value > 0.75f) {
            this.addonJoueur.enabled = true;
            int tempChoix = Random.Range(0, this.spriteAddons.Length);
            this.addonJoueur.sprite = this.spriteAddons[tempChoix];
            // Sprites at index 0 and 1 keep their own colour; only higher indices are tinted with
            // a random palette colour.
            if (tempChoix > 1) this.addonJoueur.color = this.couleurs[Random.Range(0, this.couleurs.Length)];
            if (Random.value > 0.75f) {
                Color tempCol = this.couleurs[Random.Range(0, this.couleurs.Length)];
                // Five foot renderers are read per side, so piedsJoueur and piedsEnnemi need at
                // least five entries.
                for (int i = 0; i < 5; i++) {
                    this.piedsJoueur[i].enabled = true;
                    this.piedsJoueur[i].color = tempCol;
                }
            }
        }
        if (Random.value > 0.75f) {
            this.addonEnnemi.enabled = true;
            int tempChoix2 = Random.Range(0, this.spriteAddons.Length);
            this.addonEnnemi.sprite = this.spriteAddons[tempChoix2];
            if (tempChoix2 > 1) this.addonEnnemi.color = this.couleurs[Random.Range(0, this.couleurs.Length)];
            if (Random.value > 0.75f) {
                Color tempCol2 = this.couleurs[Random.Range(0, this.couleurs.Length)];
                for (int j = 0; j < 5; j++) {
                    this.piedsEnnemi[j].enabled = true;
                    this.piedsEnnemi[j].color = tempCol2;
                }
            }
        }
        yield return new WaitForSeconds(1);
        Camera.main.transform.DOMoveY(40f, 2f, false).SetEase(Ease.InOutSine);
        this.indicScore.DOFade(1f, 3f);
        // The two-second wait matches the two-second camera move, so the first serve starts once
        // the camera has arrived.
        yield return new WaitForSeconds(2);
        StartCoroutine(this.reset());
    }

    public virtual IEnumerator reset() {
        this.decompteF = false;
        this.pinceObj.gameObject.SetActive(true);
        // Kinematic and parented to the claw, the ball follows the claw's tweens instead of
        // falling until it is released at GO.
        this.balle.isKinematic = true;
        this.balle.transform.parent = this.pinceObj;
        this.balle.transform.localPosition = new Vector3(0, 0, -2f);
        // Only x is set, placing the claw above the serving side; y stays until the descent tween
        // below.
        if (this.serviceJ) {
            Vector3 positionPince = this.pinceObj.transform.position;
            positionPince.x = this.origineJ.position.x;
            this.pinceObj.transform.position = positionPince;
        } else {
            Vector3 positionPince = this.pinceObj.transform.position;
            positionPince.x = this.origineE.position.x;
            this.pinceObj.transform.position = positionPince;
        }
        yield return new WaitForSeconds(1);
        // The descent height comes from origineJ for both servers.
        this.pinceObj.DOMoveY(this.origineJ.position.y, 1f, false);
        yield return new WaitForSeconds(1);
        this.indicDecompte.text = "3";
        this.decompteF = true;
        yield return new WaitForSeconds(1);
        this.indicDecompte.text = "2";
        yield return new WaitForSeconds(1);
        this.indicDecompte.text = "1";
        yield return new WaitForSeconds(1);
        this.indicDecompte.text = "GO";
        // Opening the jaws to zero rotation while unparenting the ball and making it non-kinematic
        // lets it drop into play.
        this.pinceGauche.DOLocalRotate(new Vector3(0, 0, 0), 1f, RotateMode.Fast);
        this.pinceDroite.DOLocalRotate(new Vector3(0, 0, 0), 1f, RotateMode.Fast);
        this.jeu = true;
        this.musique.Play();
        this.balle.transform.parent = null;
        this.balle.isKinematic = false;
        yield return new WaitForSeconds(0.5f);
        this.indicDecompte.text = string.Empty;
        yield return new WaitForSeconds(0.5f);
        this.pinceObj.DOMoveY(100f, 2f, false).SetEase(Ease.Linear);
        yield return new WaitForSeconds(2);
        // After rising to y 100, the jaws are set back to 25 and -25 degrees and the claw is
        // hidden, ready for the next reset.
        this.pinceGauche.localRotation = Quaternion.Euler(0, 0, 25);
        this.pinceDroite.localRotation = Quaternion.Euler(0, 0, -25);
        this.pinceObj.gameObject.SetActive(false);
    }

    public virtual IEnumerator goal() {
        this.jeu = false;
        // Ball x above 1 scores for the player, anything else, including exactly 1, for the
        // opponent. The opponent's difficulte rises 0.2 when the player scores and falls 0.2
        // otherwise; the goal text moves to x -280 or 280.
        if (this.balle.transform.position.x > 1) {
            this.scoreJ++;
            if (this.scriptEnnemi != null) this.scriptEnnemi.difficulte += 0.2f;
            Vector2 positionGoal = this.goalTexte.anchoredPosition;
            positionGoal.x = -280;
            this.goalTexte.anchoredPosition = positionGoal;
        } else {
            this.scoreE++;
            Vector2 positionGoal = this.goalTexte.anchoredPosition;
            positionGoal.x = 280;
            this.goalTexte.anchoredPosition = positionGoal;
            if (this.scriptEnnemi != null) this.scriptEnnemi.difficulte -= 0.2f;
        }
        this.goalTexte.GetComponent<Text>().DOText("GOAL !", 0.4f, false, ScrambleMode.None, string.Empty);
        this.indicScore.text = this.scoreJ + " - " + this.scoreE;
        yield return new WaitForSeconds(3);
        this.goalTexte.GetComponent<Text>().text = string.Empty;
        // The serve alternates after every goal, whoever scored.
        if (this.serviceJ) this.serviceJ = false; else this.serviceJ = true;
        // Scores rise by one per goal, so the first side to reach 5 ends the match; at 5-3 the
        // result is placed at x -270.
        if (this.scoreJ < 5 && this.scoreE < 5) {
            StartCoroutine(this.reset());
        } else {
            RectTransform rectResultats = this.resultats.GetComponent<RectTransform>();
            Vector2 positionResultats = rectResultats.anchoredPosition;
            if (this.scoreJ == 5) {
                positionResultats.x = -270;
            } else {
                positionResultats.x = 270;
            }
            rectResultats.anchoredPosition = positionResultats;
            this.resultats.DOText(this.adjectifs[Random.Range(0, this.adjectifs.Length)] + "\nGIRAFFE\nWINS !", 2f, false, ScrambleMode.None, string.Empty).SetEase(Ease.Linear);
            yield return new WaitForSeconds(4);
            // restartInput is only set 4 seconds after the result text starts, so Update ignores
            // restart buttons during that animation.
            this.restart.SetActive(true);
            this.restartInput = true;
        }
    }

    public virtual void Update() {
        // GetButton reports a held button; reload clears restartInput straight away, so holding
        // Kick does not start another reload on later frames.
        if (this.player.GetButton("Kick") && this.restartInput) {
            this.changementScene(SceneManager.GetActiveScene().name);
        }
        // Pause toggles the pause screen only during a match; once restartInput is set, Pause
        // loads the "menu" scene instead.
        if (this.player.GetButtonDown("Pause") && !this.restartInput) {
            this.pause();
        } else if (this.player.GetButtonDown("Pause") && this.restartInput) {
            this.changementScene("menu");
        }
    }

    /// <summary>
    /// Pausing sets timeScale to 0, which also halts WaitForSeconds in the coroutines; resuming
    /// sets music volume to 0.503 rather than any earlier value.
    /// </summary>
    public virtual void pause() {
        if (this.pauseBool) {
            this.pauseUI.SetActive(false);
            this.pauseBool = false;
            this.musique.volume = 0.503f;
            this.ambiance.Play();
            Time.timeScale = 1f;
        } else {
            this.pauseUI.SetActive(true);
            this.pauseBool = true;
            this.ambiance.Pause();
            this.musique.volume = 0f;
            Time.timeScale = 0f;
        }
    }

    public virtual void changementScene(string scene) {
        StartCoroutine(this.reload(scene));
        this.pinceObj.gameObject.SetActive(false);
    }

    public virtual IEnumerator reload(string scene) {
        this.restartInput = false;
        this.restart.SetActive(false);
        // UI and ambient sound fade over 1 second while the camera climbs to y 125 over 2 seconds;
        // the scene loads when that climb ends.
        this.indicScore.DOFade(0f, 1f);
        this.resultats.DOFade(0f, 1f);
        Camera.main.transform.DOMoveY(125f, 2f, false).SetEase(Ease.InOutSine);
        this.ambiance.DOFade(0f, 1f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(2);
        SceneManager.LoadScene(scene);
    }
}
