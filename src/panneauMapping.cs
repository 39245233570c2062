/*
 * Shows a player's Rewired bindings for the keyboard or their first joystick, with one prefab row
 * for each user-assignable element map. If the joystick map has no element maps, it instead guides
 * the user through binding two axes and one or two buttons by polling the device. SPswitch sets
 * the controller type, controllerID and mapID, moves the selection frame and restarts onReset,
 * while Start runs onReset once using the inspector values. onReset empties the container, fetches
 * the map and either builds rows through setElement or runs the guided assignment with the panel
 * locked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using Rewired;

[System.Serializable]
public class panneauMapping : MonoBehaviour {

	/// <summary>
	/// Instantiated once per binding row and must carry a keyBind component, because setElement
	/// calls GetComponent&lt;keyBind&gt; on each instance.
	/// </summary>
	public GameObject UIPrefab;

	/// <summary>
	/// The controller type whose map onReset reads, set by SPswitch to Keyboard or Joystick.
	/// </summary>
	public ControllerType type;
	public int playerID;
	/// <summary>
	/// SPswitch sets this to the id of the map it finds, but onReset looks the map up again and
	/// does not read this field.
	/// </summary>
	public int mapID = 1;
	/// <summary>
	/// SPswitch sets this to 0 for the keyboard and to the first joystick's id for a gamepad.
	/// </summary>
	public int controllerID;
	public int joyID;
	/// <summary>
	/// Passed to GetMap for keyboard maps only; joystick lookups take the first map in category 0
	/// whatever the layout.
	/// </summary>
	public int layout;

	/// <summary>
	/// Holds the binding rows; onReset destroys every child before it rebuilds them.
	/// </summary>
	public Transform conteneur;
	public RectTransform cadreSelection;
	public RectTransform boutonGamepad;
	public RectTransform boutonClavier;
	/// <summary>
	/// The overlay shown while the guided joystick assignment runs.
	/// </summary>
	public GameObject panneauForce;
	public Text panneauFooter;
	public Text panneauInstru;
	public CanvasGroup general;
	public Text infoGamepad;
	public string[] listePanneau;

	/// <summary>
	/// False selects the keyboard. True selects a joystick only when the player has at least one,
	/// so with no joystick nothing changes and no reset runs.
	/// </summary>
	public virtual void SPswitch ( bool gamepad  ){
		if (gamepad == false){ 
			// The selection frame slides over 0.2 seconds to the chosen button, without snapping.
			cadreSelection.DOAnchorPos(boutonClavier.anchoredPosition,0.2f,false);
			boutonClavier.GetComponent<Selectable>().Select();

			type = ControllerType.Keyboard;
			controllerID = 0;
			mapID = ReInput.players.GetPlayer(playerID).controllers.maps.GetMap(type,controllerID,0,layout).id;
			StartCoroutine( onReset() );
		}else if (ReInput.players.GetPlayer(playerID).controllers.joystickCount > 0){ 
			cadreSelection.DOAnchorPos(boutonGamepad.anchoredPosition,0.2f,false);
			boutonGamepad.GetComponent<Selectable>().Select();

			type = ControllerType.Joystick;
			// The player's first joystick becomes the controller whose map is shown or edited.
			joyID = ReInput.players.GetPlayer(playerID).controllers.Joysticks[0].id;
			controllerID = joyID;
			mapID = ReInput.players.GetPlayer(playerID).controllers.maps.GetFirstMapInCategory(type,controllerID,0).id;
			StartCoroutine( onReset() );
		}
	}
		
	/// <summary>
	/// Builds the first listing from the serialized type, controllerID and layout.
	/// </summary>
	public virtual void Start () {	StartCoroutine(onReset()); }

	public virtual IEnumerator onReset () {

		// Destroy takes effect at the end of the frame, so the old rows are gone before the next
		// frame draws.
		foreach ( Transform child in conteneur ){ Destroy(child.gameObject); }
		Player player = ReInput.players.GetPlayer(playerID);

		ControllerMap map = null;
		// Keyboard maps are looked up by layout in category 0; joystick maps take the first map in
		// category 0.
		if (this.type == ControllerType.Keyboard){ map = player.controllers.maps.GetMap(	this.type, controllerID, 0, layout ); }
		else{ map = player.controllers.maps.GetFirstMapInCategory(this.type, controllerID, 0); }

		int idTouche = 0;
		bool hasElements = false;

		// With no map found, the coroutine ends and leaves the container empty.
		if (map == null){ yield break; }
		// A map that already holds element maps is listed as it is; a joystick map with none
		// starts the guided assignment below.
		if (map.elementMapCount > 0){ hasElements = true; }
		if (hasElements){

			string description = "";

			foreach (var elementMap in map.GetElementMaps()){
				// Element maps for actions that are not user-assignable get no row.
				if (ReInput.mapping.GetAction(elementMap.actionId).userAssignable)
				{
					description += map.id + ": " 
						+ elementMap.elementIdentifierName
						+ " " + elementMap.axisRange
						+ " " + elementMap.id
						+ " " + ReInput.mapping.GetAction(elementMap.actionId).descriptiveName
						+ "\n";

					if (ReInput.mapping.GetAction(elementMap.actionId).type == InputActionType.Axis)
					{
						// On the keyboard each axis half is its own element map, so the row takes
						// the positive or negative name by pole. For example, a key contributing
						// Pole.Negative shows negativeDescriptiveName. Joystick axes keep the full
						// descriptive name.
						if (this.type == ControllerType.Keyboard)
						{
							if (elementMap.axisContribution == Pole.Positive){
								setElement (elementMap.id, ReInput.mapping.GetAction(elementMap.actionId).positiveDescriptiveName, elementMap.elementIdentifierName, map, elementMap.actionId, (int)elementMap.axisContribution); 
							}
							else{
								setElement (elementMap.id, ReInput.mapping.GetAction(elementMap.actionId).negativeDescriptiveName, elementMap.elementIdentifierName, map, elementMap.actionId, (int)elementMap.axisContribution);
							}
						}
						else
						{
							setElement (elementMap.id, ReInput.mapping.GetAction(elementMap.actionId).descriptiveName, elementMap.elementIdentifierName, map, elementMap.actionId, (int)elementMap.axisContribution);
						}
					}
					else
					{
						setElement (elementMap.id, ReInput.mapping.GetAction(elementMap.actionId).descriptiveName, elementMap.elementIdentifierName, map, elementMap.actionId, (int)elementMap.axisContribution);
					}
						
				}
			}

		}else if (this.type == ControllerType.Joystick){

			// Locks the panel and shows the overlay for the whole sequence.
			panneauForce.SetActive(true);
			general.interactable = false;
			panneauInstru.text = "...";
			panneauFooter.text = "";
			bool held = true;

			// Waits, one frame per check, until no button on any controller is held, so the press
			// that started this step is not taken as the answer.
			while (held){ held = ReInput.controllers.GetAnyButton (); yield return null; }
			panneauInstru.text = "Move an axis to assign horizontal movement...";
			bool succes = false;

			ControllerPollingInfo pollInfo = new ControllerPollingInfo();
			InputActionType type = InputActionType.Axis;
			// Polls every frame until an axis moves on this joystick, with no timeout.
			while (!pollInfo.success)
			{
				pollInfo = player.controllers.polling.PollControllerForFirstAxis(ControllerType.Joystick, controllerID);
				yield return null;
			}

			if (pollInfo.success)
			{
				// Binds the polled axis to action id 0 over its full range with a positive pole,
				// so the axis keeps its own direction.
				var newElement = new ElementAssignment {
					actionId = 0,
					type = ElementAssignmentType.Axis,
					elementIdentifierId = pollInfo.elementIdentifierId,
					axisRange = AxisRange.Full,
					axisContribution = Pole.Positive
				};
				bool succe = map.CreateElementMap(newElement);

				panneauInstru.text = "...";
				panneauFooter.text = "";
				held = true;

				// One second passes and held buttons are released before the next prompt.
				yield return new WaitForSeconds(1);
				while (held){ held = ReInput.controllers.GetAnyButton (); yield return null; }
				panneauInstru.text = "Move an axis to assign vertical movement...";
				succes = false;
				type = InputActionType.Axis;

				ControllerPollingInfo pollInfo2 = new ControllerPollingInfo();
				while (!pollInfo2.success)
				{
					pollInfo2 = player.controllers.polling.PollControllerForFirstAxis(ControllerType.Joystick, controllerID);
					yield return null;
				}

				if (pollInfo2.success)
				{
					var newElement2 = new ElementAssignment {
						actionId = 1,
						type = ElementAssignmentType.Axis,
						elementIdentifierId = pollInfo2.elementIdentifierId,
						axisRange = AxisRange.Full,
						axisContribution = Pole.Positive
					};
					bool succe2 = map.CreateElementMap(newElement2);

					panneauInstru.text = "...";
					panneauFooter.text = "";
					held = true;

					yield return new WaitForSeconds(1);
					while (held){ held = ReInput.controllers.GetAnyButton (); yield return null; }
					// The third step polls for a button rather than an axis.
					panneauInstru.text = "Push a button to assign kick action...";
					succes = false;

					ControllerPollingInfo pollInfo3 = new ControllerPollingInfo();
					type = InputActionType.Axis;
					while (!pollInfo3.success)
					{
						pollInfo3 = player.controllers.polling.PollControllerForFirstButton(ControllerType.Joystick, controllerID);
						yield return null;
					}

					if (pollInfo3.success)
					{
						var newElement3 = new ElementAssignment {
							actionId = 2,
							type = ElementAssignmentType.Button,
							elementIdentifierId = pollInfo3.elementIdentifierId,
							axisRange = AxisRange.Full,
							axisContribution = Pole.Positive
						};
						bool succe3 = map.CreateElementMap(newElement3);
						// Rows are built only if the third binding was created; otherwise the
						// container stays empty once the overlay closes.
						if (succe3){

							// Only player 0 gets a fourth step, which binds a button to action id
							// 9.
							if (playerID == 0){
								panneauInstru.text = "...";
								panneauFooter.text = "";
								held = true;
								yield return new WaitForSeconds(1);
								while (held){ held = ReInput.controllers.GetAnyButton (); yield return null; }
								panneauInstru.text = "Push a button to assign pause action...";
								succes = false;

								ControllerPollingInfo pollInfo4 = new ControllerPollingInfo();
								type = InputActionType.Axis;
								while (!pollInfo4.success)
								{
									pollInfo4 = player.controllers.polling.PollControllerForFirstButton(ControllerType.Joystick, controllerID);
									yield return null;
								}

								if (pollInfo4.success)
								{
									var newElement4 = new ElementAssignment {
										actionId = 9,
										type = ElementAssignmentType.Button,
										elementIdentifierId = pollInfo4.elementIdentifierId,
										axisRange = AxisRange.Full,
										axisContribution = Pole.Positive
									};
									bool succe4 = map.CreateElementMap(newElement4);
								}
							}
							// Lists the map again after the new bindings, by the same rules as the
							// listing above.
							string description = "";

							foreach (var elementMap in map.GetElementMaps()){
								if (ReInput.mapping.GetAction(elementMap.actionId).userAssignable)
								{
									description += map.id + ": " 
										+ elementMap.elementIdentifierName
										+ " " + elementMap.axisRange
										+ " " + elementMap.id
										+ " " + ReInput.mapping.GetAction(elementMap.actionId).descriptiveName
										+ "\n";

									if (ReInput.mapping.GetAction(elementMap.actionId).type == InputActionType.Axis)
									{
										if (this.type == ControllerType.Keyboard)
										{
											if (elementMap.axisContribution == Pole.Positive){
												setElement (elementMap.id, ReInput.mapping.GetAction(elementMap.actionId).positiveDescriptiveName, elementMap.elementIdentifierName, map, elementMap.actionId, (int)elementMap.axisContribution); 
											}
											else{
												setElement (elementMap.id, ReInput.mapping.GetAction(elementMap.actionId).negativeDescriptiveName, elementMap.elementIdentifierName, map, elementMap.actionId, (int)elementMap.axisContribution);
											}
										}
										else
										{
											setElement (elementMap.id, ReInput.mapping.GetAction(elementMap.actionId).descriptiveName, elementMap.elementIdentifierName, map, elementMap.actionId, (int)elementMap.axisContribution);
										}
									}
									else
									{
										setElement (elementMap.id, ReInput.mapping.GetAction(elementMap.actionId).descriptiveName, elementMap.elementIdentifierName, map, elementMap.actionId, (int)elementMap.axisContribution);
									}
								}
							}
						}
					}
				}
			}
			// The overlay is hidden and the panel restored whether or not the kick was bound.
			panneauForce.SetActive(false);
			// Unlocks the panel that was locked at the start of the sequence.
			general.interactable = true;
		} 
	}

	/// <summary>
	/// Creates one binding row, with the axis pole as an int.
	/// </summary>
	public virtual void setElement( int elementMapId, string actionName, string elementName, ControllerMap controllerMap, int actionId, int axisContribution){
		// The row is created at the panel's position, then reparented with worldPositionStays
		// false so the container's layout places it.
		GameObject instance = Instantiate(UIPrefab,transform.position, Quaternion.identity) as GameObject;
		instance.transform.SetParent (conteneur,false);
		// Resets the scale, since the instance is created outside the container.
		instance.transform.localScale = new Vector2(1,1);
		// Turns the int back into a Pole for the row. monparent gives the row a reference back to
		// this panel.
		instance.GetComponent<keyBind>().setInfo( elementMapId, actionName, elementName, controllerMap, actionId, (Pole)axisContribution ); 
		instance.GetComponent<keyBind>().monparent = this;
	}

}
