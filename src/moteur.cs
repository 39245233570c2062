/// <summary>
/// Match flow: random outfits, claw drop with countdown, scoring, first to five, then restart or
/// return to menu.
/// </summary>
[System.Serializable]
public class moteur : UnityEngine.MonoBehaviour {
    public int scoreJ;
    public int scoreE;
    public bool jeu;
    public bool decompteF;
    public UnityEngine.Rigidbody2D balle;
    public bool serviceJ;
    public UnityEngine.Transform origineJ;
    public UnityEngine.Transform origineE;
    public UnityEngine.UI.Text indicScore;
    public UnityEngine.RectTransform goalTexte;
    public UnityEngine.UI.Text resultats;
    public UnityEngine.UI.Text indicDecompte;
    public UnityEngine.Transform pinceObj;
    public UnityEngine.Transform pinceGauche;
    public UnityEngine.Transform pinceDroite;
    public string[] adjectifs;
    public UnityEngine.GameObject restart;
    public bool restartInput;
    public UnityEngine.AudioSource ambiance;
    public UnityEngine.Sprite[] spriteAddons;
    public UnityEngine.SpriteRenderer[] piedsJoueur;
    public UnityEngine.SpriteRenderer[] piedsEnnemi;
    public UnityEngine.SpriteRenderer addonJoueur;
    public UnityEngine.SpriteRenderer addonEnnemi;
    public UnityEngine.Color[] couleurs;
    public ennemi scriptEnnemi;
    public UnityEngine.GameObject pauseUI;
    public bool pauseBool;
    public int playerID;
    public UnityEngine.AudioSource musique;
    [System.NonSerialized] private Rewired.Player player;

    /// <summary>
    /// Field initializers apply only where the Inspector holds no saved value; the player serves
    /// first.
    /// </summary>
    public moteur() {
        serviceJ = true;
        playerID = 1;
    }

    public virtual System.Collections.IEnumerator Start() {
        UnityEngine.Color tempCol = default(UnityEngine.Color);
        this.player = Rewired.ReInput.players.GetPlayer(playerID);
        // Passes only when Random.value is above 0.75, so about one match in four.
        if ((UnityEngine.Random.value <= 0.75f) != true) {
            this.addonJoueur.enabled = true;
            int tempChoix = UnityEngine.Random.Range(0, ((System.Array)this.spriteAddons).Length);
            this.addonJoueur.sprite = this.spriteAddons[tempChoix];
            // Sprites at index 0 and 1 keep their own colour; only index 2 and above get a random
            // tint.
            if (tempChoix > 1) this.addonJoueur.color = this.couleurs[UnityEngine.Random.Range(0, ((System.Array)this.couleurs).Length)];
            // Nested, so matching feet appear only with an addon, about one in sixteen overall.
            if ((UnityEngine.Random.value <= 0.75f) != true) {
                tempCol = this.couleurs[UnityEngine.Random.Range(0, ((System.Array)this.couleurs).Length)];
                // Assumes at least five foot renderers.
                for (int i = 0; i < 5; i++) {
                    this.piedsJoueur[i].enabled = true;
                    this.piedsJoueur[i].color = tempCol;
                }
            }
        }
        if ((UnityEngine.Random.value <= 0.75f) != true) {
            this.addonEnnemi.enabled = true;
            int tempChoix2 = UnityEngine.Random.Range(0, ((System.Array)this.spriteAddons).Length);
            this.addonEnnemi.sprite = this.spriteAddons[tempChoix2];
            if (tempChoix2 > 1) this.addonEnnemi.color = this.couleurs[UnityEngine.Random.Range(0, ((System.Array)this.couleurs).Length)];
            if ((UnityEngine.Random.value <= 0.75f) != true) {
                UnityEngine.Color tempCol2 = this.couleurs[UnityEngine.Random.Range(0, ((System.Array)this.couleurs).Length)];
                for (int j = 0; j < 5; j++) {
                    this.piedsEnnemi[j].enabled = true;
                    this.piedsEnnemi[j].color = tempCol2;
                }
            }
        }
        yield return new UnityEngine.WaitForSeconds((float)1);
        DG.Tweening.ShortcutExtensions.DOMoveY(UnityEngine.Camera.main.transform, 40f, 2f, false).SetEase<DG.Tweening.Tweener>(DG.Tweening.Ease.InOutSine);
        DG.Tweening.ShortcutExtensions46.DOFade(this.indicScore, 1f, 3f);
        yield return new UnityEngine.WaitForSeconds((float)2);
        StartCoroutine_Auto(this.reset());
    }

