/*
 * Runs a 2D walking creature that a spring force holds above the ground while horizontal input
 * pushes it sideways, with its legs and neck drawn as Vectrosity lines. Start caches components,
 * derives gait settings from the current height, builds the lines, then steps one leg every
 * tempsBoucle/4 seconds forever. FixedUpdate applies the move and hover forces and redraws the
 * lines. Update changes distanceSol from grow and shrink input and recalibrates when it moves. For
 * each step, next_pos picks a foot target by raycast, and boucleMarche tweens the foot there with
 * DOTween.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Vectrosity;
using DG.Tweening;

[System.Serializable]
public class grenouille_smooth1 : MonoBehaviour {

	/// <summary>
	/// Unity runs an IEnumerator Start as a coroutine, so the loop lives as long as the component.
	/// Components are fetched first because calibrer reads rb2D and iniLigne needs the leg
	/// transforms.
	/// </summary>
	public IEnumerator  Start (){
		rb2D = GetComponent<Rigidbody2D>();
		spriter = GetComponent<SpriteRenderer>();
		colliderg = GetComponent<CircleCollider2D>();
		// Seeding precDist stops Update from recalibrating on its first frame unless the height
		// has actually changed.
		precDist = distanceSol;
		colliActuel = new GameObject[3];
		calibrer ();
		iniLigne();
		
		while (true){
			boucleMarche();
			// With tempsBoucle 0.8, a leg steps every 0.2 s, which is also the foot tween's
			// duration, so one foot lands as the next one starts.
			yield return new WaitForSeconds(tempsBoucle/4);
		}
	}
	
	private Rigidbody2D rb2D;
	private RaycastHit2D hit;
	private RaycastHit2D hit_gauche;
	private RaycastHit2D hit_droite;
	public VectorLine ligneCou;//pour executer le dessinage de ligne 
	public Transform corps;
	public Transform tete;
	public Transform teteColli;
	/// <summary>
	/// SmoothDamp state, shared by the grow and shrink branches.
	/// </summary>
	private float yVelocity;
	//=========
	[Header("Paramètres jambes généraux")]
	public classJambe[] listeJambes;
	[Range(0.2f,2)]
	public float tempsBoucle = 0.8f;
	public Color couleur;
	public float epaisseur = 100;
	public float vitesseHauteur = 2;
	public float frequence = 5;
	
	[Header("Paramètres maximum")]
	public float hauteurMax = 50;
	public float frequenceMax = 2;
	public float anticipationMax = 40;
	public float tBoucleMax = 1.2f;
	public float vitesseMax = 280;
	
	[Header("Paramètres minimum")]
	public float hauteurMin = 20;
	public float frequenceMin = 5;
	public float anticipationMin = 30;
	public float tBoucleMin = 0.5f;
	public float vitesseMin = 200;
	
	[Header("Info grenouille")]
	public float distanceSol = 20;
	public float liftForce = 125;
	public float damping;
	public LayerMask layers;
	public float vitesse = 280;
	public float anticipation = 20;
	public float vitesseTaille = 0.3f;
	public float pDistance = 0;
	private int stadeMarche;
	private SpriteRenderer spriter;
	private CircleCollider2D colliderg;
	public Sprite spriteNormal;
	public Sprite spriteCollisionHaut;
	public Sprite spriteCollisionCote;
	public GameObject[] colliActuel;
	public GameObject colliGenerale;
	private bool tombe = false;
	private float precDist;
	
	void  FixedUpdate (){
		float  tmpV = Input.GetAxis("Horizontal") * vitesse;

		rb2D.AddForce(new Vector2(tmpV,0));
		
		// This local hit hides the field of the same name and uses no layer mask or length.
		RaycastHit2D hit = Physics2D.Raycast(transform.position, -Vector2.up);
		
		if (hit.collider != null)
		{
			float distance = Mathf.Abs(hit.point.y - transform.position.y);
			float heightError = distanceSol - distance;
			// A spring-damper: with distanceSol 20, a measured 18, liftForce 125 and no vertical
			// speed, the force is 250 upward. Damping subtracts in proportion to the vertical
			// velocity.
			float force = liftForce * heightError - rb2D.velocity.y * damping; 
			rb2D.AddForce(Vector3.up * force);
		}

		drawLines();
	}
	
	void  Update (){
		float targetHeight = distanceSol;
		orientationSprite();
		
		// on fait des marche arriere et des trucs funs
		if (Input.GetButtonDown("kick")){
			print ("kick");
			Sequence mySequence = DOTween.Sequence();
			mySequence.Append(teteColli.DOLocalMoveY(35, 0.1f).SetEase(Ease.Linear));
			mySequence.Append(teteColli.DOLocalMoveY(10, 0.2f).SetEase(Ease.OutSine));
		}
		
		//monter la grenouille
		if (Input.GetButton("grow")){
			// The ray starts 11 above the pivot and reaches 5 further; growing happens only if
			// nothing on layers is overhead.
			RaycastHit2D hit = Physics2D.Raycast(new Vector2(transform.position.x,transform.position.y+11),Vector2.up , 5 , layers.value);
			if (!hit){
				// Each frame eases distanceSol toward hauteurMax, and vitesseTaille is the
				// smoothing time.
				targetHeight = Mathf.SmoothDamp(distanceSol,hauteurMax,ref yVelocity, vitesseTaille);
				distanceSol = targetHeight;
			}
		}
		
		//baisser la grenouille
		else if (Input.GetButton("shrink")){
			targetHeight = Mathf.SmoothDamp(distanceSol,hauteurMin,ref yVelocity, vitesseTaille);
			distanceSol = targetHeight;
		}
		
		// Recalibration happens only on frames where the height changed, so anticipation's speed
		// factor is refreshed only then.
		if (distanceSol != precDist){
			calibrer();
        }
		precDist = distanceSol;
	}
	
	public void calibrer(){
		// Gives the height's clamped fraction between hauteurMin and hauteurMax. With the defaults
		// and distanceSol 35, it is 0.5, so vitesse is 240, tempsBoucle 0.85 and frequence 3.5.
		// Frequency falls as height rises because frequenceMin is larger than frequenceMax.
		float pourcentageVariation = map(0,1,hauteurMin,hauteurMax,distanceSol);

		vitesse = Mathf.Lerp( vitesseMin,vitesseMax,pourcentageVariation);
		// vitesseParPas is the speed the move force adds in one physics step. With vitesse 280,
		// mass 1 and step 0.02, that is 5.6. ratioVitesse is the fraction of it the current speed
		// reaches, capped at 1.
		float vitesseParPas = vitesse / rb2D.mass * Time.fixedDeltaTime;
        float ratioVitesse = map(0, 1, 0, vitesseParPas, Mathf.Abs(rb2D.velocity.x));
        // next_pos multiplies anticipation by this same ratio again.
        anticipation = ratioVitesse * Mathf.Lerp ( anticipationMin,anticipationMax,pourcentageVariation);

        tempsBoucle = Mathf.Lerp ( tBoucleMin,tBoucleMax,pourcentageVariation);
		frequence = Mathf.Lerp ( frequenceMin,frequenceMax,pourcentageVariation);
		// Every knee spring joint of every leg gets the new frequency.
		foreach (classJambe jambe in listeJambes){
			foreach (SpringJoint2D joint in jambe.jointGenou){
				joint.frequency = frequence;
			}
		}
	}

	public void iniLigne(){
		for(int ja = 0; ja < listeJambes.Length; ja++){
			// Points are stored as base, knee and foot, the same order drawLines writes into
			// indices 0 to 2.
			listeJambes[ja].listePoints = new List<Vector3>{listeJambes[ja].objetBase.transform.position, listeJambes[ja].objetGenou.transform.position, listeJambes[ja].objetPied.transform.position};
			listeJambes[ja].ligne = new VectorLine(listeJambes[ja].objetBase.transform.name, listeJambes[ja].listePoints, Screen.width / epaisseur, LineType.Continuous);
			listeJambes[ja].ligne.color = couleur;
			listeJambes[ja].ligne.joins = Joins.Weld;
			listeJambes[ja].ligne.Draw3D();
		}
		// The neck width is fixed at Screen.width/100 and is not reset in drawLines.
		ligneCou = new VectorLine("ligneCou",new List<Vector3>{tete.position,corps.position},(Screen.width/100),LineType.Continuous);
		ligneCou.color = couleur;
		ligneCou.joins = Joins.Weld;
		ligneCou.Draw3D();
		
	}
	/// <summary>
	/// Runs every physics step: it overwrites the line points in place, redraws them and lets each
	/// leg update its joint.
	/// </summary>
	public void drawLines(){
		//boucle sirt a affiché toutes les lignes des pattes
		foreach (classJambe jambe in listeJambes){
			jambe.ligne.points3[0] = jambe.objetBase.transform.position;
			jambe.ligne.points3[1] = jambe.objetGenou.transform.position;
			jambe.ligne.points3[2] = jambe.objetPied.transform.position;

			jambe.ligne.SetWidth(Screen.width / epaisseur);
			jambe.ligne.Draw3D();
			
			jambe.defJoint();

		}
		ligneCou.points3[0] = tete.position;
		ligneCou.points3[1] = corps.position;
		ligneCou.Draw3D();
	}
	
	
	public Vector2 next_pos(int num){
		float vitesseParPas = vitesse / rb2D.mass * Time.fixedDeltaTime;
        float ratioVitesse = map(0, 1, 0, vitesseParPas, Mathf.Abs(rb2D.velocity.x));
        // The ray is cast ahead of the leg base in the input direction. With base x 100,
        // anticipation 20, ratio 1 and axis 1, it is cast at x 120.
        float xCible = listeJambes[num].objetBase.transform.position.x + anticipation*ratioVitesse *Input.GetAxis("Horizontal");
		Vector2 origineRayon;
		origineRayon = new Vector2(xCible,listeJambes[num].objetBase.transform.position.y);
		
		//le premier raydu premier pied
		hit = Physics2D.Raycast(origineRayon ,-Vector2.up, distanceSol * 1.5f  , layers.value);
		Debug.DrawRay (origineRayon, -Vector2.up * (distanceSol * 1.5f), Color.blue, 0.5f);
		
		Vector2 retour;
		
		if(hit.collider != null){
			float distance = Mathf.Abs(hit.point.y - transform.position.y);
			// If something on layers occupies the spot 2 above the hit, or the ground lies
			// hauteurMax or more below the body, the foot stays where it is.
			if (Physics2D.OverlapCircle(new Vector2(hit.point.x,hit.point.y+2),1, layers.value)||distance >= hauteurMax){
				retour = listeJambes[num].objetPied.transform.position;
			}
			else{
				retour = hit.point;
			}
		}
		else{
			// With no ground in reach, the target sits under the base at the foot's current
			// height.
			retour = new Vector2 (listeJambes[num].objetBase.transform.position.x,listeJambes[num].objetPied.transform.position.y);
		}
		return retour;
	}
	
	
	public void boucleMarche(){
		Vector2 point_actuel = next_pos(stadeMarche);
		Vector2 objetActuel = listeJambes[stadeMarche].objetPied.transform.position;
		
		// A foot already within 1 unit of its target is left alone, and so is every foot while
		// tombe is set.
		if (Vector2.Distance (point_actuel,objetActuel) <= 1 || tombe ){

		} else {
			// The first waypoint is 40% from the foot toward the base in x, the second is halfway
			// from the base to the target in x, and both sit at the mid height between base and
			// target. The CatmullRom path through them arcs the foot into place.
			Vector3[] path = new Vector3[]{new Vector2(Mathf.Lerp(listeJambes[stadeMarche].objetPied.transform.position.x,listeJambes[stadeMarche].objetBase.transform.position.x,0.4f),Mathf.Lerp(listeJambes[stadeMarche].objetBase.transform.position.y,point_actuel.y,0.5f)),new Vector2(Mathf.Lerp(listeJambes[stadeMarche].objetBase.transform.position.x,point_actuel.x,0.5f),Mathf.Lerp(listeJambes[stadeMarche].objetBase.transform.position.y,point_actuel.y,0.5f)),point_actuel};// ici sa fait bouger la jambe 
			listeJambes[stadeMarche].objetPied.transform.DOPath(path,(tempsBoucle/4),PathType.CatmullRom,PathMode.Sidescroller2D,5,Color.clear);
		}
		
		// Legs step round-robin in array order, wrapping to 0 after the last.
		stadeMarche++;
		if (stadeMarche == listeJambes.Length){
			stadeMarche = 0;
		}
	}
	
	//map de l'enfer wesh 
	//explix : avec ca on peu retouné un certian pourcentageà partir d'une valeur , en gros map (0,1,0,100) On establie 0 = le 0 1 = le 100;
	//value= sa valeur actuelle le reste sa change pas 
	//LE WALOU WALOU :
	//value = ( to - from ) * ((value - min ) / max - min ) + from
	public float map(float from, float to, float from2, float to2, float value){
		if (value <= from2){
			return from;
		} else if (value >= to2){
			return to;
		} else 
			return (to - from) * ((value - from2) / (to2 - from2)) + from;
	}

	/// <summary>
	/// Overlapping calls each restore spriteNormal 0.1 s after they start.
	/// </summary>
	public IEnumerator colliSprite(Sprite p){//change le sprite pour un sprite choisi en ques secondes et puis remet le sprite normal
		spriter.sprite = p;
		yield return new WaitForSeconds(0.1f);
		spriter.sprite = spriteNormal;
	}

	public void OnCollisionEnter2D(Collision2D hit)
	{

		// A contact more than 9 above the pivot counts as a hit from above and lowers the height
		// by 5 within the limits. Update then sees the change and recalibrates.
		if(hit.contacts[0].point.y > transform.position.y + 9){
			StartCoroutine(colliSprite(spriteCollisionHaut));
			distanceSol = Mathf.Clamp(distanceSol - 5,hauteurMin,hauteurMax);
		} else {
			StartCoroutine(colliSprite(spriteCollisionCote));
		}

	}

	public void orientationSprite(){
		// Zero input keeps the last facing; otherwise the sprite flips and the collider's x offset
		// moves to ±1.5 toward the direction of travel.
		if(Input.GetAxis("Horizontal") != 0){
			if(Input.GetAxis("Horizontal") > 0){
				spriter.flipX = false;
				float decalage = 1.5f;
				Vector2 newVector = colliderg.offset;
				newVector.x = decalage;
				
				colliderg.offset = newVector;
			} else {
				spriter.flipX = true;
				float decalage = -1.5f;
				Vector2 newVector = colliderg.offset;
				newVector.x = decalage;

				colliderg.offset = newVector;
			}
		}
	}
}
