/*
 * Drives a walker that chases the ball. Update picks a target, turns it into a smoothed movement
 * axis and decides whether to kick. FixedUpdate applies that axis as velocity, clamps the position
 * and raises or lowers cibleKick. A coroutine steps one leg per quarter of tempsBoucle, tweening
 * its foot along the ground. Legs and neck are Vectrosity lines that iniLigne creates and
 * drawLines refreshes every frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Vectrosity;
using DG.Tweening;

using System.Collections;

[System.Serializable]
public class ennemi : MonoBehaviour
{
	/// <summary>
	/// Divisor of Screen.width for leg line width, e.g. 1500 / 150 = 10.
	/// </summary>
	public float epaisseurJambes = 150;

	public float epaisseurCou = 100;

	private Rigidbody2D rb2D = null;

	[HideInInspector]
	[Header("Lignes & Jambes")]
	public VectorLine ligneCou;

	public Transform teteLigne;

	public Transform corpsLigne;

	public classJambe[] listeJambes;

	public Color couleur;

	[Header("Hover")]
	public float hauteurMax = 150;

	public float hauteurMin = 20;

	public float vitesseVerticale = 1;

	[Header("Marche")]
	public int stadeMarche = 0;

	public float tempsBoucle = 0.7f;

	public float freqMin = 6;

	public float limiteXMin = -200;

	public float limiteXMax = -16;

	[Header("Kick")]
	public Rigidbody2D teteObj;

	public Transform cibleKick;

	public Transform cibleNorm;

	public kick kickScript;

	public Animator anim;

	public bool isKick = false;

	public bool kickB = false;

	public Transform balle;

	public Rigidbody2D balleRB;

	public bool actif = false;

	public Vector2 nCible;

	public Vector2 axe = new Vector2(0, 0);

	public moteur moteur;

	public float difficulte = 3.6f;
	public virtual IEnumerator Start()
	{
		rb2D = GetComponent<Rigidbody2D>();
		// The coroutine runs up to its first yield before the first Update, so drawLines finds the
		// lines already built.
		iniLigne();
		InvokeRepeating("cibler", 1,1);
		while (true)
		{
			boucleMarche();
			// Four waits per tempsBoucle, e.g. 0.7 gives a leg step every 0.175 seconds.
			yield return new WaitForSeconds(tempsBoucle / 4f);
		}
	}

	public virtual void cibler()
	{
		// Integer Range excludes its maximum, so the in-play idle target spans x 17.5 to 56.5 and
		// y 11 to 54.
		if(moteur.jeu)nCible = new Vector2(37.5f + UnityEngine.Random.Range(-20,20), 10 + UnityEngine.Random.Range(1,45));
		else nCible = new Vector2(37.5f, 30);
    }
	

	public virtual void Update()
	{

		drawLines();
		// Petite vérification pour voir si la balle est pertinente
		if(!(balle.position.x <= -15) && !(balle.position.y <= hauteurMin) && moteur.jeu)
		{
			actif = true;
		}
		else{
			actif = false;
		}
		

		// Définition des axes
		var yAxe = 0f;
		var xAxe = 0f;
		
		Vector2 cible;
		cible = new Vector2(0,0);



		// Accepter cible ?
		if(actif)
		{
			// Aims 10 units ahead of the ball in x along its travel direction, at the ball's
			// current height.
			cible = new Vector2((balle.position + (Vector3) balleRB.velocity.normalized*10).x, balle.position.y);
		}
		else
		{
			cible = nCible;
		}


		// Bouger Gauche / Droite
		if(cible.x <= cibleNorm.position.x-1)
		{
			xAxe = -1;
		}
		else
		{
			xAxe = 1;
		}

		//bouger vers le haut ?
		if(cible.y >= cibleNorm.position.y+1 && cible.y <= hauteurMax)
		{
			yAxe = 0.6f;
		}
		else
		{
			yAxe = -1;
		}


		//ENCORE PLUS DE CONDITIONS pour kick!
		if(actif && moteur.jeu
		&& cible.x < teteObj.transform.position.x+4
		&& cible.x > teteObj.transform.position.x-4
		&& cible.y > teteObj.transform.position.y+5
		&& cible.y < cibleNorm.position.y+20)
		{
			kickB = true;
		}
		else{
			kickB = false;
		}
		


		// Eases toward the new direction by difficulte * deltaTime per frame, e.g. 3.6 * 0.016 ≈
		// 0.058.
		axe = Vector2.Lerp(axe, new Vector2(xAxe, yAxe), Time.deltaTime*difficulte);
		calibrer();
	}

	public virtual void FixedUpdate()
	{
		rb2D.velocity = new Vector2(axe.x*90, axe.y * 90);
		transform.position = new Vector3(transform.position.x, Mathf.Clamp(transform.position.y, hauteurMin, hauteurMax), transform.position.z);
		transform.position = new Vector3(Mathf.Clamp(transform.position.x, limiteXMin, limiteXMax), transform.position.y, transform.position.z);
		// Raising cibleKick to local y 40 performs the kick; the else branch drops it back to 16
		// once, after kickB clears.
		if(kickB)
		{
			isKick = true;

			cibleKick.localPosition = new Vector3(cibleKick.transform.localPosition.x, 40, cibleKick.transform.localPosition.z);
		}
		else if(isKick)
		{
			cibleKick.localPosition = new Vector3(cibleKick.transform.localPosition.x, 16, cibleKick.transform.localPosition.z);
			isKick = false;
		}
	}
	public virtual void calibrer()
	{
		// Spring frequency falls from 3 at hauteurMin to 1.5 at hauteurMax; with 20 and 150, y 85
		// gives 2.25.
		var freq = map(3,1.5f,hauteurMin, hauteurMax, transform.position.y);
		foreach(var j in listeJambes)
		{
			foreach(var jo in j.jointGenou)
			{
				jo.frequency = freq;
				// Knee rest length follows body height, e.g. y 80 gives 5.
				jo.distance = transform.position.y/16;
			}
		}
	}
	public virtual Vector2 next_pos(int num)
	{
		// Foot target x is the base x plus 0.15 times horizontal velocity, passed through
		// Mathf.Clamp with bounds 1 and limiteXMax, on ground y 0.
		return new Vector2(Mathf.Clamp(listeJambes[num].objetBase.transform.position.x + 0.3f*(rb2D.velocity.x/2),1,limiteXMax), 0);
	}

	public virtual void boucleMarche()
	{
		var targetPos = next_pos(stadeMarche);
		var pied = (Vector2) listeJambes[stadeMarche].objetPied.transform.position;
		// A foot within 1 unit of its target stays put, but the leg index still advances.
		if(Vector2.Distance(targetPos, pied) > 1)
		{
			// Catmull-Rom path through two midpoints between foot, base and target, ending on the
			// target within a quarter loop.
			listeJambes[stadeMarche].objetPied.transform.DOPath(new Vector3[]{new Vector2(Mathf.Lerp(listeJambes[stadeMarche].objetPied.transform.position.x, listeJambes[stadeMarche].objetBase.transform.position.x, 0.5f), Mathf.Lerp(listeJambes[stadeMarche].objetBase.transform.position.y, targetPos.y, 0.5f)),new Vector2(Mathf.Lerp(listeJambes[stadeMarche].objetBase.transform.position.x, targetPos.x, .5f), Mathf.Lerp(listeJambes[stadeMarche].objetBase.transform.position.y, targetPos.y, .5f)), targetPos},tempsBoucle/4, PathType.CatmullRom, PathMode.Sidescroller2D, 5, Color.clear);
		}
		stadeMarche++;
		if(stadeMarche == listeJambes.Length) stadeMarche = 0;
	}

	public virtual float map(float from, float to, float from2, float to2, float value)
	{
		// Linear remap from [from2,to2] onto [from,to], held at from or to outside that range.
		return ((value <= from2) ? from : ((value >= to2) ? to : ((to - from) * ((value - from2) / (to2 - from2)) + from)));
	}

	public virtual void OnCollisionEnter2D(Collision2D hit)
	{
		if(hit.transform.name == "balle")
		{
			// Contact with the object named balle pushes the ball left and up with a fixed force.
			balleRB.AddForce(new Vector2(-500, 1000));
		}
	}
	

	

	public virtual void iniLigne()
	{
		for (int i = 0; i < listeJambes.Length; i++)
		{
			listeJambes[i].listePoints = new List<Vector3>(new Vector3[]{listeJambes[i].objetBase.transform.position, listeJambes[i].objetGenou.transform.position, listeJambes[i].objetPied.transform.position});
			listeJambes[i].ligne = new VectorLine(listeJambes[i].objetBase.transform.name, listeJambes[i].listePoints, Screen.width / epaisseurJambes, LineType.Continuous);
			listeJambes[i].ligne.color = couleur;
			listeJambes[i].ligne.joins = Joins.Weld;
			listeJambes[i].ligne.Draw3D();
		}
		ligneCou = new VectorLine("ligneCou", new List<Vector3>(new Vector3[]{teteLigne.position, corpsLigne.position}), Screen.width / epaisseurCou, LineType.Continuous);
		ligneCou.color = couleur;
		ligneCou.joins = Joins.Weld;
		ligneCou.collider = true;
		ligneCou.Draw3D();
		
	}
	public virtual void drawLines()
	{
		foreach(var j in listeJambes)
		{
			j.ligne.points3[0] = j.objetBase.transform.position;
			j.ligne.points3[1] = j.objetGenou.transform.position;
			j.ligne.points3[2] = new Vector3(j.objetPied.transform.position.x, j.objetPied.transform.position.y, j.objetPied.transform.position.z + 1);
			j.ligne.SetWidth(Screen.width / epaisseurJambes);
			j.ligne.Draw3D();
			// Reloads the knee springs every frame; calibrer reads them through jointGenou.
			j.defJoint();
		}

		ligneCou.points3[0] = teteLigne.position;
		ligneCou.points3[1] = corpsLigne.position;
		ligneCou.Draw3D();
	}

	public virtual void Main()
	{
	}

}


/// <summary>
/// One leg: its base, knee and foot objects, its line and points, and its knee springs.
/// </summary>
[System.Serializable]
public class classJambe
{
	public GameObject objetBase;

	public GameObject objetGenou;

	public GameObject objetPied;

	[HideInInspector]
	public List<Vector3> listePoints;

	[HideInInspector]
	public VectorLine ligne;

	public SpringJoint2D[] jointGenou;
	public virtual void defJoint()
	{
		jointGenou = objetGenou.GetComponents<SpringJoint2D>();
	}

	public classJambe() : base()
	{
		listePoints = new List<Vector3>();
	}

}
