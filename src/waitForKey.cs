/*
 * Rebinds one action in a Rewired controller map to the next button or axis the user presses. The
 * coroutine shows a prompt panel and locks the main canvas group, waits for every button to be
 * released, then polls the given controller for about five seconds with a countdown. On a hit it
 * builds an element assignment that replaces the mapping identified by elementMapId. Either way it
 * hides the panel, unlocks the canvas and starts the reset coroutine of the panel held in panGere.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Rewired;

[System.Serializable]
public class waitForKey : MonoBehaviour
{
	public Text decompteTexte;
	public Text instructionsTexte;
	public bool isPoolForKey;
	public GameObject panneau;
	public CanvasGroup general;
	public panneauMapping panGere;
	public virtual void reTarget(panneauMapping cible)
	{
		panGere = cible;
	}
	public virtual IEnumerator assignKey(int elementMapId, ControllerMap controllerMap, ControllerType type, int action, Pole axisContribution, Selectable bouton)
	{
		panneau.SetActive(true);
		general.interactable = false;
		instructionsTexte.text = "...";
		decompteTexte.text = string.Empty;
		bool held = true;
		// Waiting for release keeps the press that opened the prompt from being captured as the
		// new binding.
		while (held)
		{
			held = ReInput.controllers.GetAnyButton();
			yield return null;
		}
		instructionsTexte.text = "Waiting for input...";
		int decompte = 5;
		bool succes = false;
		// Realtime ignores Time.timeScale; the int cast truncates, so a start at 12.7 gives an end
		// of 17, only 4.3 seconds.
		int endTime = (int) (Time.realtimeSinceStartup + decompte);
		Player player = ReInput.players.GetPlayer(controllerMap.playerId);
		ControllerPollingInfo pollInfo = default(ControllerPollingInfo);
		InputActionType actionType = ReInput.mapping.GetAction(action).type;
		while (!pollInfo.success && Time.realtimeSinceStartup < endTime)
		{
			// Button actions and every keyboard mapping take the first button down; other actions
			// on gamepads take the first moved axis.
			if (actionType == InputActionType.Button || type == ControllerType.Keyboard)
				pollInfo = player.controllers.polling.PollControllerForFirstButtonDown(type, controllerMap.controllerId);
			else
				pollInfo = player.controllers.polling.PollControllerForFirstAxis(type, controllerMap.controllerId);
			int time = (int) (endTime - Time.realtimeSinceStartup);
			// With 2.4 seconds left, time is 2 and the text shows 3.
			decompteTexte.text = "Cancelling in " + (time + 1) + " seconds...";
			yield return null;
		}
		if (pollInfo.success)
		{
			print(pollInfo.elementIdentifierId);
			ElementAssignment newElement = default(ElementAssignment);
			if (pollInfo.elementType == ControllerElementType.Axis)
			{
				newElement.type = ElementAssignmentType.Axis;
			}
			else
			{
				if (type == ControllerType.Keyboard)
				{
					newElement.type = ElementAssignmentType.KeyboardKey;
					newElement.keyboardKey = pollInfo.keyboardKey;
				}
				else
					newElement.type = ElementAssignmentType.Button;
			}
			newElement.actionId = action;
			newElement.elementIdentifierId = pollInfo.elementIdentifierId;
			newElement.elementMapId = elementMapId;
			newElement.axisRange = AxisRange.Full;
			// The caller's pole picks which direction of the action this element drives.
			newElement.axisContribution = axisContribution;
			bool succe = controllerMap.ReplaceElementMap(newElement);
			print(succe);
			// Focus goes back to the button that started the rebinding.
			bouton.Select();
		}
		else
		{
			print("rien");
		}
		panneau.SetActive(false);
		general.interactable = true;
		StartCoroutine(panGere.onReset());
	}
} // waitForKey