    public virtual System.Collections.IEnumerator reset() {
        this.decompteF = false;
        this.pinceObj.gameObject.SetActive(true);
        // Kinematic and parented, the ball rides the claw without physics until release.
        this.balle.isKinematic = true;
        this.balle.transform.parent = this.pinceObj;
        this.balle.transform.localPosition = new UnityEngine.Vector3((float)0, (float)0, (float)-2f);
        if (this.serviceJ) {
            UnityEngine.Vector3 positionPince = this.pinceObj.transform.position;
            positionPince.x = this.origineJ.position.x;
            this.pinceObj.transform.position = positionPince;
        } else {
            UnityEngine.Vector3 positionPince = this.pinceObj.transform.position;
            positionPince.x = this.origineE.position.x;
            this.pinceObj.transform.position = positionPince;
        }
        yield return new UnityEngine.WaitForSeconds((float)1);
        // Both serves drop to origineJ's height.
        DG.Tweening.ShortcutExtensions.DOMoveY(this.pinceObj, this.origineJ.position.y, 1f, false);
        yield return new UnityEngine.WaitForSeconds((float)1);
        this.indicDecompte.text = "3";
        this.decompteF = true;
        yield return new UnityEngine.WaitForSeconds((float)1);
        this.indicDecompte.text = "2";
        yield return new UnityEngine.WaitForSeconds((float)1);
        this.indicDecompte.text = "1";
        yield return new UnityEngine.WaitForSeconds((float)1);
        this.indicDecompte.text = "GO";
        DG.Tweening.ShortcutExtensions.DOLocalRotate(this.pinceGauche, new UnityEngine.Vector3((float)0, (float)0, (float)0), 1f, DG.Tweening.RotateMode.Fast);
        DG.Tweening.ShortcutExtensions.DOLocalRotate(this.pinceDroite, new UnityEngine.Vector3((float)0, (float)0, (float)0), 1f, DG.Tweening.RotateMode.Fast);
        // Unparent before enabling physics so the ball falls free rather than following the claw.
        this.jeu = true;
        this.musique.Play();
        this.balle.transform.parent = null;
        this.balle.isKinematic = false;
        yield return new UnityEngine.WaitForSeconds((float)0.5f);
        this.indicDecompte.text = string.Empty;
        yield return new UnityEngine.WaitForSeconds((float)0.5f);
        DG.Tweening.ShortcutExtensions.DOMoveY(this.pinceObj, 100f, 2f, false).SetEase<DG.Tweening.Tweener>(DG.Tweening.Ease.Linear);
        yield return new UnityEngine.WaitForSeconds((float)2);
        // Restored while the claw is off screen so the next round starts from the ±25 degree pose.
        this.pinceGauche.localRotation = UnityEngine.Quaternion.Euler((float)0, (float)0, (float)25);
        this.pinceDroite.localRotation = UnityEngine.Quaternion.Euler((float)0, (float)0, (float)-25);
        this.pinceObj.gameObject.SetActive(false);
    }

