/*
 * Drives a 2D walking character. Rewired axes set the body's velocity, and the body is clamped to
 * a hover band and horizontal limits. A coroutine started in Start steps one leg each quarter of
 * tempsBoucle, tweening its foot along a curve toward a ground point ahead of the leg base. Each
 * frame the leg and neck polylines are redrawn from their transforms, and the knee springs are
 * retuned to the body height. Start fetches the player and Rigidbody2D and builds the lines before
 * Update runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vectrosity;
using DG.Tweening;
using Rewired;

[Serializable]
public class joueur : MonoBehaviour
{
    private Rigidbody2D rb2D;

    [Header("Lignes & Jambes")]
    [HideInInspector]
    public VectorLine ligneCou;

    public Transform teteLigne;
    public Transform corpsLigne;
    public classJambe[] listeJambes;
    public Color couleur;
    public float epaisseurJambes = 150f;
    public float epaisseurCou = 100f;

    [Header("Hover")]
    public float hauteurMax = 150f;
    public float hauteurMin = 20f;
    public float vitesseVerticale = 1f;

    [Header("Marche")]
    public int stadeMarche = 0;
    public float tempsBoucle = 0.7f;
    public float freqMin = 6f;
    public float limiteXMin = -200f;
    public float limiteXMax = -16f;

    [Header("Kick")]
    public Rigidbody2D teteObj;
    public Transform cibleKick;
    public Transform cibleNorm;
    public kick kickScript;
    public bool isKick;
    public Rigidbody2D balleRB;
    public int playerID;
    private Player player;

    // Variables Inputs
    public string axeVS = "Vertical";
    public string axeXS = "Horizontal";
    public string kickb = "Kick";

    public IEnumerator Start(){
        player = ReInput.players.GetPlayer(playerID);
        rb2D = GetComponent<Rigidbody2D>();
        // Overrides the inspector value with the camera's left screen edge plus 5 world units,
        // read once, so later camera moves do not update it.
        limiteXMin = Camera.main.ViewportToWorldPoint(new Vector2(0, 0)).x + 5;
        iniLigne();
        while (true) {
            boucleMarche();
            // With tempsBoucle 0.7 one leg steps every 0.175 s, so each leg moves once every
            // listeJambes.Length × 0.175 s.
            yield return new WaitForSeconds(tempsBoucle / 4);
        }
    }

    public virtual void Update() { 
        drawLines();
        calibrer();
    }

    public virtual void FixedUpdate() {
        float moveInputRawX = player.GetAxis("Move Horizontal");
        float moveInputRawY = player.GetAxis("Move Vertical");
        // Velocity is overwritten every physics step, so no momentum carries over, and full stick
        // gives 70 units per second.
        rb2D.velocity = new Vector2(moveInputRawX*70, moveInputRawY*70);
        // The clamps run after the velocity is set and move the transform directly, snapping the
        // body back inside the band.
        float clampY = Mathf.Clamp(transform.position.y, hauteurMin, hauteurMax);
        transform.position = new Vector3(transform.position.x, clampY, transform.position.z);
        float clampX = Mathf.Clamp(transform.position.x, limiteXMin, limiteXMax);
        transform.position = new Vector3(clampX, transform.position.y, transform.position.z); // X axis limit

        // Holding Kick raises the kick target to local y 40. The isKick flag makes the reset to 16
        // happen only on the first step after release.
        if (player.GetButton("Kick")) {  // Kick check
            isKick = true;
            cibleKick.transform.localPosition = new Vector3(cibleKick.transform.localPosition.x, 40f, cibleKick.transform.localPosition.z);
        }
        else if (isKick == true) {
            isKick = false;
            cibleKick.transform.localPosition = new Vector3(cibleKick.transform.localPosition.x, 16f, cibleKick.transform.localPosition.z);
        }
    }

    public virtual void  calibrer (){ //Ajustage SpringJoint fonction de la hauteur du perso par rapport au sol
        // Frequency falls linearly with height. With limits 20 and 150, y 85 gives
        // (1.5-3)×(65/130)+3 = 2.25. Joint distance is y/16, so y 80 gives 5.
        float freqF = map(3f, 1.5f, hauteurMin, hauteurMax, transform.position.y);
        foreach (classJambe jambe in listeJambes) {
            foreach (SpringJoint2D joint in jambe.jointGenou) {
                joint.frequency = freqF;
                joint.distance = transform.position.y / 16f;
            }
        }
    }

    public virtual Vector2 next_pos (int num){
        // The target is on the ground (y 0), ahead of the base by 0.15 × x velocity. For example,
        // base -50 at velocity 70 gives -39.5, clamped between limiteXMin and -1.
        return new Vector2 (Mathf.Clamp(listeJambes[num].objetBase.transform.position.x + 0.3f * (rb2D.velocity.x/2f), limiteXMin, -1), 0f);
    }

    public virtual void boucleMarche (){
        Vector2 calcul = next_pos(stadeMarche);
        Vector2 footPosition = listeJambes[stadeMarche].objetPied.transform.position;
        // The foot only moves when more than 1 unit from its target, but the leg index advances
        // either way.
        if (Vector2.Distance(calcul, footPosition) > 1 ) {
            Vector3[] moveAnim = new Vector3[3];
            // Both control points sit halfway between the base height and the ground, so the
            // Catmull-Rom path lifts the foot before it lands. The tween lasts exactly one loop
            // interval.
            moveAnim[0] = new Vector2(Mathf.Lerp(listeJambes[stadeMarche].objetPied.transform.position.x, listeJambes[stadeMarche].objetBase.transform.position.x, 0.5f), Mathf.Lerp(listeJambes[stadeMarche].objetBase.transform.position.y, calcul.y, 0.5f));
            moveAnim[1] = new Vector2(Mathf.Lerp(listeJambes[stadeMarche].objetBase.transform.position.x, calcul.x, 0.5f), Mathf.Lerp(listeJambes[stadeMarche].objetBase.transform.position.y, calcul.y, 0.5f));
            moveAnim[2] = calcul;
            listeJambes[stadeMarche].objetPied.transform.DOPath(moveAnim, tempsBoucle / 4, PathType.CatmullRom, PathMode.Sidescroller2D, 5, Color.clear);
        }
        stadeMarche++;
        if (stadeMarche == listeJambes.Length) { stadeMarche = 0;}
    }

    /// <summary>
    /// Linear remap of value from [from2, to2] onto [from, to], clamped: values at or below from2
    /// give from, at or above to2 give to.
    /// </summary>
    public virtual float map (float from, float to, float from2, float to2, float value) {
        if (value > from2) {
            return value < to2 ? (to - from) * ((value - from2) / (to2 - from2)) + from : to;
        }

        return from;
    }

    public virtual void OnCollisionEnter2D (Collision2D hit) {
        // The push is fixed, up and to the right, whatever side the hit came from.
        if (hit.transform.name == "balle") balleRB.AddForce(new Vector2(200f, 1000f));
    }

    public virtual void iniLigne () {
        for (int i = 0; i < listeJambes.Length; i++) {
            listeJambes[i].listePoints = new List<Vector3> { listeJambes[i].objetBase.transform.position, listeJambes[i].objetGenou.transform.position, listeJambes[i].objetPied.transform.position }; //No collider!
            // Width is a fraction of screen width: on a 1920-pixel screen, 1920/150 = 12.8.
            listeJambes[i].ligne = new VectorLine (listeJambes[i].objetBase.transform.name, listeJambes[i].listePoints, (Screen.width / epaisseurJambes), LineType.Continuous);
            listeJambes[i].ligne.color = couleur;
            listeJambes[i].ligne.joins = Joins.Weld;
            listeJambes[i].ligne.Draw3D();   
        }
        
        ligneCou = new VectorLine ("ligneCou", new List<Vector3>{teteLigne.position, corpsLigne.position}, (Screen.width / epaisseurCou), LineType.Continuous);
        ligneCou.color = couleur;
        ligneCou.joins = Joins.Weld;
        // Only the neck line gets a collider.
        ligneCou.collider = true;
        ligneCou.Draw3D();
    }

    public virtual void drawLines (){
        foreach (classJambe jambe in listeJambes) { 
            //Mettre à jour les lignes jambes
            jambe.ligne.points3[0] = jambe.objetBase.transform.position;
            jambe.ligne.points3[1] = jambe.objetGenou.transform.position;
            jambe.ligne.points3[2] = new Vector3(jambe.objetPied.transform.position.x, jambe.objetPied.transform.position.y, jambe.objetPied.transform.position.z + 1f);
            // Width is recomputed every frame, so it follows screen width changes.
            jambe.ligne.SetWidth(Screen.width / epaisseurJambes);
            jambe.ligne.Draw3D();
            jambe.defJoint();
        }

        //Mettre à jour les lignes de corps
        ligneCou.points3[0] = teteLigne.position;
        ligneCou.points3[1] = corpsLigne.position;
        ligneCou.Draw3D(); 
    }

    public virtual void Main() { }
}
