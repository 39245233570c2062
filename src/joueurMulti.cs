/*
 * Moves a player-controlled walker and draws its legs and neck as lines. FixedUpdate sets the
 * body's velocity from the Rewired player's movement axes and clamps its position into a height
 * band and an x range. Start runs an endless coroutine that steps one leg per quarter of
 * tempsBoucle, tweening that foot to a ground target ahead of its base. Update redraws the leg and
 * neck lines from the base, knee and foot transforms and retunes the knee joints to the current
 * height. iniLigne must run before drawLines, because drawLines writes into the lines it creates;
 * Start calls it before its first yield.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Vectrosity;
using Rewired;

[System.Serializable]
public class joueurMulti : MonoBehaviour 
{  
	/// <summary>
	/// FixedUpdate overwrites its velocity every physics step, and next_pos reads that velocity to
	/// place steps ahead of the body.
	/// </summary>
	private Rigidbody2D rb2D;

	[Header("Lignes & Jambes")]
	[HideInInspector] public VectorLine ligneCou;
	public Transform teteLigne;
	public Transform corpsLigne;
	public classJambe[] listeJambes;
	public Color couleur;
	public float epaisseurJambes=150;
	public float epaisseurCou=100;
	[Header("Hover")]
	public float hauteurMax = 150;
	public float hauteurMin = 20;
	public float vitesseVerticale = 1;
	[Header("Marche")]
	public int stadeMarche;
	public float tempsBoucle = 0.7f;
	public float freqMin = 6;
	public float limiteXMin = -200;
	public float limiteXMax = -16;
	[Header("Kick")]
	public Rigidbody2D teteObj;
	public Transform cibleKick;
	public Transform cibleNorm;
	public kick kickScript;
	public bool isKick;
	public Rigidbody2D balleRB;
	public int playerID=1;
	private Player player;
	public string axeVS="Vertical";
	public string axeXS="Horizontal";
	public string kickb="Kick";
	public bool isP2;
	
	public IEnumerator Start()
	{
		player = ReInput.players.GetPlayer(playerID);
		rb2D = GetComponent<Rigidbody2D>();
		iniLigne();
		// Outside P2, the left bound becomes 5 units right of the camera's left edge.
		if(!isP2) limiteXMin = Camera.main.ViewportToWorldPoint(new Vector2(0,0)).x+5;
		while(true)
		{
			boucleMarche();
			// One leg steps per pass, for example every 0.175 s with the default 0.7.
			yield return new WaitForSeconds(tempsBoucle/4);
		}
	}
	
	public void Update()
	{
		drawLines();
		calibrer();
	}
	
	public void FixedUpdate()
	{
float  moveVertical = player.GetAxis("Move Vertical");
float  moveHorizontal = player.GetAxis("Move Horizontal");
		
		
		// Velocity is set directly, up to 70 units per second at full axis deflection.
		rb2D.velocity= new Vector2(moveHorizontal*70,moveVertical*70);

		// The height band (20 to 150 by default) is also the range that calibrer maps onto joint
		// frequency.
		float y = Mathf.Clamp(transform.position.y,hauteurMin,hauteurMax);
		transform.position = new Vector3(transform.position.x,y,transform.position.z);
		
		
		float x = Mathf.Clamp(transform.position.x,limiteXMin,limiteXMax);
		transform.position = new Vector3(x,transform.position.y,transform.position.z);
		
		
		//detection kick
		if(player.GetButton("Kick"))
		{
			isKick = true;
			int  hauteur = 40;
			cibleKick.transform.localPosition = new Vector3(cibleKick.transform.localPosition.x,hauteur,cibleKick.transform.localPosition.z);
		}
		else if(isKick)
		{
			// Runs once on release: it drops the target back to 16 and clears isKick, so later
			// frames without the button skip this branch.
			isKick = false;
			int  hauteur = 16;
			cibleKick.transform.localPosition = new Vector3(cibleKick.transform.localPosition.x,hauteur,cibleKick.transform.localPosition.z);
		}
		
		
	}
	
	//regle la frequence des joints en fonction de la hauteur
	public void calibrer()
	{
		//limitations frequences, je prends un seuil bas parce que ca sert a rien de sauter bas
		float freq = map(3,1.5f,hauteurMin,hauteurMax,transform.position.y);
		// Frequency goes from 3 at or below hauteurMin to 1.5 at or above hauteurMax. With the
		// defaults at y=85, freq is 2.25 and distance is 85/16, about 5.3.
		foreach(classJambe jambe in listeJambes)
		{
			for(int i=0;i<jambe.jointGenou.Length;i++)
			{
				jambe.jointGenou[i].frequency = freq;
				jambe.jointGenou[i].distance = transform.position.y/16;
			}
		}
	}
	
	//teleport foot to next step
	public Vector2 next_pos(int num)
	{
		// The target is the base x plus 0.15 times horizontal velocity, at y 0. For example, a
		// base at -50 moving at 70 gives -39.5. The non-P2 target stays within limiteXMin..-1 and
		// the P2 target within 1..limiteXMax.
		if(!isP2)
			return new Vector2(Mathf.Clamp(listeJambes[num].objetBase.transform.position.x+0.3f*(rb2D.velocity.x/2),limiteXMin,-1 ),0);
		else
			return new Vector2(Mathf.Clamp(listeJambes[num].objetBase.transform.position.x+0.3f*(rb2D.velocity.x/2),1,limiteXMax),0);
	}
	
	//Boucle d'animation de la marche
	public void boucleMarche()
	{
Vector2  pos = next_pos(stadeMarche);
Vector2  posActuelle = listeJambes[stadeMarche].objetPied.transform.position;
		// A foot within 1 unit of its target is not tweened, but the stage still advances.
		if(Vector2.Distance(pos,posActuelle)>1)
		{
			Vector3[] cheminPied;
			cheminPied = new Vector3[3];
			// Waypoints lie halfway between foot and base, then halfway between base and target.
			// The tween lasts tempsBoucle/4, the same as the coroutine interval.
			cheminPied[0] = new Vector2(Mathf.Lerp(listeJambes[stadeMarche].objetPied.transform.position.x,listeJambes[stadeMarche].objetBase.transform.position.x,0.5f),Mathf.Lerp(listeJambes[stadeMarche].objetBase.transform.position.y,pos.y,0.5f));
			cheminPied[1] = new Vector2(Mathf.Lerp(listeJambes[stadeMarche].objetBase.transform.position.x,pos.x,0.5f),Mathf.Lerp(listeJambes[stadeMarche].objetBase.transform.position.y,pos.y,0.5f));
			cheminPied[2] =pos;
			listeJambes[stadeMarche].objetPied.transform.DOPath(cheminPied, tempsBoucle/4,PathType.CatmullRom,PathMode.Sidescroller2D,5,Color.clear);
		}
		
		stadeMarche +=1;
		if(stadeMarche==listeJambes.Length)stadeMarche=0;
	}
	
	/// <summary>
	/// Clamped linear map from from2..to2 onto from..to. When from2 equals to2, one of the first
	/// two branches always returns, so the division is never reached.
	/// </summary>
	public float map(float from, float to, float from2, float to2, float value)
	{
		if(value <= from2){
			return from;
		}else if(value >= to2){
			return to;
		}else{
			return (to - from) * ((value - from2) / (to2 - from2)) + from;
		}
	}
	
	public void OnCollisionEnter2D(Collision2D hit)
	{
		// The push goes to balleRB, not to the hit body: up by 1000 and sideways by 200, negative
		// for P2.
		if(hit.transform.name=="balle")
			if(isP2)
				balleRB.AddForce(new Vector2(-200,1000));
			else
				balleRB.AddForce(new Vector2(200,1000));
	}
	
	//initilaise les lignes
	public void iniLigne()
	{
		//Boucle générale des lignes
		for(int i=0;i<listeJambes.Length;i++)
		{
			listeJambes[i].listePoints = new List<Vector3> { listeJambes[i].objetBase.transform.position, listeJambes[i].objetGenou.transform.position, listeJambes[i].objetPied.transform.position };
			// Width is Screen.width/epaisseurJambes, for example 1920/150 = 12.8.
			listeJambes[i].ligne = new VectorLine(listeJambes[i].objetBase.transform.name, listeJambes[i].listePoints, Screen.width/epaisseurJambes,LineType.Continuous);
			listeJambes[i].ligne.color = couleur;
			listeJambes[i].ligne.joins = Joins.Weld;
			listeJambes[i].ligne.Draw3D();
		}
		ligneCou = new VectorLine("ligneCou", new List<Vector3>{teteLigne.position, corpsLigne.position}, Screen.width/epaisseurCou,LineType.Continuous);
		ligneCou.color = couleur;
		ligneCou.joins = Joins.Weld;
		// Of these lines, only the neck gets a collider.
		ligneCou.collider = true;
		ligneCou.Draw3D();
	}

	//actualiser les lignes
    public void drawLines()
	{
		foreach(classJambe jambe in listeJambes)
		{
			jambe.ligne.points3[0] = jambe.objetBase.transform.position;
			jambe.ligne.points3[1] = jambe.objetGenou.transform.position;
			jambe.ligne.points3[2] = new Vector3(jambe.objetPied.transform.position.x,jambe.objetPied.transform.position.y,jambe.objetPied.transform.position.z+1);
			// Width is recomputed every frame, so it follows changes in screen width.
			jambe.ligne.SetWidth(Screen.width/epaisseurJambes);
			jambe.ligne.Draw3D();
			jambe.defJoint();
		}
		ligneCou.points3[0] = teteLigne.position;
		ligneCou.points3[1] = corpsLigne.position;
		ligneCou.Draw3D();
	}
}
