/*
 * Gives the chosen UI element focus whenever this panel is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class panelAwake : MonoBehaviour {

	public Selectable select;

	void OnEnable () {
		select.Select();
	}
}
