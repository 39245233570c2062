/*
 * One row of a key-rebinding menu. setInfo fills the labels and caches the Rewired map with its
 * ids, type, action id and axis pole. rebind passes these to the waitForKey panel and runs its
 * assignKey coroutine on this object.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired;

[System.Serializable]
public class keyBind : MonoBehaviour
{

	public Selectable bouton;
	public int player;
	public int map;
	public int controleur;
	public int id = 0;
	public Text description;
	public Text keyDescription;
	public ControllerMap bonneMap;
	public ControllerType type;
	public int actionid;
	public waitForKey  panneau;
	public Pole polo;
	public panneauMapping monparent;

	public void Start()
	{
		// rebind relies on this lookup, so Start must have run before rebind is called.
		panneau = GameObject.Find("getKeyPanel").GetComponent<waitForKey>();
	}

	/// <summary>
	/// controllerMap must be non-null: the map, controller and player ids are all read from it.
	/// </summary>
	public void setInfo(int elementMapId, string actionName, string elementName, ControllerMap controllerMap, int actionId, Pole axisContribution)
	{
		id=elementMapId;
		description.text = actionName+" : ";
		keyDescription.text = elementName;
		bonneMap = controllerMap;
		map = bonneMap.id;
		type = bonneMap.controllerType;
		controleur = bonneMap.controllerId;
		player = bonneMap.player.id;
		actionid = actionId;
		polo = axisContribution;
	}

	public void rebind()
	{
		// The panel is retargeted before the coroutine starts.
		panneau.reTarget(monparent);
		StartCoroutine(panneau.assignKey(id,bonneMap,type,actionid, polo, bouton));
	}

}
