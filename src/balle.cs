/*
 * Gives the ball collision feedback. While moteur.jeu is set, each collision plays a random hit
 * sound, throttled by cooldown. Touching the object named "sol" also stops the music, plays the
 * win sound, starts moteur.goal and shows impact for 1.5 seconds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Rewired;


using System.Collections;

[System.Serializable]
public class balle : MonoBehaviour
{
	public AudioSource audioS;
	public AudioClip[] hitSounds;
	public AudioClip winSound;
	public bool timer = false;

	public bool desac = false;

	public moteur moteur;
	public GameObject impact;
	public virtual IEnumerator OnCollisionEnter2D(Collision2D hit)
	{
		 if(hit.transform.name == "sol" && moteur.jeu){
            moteur.musique.Stop();
			audioS.PlayOneShot(winSound,0.65f); 
			StartCoroutine(moteur.goal());
			impact.SetActive(true);
			yield return new WaitForSeconds(1.5f);
			impact.SetActive(false);
        }

		// For a goal, this check runs only after the 1.5 second wait.
		if(moteur.jeu)StartCoroutine(cooldown());
	}

	public virtual IEnumerator cooldown()
	{
		// timer blocks further hit sounds for 0.8 seconds, so rapid contacts give one sound.
		if(!timer){
            audioS.PlayOneShot(hitSounds[UnityEngine.Random.Range(0, hitSounds.Length)],0.3f);
            timer=true;
            yield return new WaitForSeconds(0.8f);
            timer=false;
        } 
	}

	public virtual void Main()
	{
	}

}