    public virtual System.Collections.IEnumerator goal() {
        this.jeu = false;
        // The ball at x above 1 scores for the player; exactly 1 or less scores for the enemy.
        if ((this.balle.transform.position.x <= 1) != true) {
            this.scoreJ++;
            // No clamp here: three player goals and one enemy goal leave difficulty 0.4 higher.
            if (this.scriptEnnemi != null) this.scriptEnnemi.difficulte += 0.2f;
            UnityEngine.Vector2 positionGoal = this.goalTexte.anchoredPosition;
            positionGoal.x = -280;
            this.goalTexte.anchoredPosition = positionGoal;
        } else {
            this.scoreE++;
            UnityEngine.Vector2 positionGoal = this.goalTexte.anchoredPosition;
            positionGoal.x = 280;
            this.goalTexte.anchoredPosition = positionGoal;
            if (this.scriptEnnemi != null) this.scriptEnnemi.difficulte -= 0.2f;
        }
        DG.Tweening.ShortcutExtensions46.DOText((UnityEngine.UI.Text)this.goalTexte.GetComponent(typeof(UnityEngine.UI.Text)), "GOAL !", 0.4f, false, DG.Tweening.ScrambleMode.None, string.Empty);
        this.indicScore.text = this.scoreJ + " - " + this.scoreE;
        yield return new UnityEngine.WaitForSeconds((float)3);
        ((UnityEngine.UI.Text)this.goalTexte.GetComponent(typeof(UnityEngine.UI.Text))).text = string.Empty;
        // Serve alternates after every goal, whoever scored.
        if (this.serviceJ) this.serviceJ = false; else this.serviceJ = true;
        // Scores rise by one per goal, so the first to reach 5 ends the match and the == 5 check
        // below names the winner.
        if (this.scoreJ < 5 && this.scoreE < 5) {
            StartCoroutine_Auto(this.reset());
        } else {
            UnityEngine.RectTransform rectResultats = (UnityEngine.RectTransform)this.resultats.GetComponent(typeof(UnityEngine.RectTransform));
            UnityEngine.Vector2 positionResultats = rectResultats.anchoredPosition;
            if (this.scoreJ == 5) {
                positionResultats.x = -270;
            } else {
                positionResultats.x = 270;
            }
            rectResultats.anchoredPosition = positionResultats;
            DG.Tweening.ShortcutExtensions46.DOText(this.resultats, this.adjectifs[UnityEngine.Random.Range(0, ((System.Array)this.adjectifs).Length)] + "\nGIRAFFE\nWINS !", 2f, false, DG.Tweening.ScrambleMode.None, string.Empty).SetEase<DG.Tweening.Tweener>(DG.Tweening.Ease.Linear);
            yield return new UnityEngine.WaitForSeconds((float)4);
            this.restart.SetActive(true);
            // From here Kick restarts and Pause goes to the menu instead of pausing.
            this.restartInput = true;
        }
    }

    public virtual void Update() {
        // GetButton is true while held, so this fires every frame until reload clears
        // restartInput.
        if (this.player.GetButton("Kick") && this.restartInput) {
            this.changementScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }
        if (this.player.GetButtonDown("Pause") && !this.restartInput) {
            this.pause();
        } else if (this.player.GetButtonDown("Pause") && this.restartInput) {
            this.changementScene("menu");
        }
    }

    public virtual void pause() {
        if (this.pauseBool) {
            this.pauseUI.SetActive(false);
            this.pauseBool = false;
            // Restores a fixed volume, not whatever was set before pausing.
            this.musique.volume = 0.503f;
            this.ambiance.Play();
            // With timeScale 0, WaitForSeconds coroutines and physics stop until this runs.
            UnityEngine.Time.timeScale = 1f;
        } else {
            this.pauseUI.SetActive(true);
            this.pauseBool = true;
            this.ambiance.Pause();
            this.musique.volume = 0f;
            UnityEngine.Time.timeScale = 0f;
        }
    }

    public virtual void changementScene(string a) {
        StartCoroutine_Auto(this.reload(a));
        this.pinceObj.gameObject.SetActive(false);
    }

    public virtual System.Collections.IEnumerator reload(string a) {
        // Cleared first so a held Kick cannot start a second reload next frame.
        this.restartInput = false;
        this.restart.SetActive(false);
        DG.Tweening.ShortcutExtensions46.DOFade(this.indicScore, 0f, 1f);
        DG.Tweening.ShortcutExtensions46.DOFade(this.resultats, 0f, 1f);
        DG.Tweening.ShortcutExtensions.DOMoveY(UnityEngine.Camera.main.transform, 125f, 2f, false).SetEase<DG.Tweening.Tweener>(DG.Tweening.Ease.InOutSine);
        DG.Tweening.ShortcutExtensions.DOFade(this.ambiance, 0f, 1f).SetEase<DG.Tweening.Tweener>(DG.Tweening.Ease.Linear);
        // Matches the 2 second camera move before the scene changes.
        yield return new UnityEngine.WaitForSeconds((float)2);
        UnityEngine.SceneManagement.SceneManager.LoadScene(a);
    }
}
