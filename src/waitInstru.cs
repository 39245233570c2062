/*
 * Assigns a physical joystick to a Rewired player. assignJoy starts go, which shows the prompt,
 * locks the main canvas group, strips the player's controllers, waits for every button to be
 * released, then scans joysticks for about five seconds. A pressed joystick that no player owns is
 * added and its name shown on the panGere panel with SPswitch(true); on timeout SPswitch(false)
 * runs and the name is cleared.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Rewired;

[System.Serializable]
public class waitInstru : MonoBehaviour
{
	public Text decompteTexte;
	public Text instructionsTexte;
	public IList<Joystick> listeJoy;
	public int player;
	public bool isPoolForJoy;
	public GameObject panneau;
	public CanvasGroup general;
	public moteurMenu moteur;
	public Text infoGamepad;
	public panneauMapping panGere;
	public virtual void assignJoy(int playerID)
	{
		StartCoroutine(go(playerID));
	}
	public virtual IEnumerator go(int playerID)
	{
		Player playero = ReInput.players.GetPlayer(playerID);
		panneau.SetActive(true);
		general.interactable = false;
		instructionsTexte.text = "...";
		decompteTexte.text = string.Empty;
		// Clearing happens before the wait, so a cancelled prompt leaves the player with no
		// controller.
		playero.controllers.ClearAllControllers();
		bool held = true;
		while (held)
		{
			held = ReInput.controllers.GetAnyButton();
			yield return null;
		}
		instructionsTexte.text = "Press any button on your gamepad for player " + (playerID + 1) + "...";
		int decompte = 5;
		bool succes = false;
		int endTime = (int) (Time.realtimeSinceStartup + decompte);
		while (!succes && Time.realtimeSinceStartup < endTime)
		{
			// The list is re-read each frame so a pad plugged in during the prompt is seen.
			listeJoy = ReInput.controllers.Joysticks;
			foreach (Joystick j in listeJoy)
			{
				if (j.GetAnyButtonDown())
				{
					bool alreadyAssigned = ReInput.controllers.IsJoystickAssigned(j);
					if (alreadyAssigned)
					{
						// The loop keeps running, so the user can still press a different pad
						// before the deadline.
						instructionsTexte.text = "Gamepad already assigned !";
					}
					else
					{
						playero.controllers.AddController(j, true);
						print("le joueur " + player + " a " + ReInput.players.GetPlayer(player).controllers.joystickCount);
						panGere.infoGamepad.text = j.name;
						succes = true;
						panGere.SPswitch(true);
					}
				}
			}
			int time = (int) (endTime - Time.realtimeSinceStartup);
			decompteTexte.text = "Cancelling in " + (time + 1) + " seconds...";
			yield return null;
		}
		if(!succes)
		{
			panGere.SPswitch(false);
			panGere.infoGamepad.text = string.Empty;
		}
		general.interactable = true;
		panneau.SetActive(false);
	}
	public virtual void reTargetPanneau(GameObject cible)
	{
		// Later results go to the panneauMapping on the given object.
		panGere = cible.GetComponent<panneauMapping>();
	}
} // waitInstru
