/*
 * Drives its body toward objKick at ten times the offset, so 2 units away gives 20 units/s. On
 * contact it pushes the ball away from its own side of x=0.
 */
using UnityEngine;

[System.Serializable]
public class kick : MonoBehaviour
{

	public Rigidbody2D rb2D;
	public Transform objKick;

	public void OnCollisionEnter2D(Collision2D coll)
	{
		if(coll.transform.name == "balle")
			coll.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(-500*Mathf.Sign(transform.position.x),1000));
	}

	public void FixedUpdate()
	{
		float distance = Vector2.Distance(objKick.position, transform.position);
		rb2D.velocity = ((objKick.position - transform.position).normalized*distance)*10;
	}

}
