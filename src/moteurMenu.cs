/*
 * Plays a timed menu intro, slides menu panels in and out, and moves into a game scene. Start
 * fades the title in and out, lifts the camera, slides in premierPan and only then sets stade to
 * 1. Panels enter from the right through panIn and leave to the left through panOut. toJeu lifts
 * the camera further while changeScene waits, then loads the named scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using Vectrosity;
using DG.Tweening;

[System.Serializable]
public class moteurMenu :  MonoBehaviour {

    public Text titre;
    public Color couleur;
    public float epaisseurCou;
    [HideInInspector]
    public VectorLine ligneCou;
    public Transform tete;
    public Transform cou;
    public Transform teteObj;
    public Text rules;
    public int stade;
    public float durTransition;
    public GameObject panSPclav;
    public int nbrGamepad;
    public RectTransform premierPan;
    public GameObject UIDesac;

     public moteurMenu () {
        epaisseurCou = 100;
        durTransition = 1;
    }
    /// <summary>
    /// Timeline: at t=1 s the title fades in, at t=5 s the camera starts rising, at t=6 s the panel
    /// slides in, and at t=7 s stade becomes 1.
    /// </summary>
    public virtual IEnumerator Start () {
        yield return new WaitForSeconds (1);
        titre.GetComponent<AudioSource> ().Play();
        titre.DOFade (1, 1);
        titre.transform.DOScale (new Vector3 (1.1f, 1.1f, 1.1f), 5).SetEase(Ease.OutQuad);
        yield return new WaitForSeconds (4);
        Camera.main.transform.DOMoveY (40,2,false).SetEase(Ease.InBack);
        titre.DOFade (0, 1);
        yield return new WaitForSeconds (1);
        panIn (premierPan);
        yield return new WaitForSeconds (1);
        stade = 1;
    }
    public virtual void select (Selectable firstSelect) {
        firstSelect.Select ();
    }
    public virtual void panOut (RectTransform pOut) {
        pOut.DOAnchorPosX (-960, 1,false);
        UIDesac.SetActive (true);
        // UIDesac is shown until unable hides it and the panel after durTransition, 1 s by
        // default, as long as the slide.
        StartCoroutine (unable (pOut, durTransition));
    }
    public virtual void panIn (RectTransform pIn) {
        // The panel is placed at x 960 before it is activated, so it slides in from the right,
        // mirroring panOut's exit to -960.
        pIn.anchoredPosition = new Vector2 (960, 0);
        pIn.gameObject.SetActive (true);
        pIn.DOAnchorPosX (0, 1, false);

    }
    public virtual void toJeu (string scene) {
        // Both start together, and the 2 s delay matches the camera's 2 s rise, so the scene loads
        // as the move ends.
        StartCoroutine (changeScene (2, scene));
        Camera.main.transform.DOMoveY (80,2,false).SetEase(Ease.InBack);
    }

    public virtual IEnumerator changeScene (int delai, string scene) {
        yield return new WaitForSeconds (delai);
        SceneManager.LoadScene (scene);
    }

    public virtual IEnumerator unable (RectTransform panneau, float delai) {
        yield return new WaitForSeconds (delai);
        panneau.gameObject.SetActive (false);
        UIDesac.SetActive (false);
    }

    public virtual void quit () {
        reglages.quit ();
    }
    public virtual void Main () {
    }
}
