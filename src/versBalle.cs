using UnityEngine;

[System.Serializable]
public class versBalle : MonoBehaviour {

	public moteur moteur;
	public GameObject WorldObject; // Your World GameObject to track
	public RectTransform UI_Element; // Your UI Parent RectTransform - Recommended to put in your canvas first
	public RectTransform CanvasRect; // Your Canvas

	public UnityEngine.UI.Image image;

 
	public virtual void Update()
	{
		Vector2 ViewportPosition = Camera.main.WorldToViewportPoint(WorldObject.transform.position);
		// The marker is shown only while the game runs and the ball is above the top of the view
		// (viewport y greater than 1).
		if (!(ViewportPosition.y <= 1) && moteur.jeu == true) {
			if (image.enabled == false) image.enabled = true;

			// Maps viewport x onto a canvas centred on zero at a fixed height of 280, e.g. width
			// 1920 and x 0.75 give 1440 - 960 = 480.
			Vector2 WorldObject_ScreenPosition = new Vector2(((ViewportPosition.x*CanvasRect.sizeDelta.x)-(CanvasRect.sizeDelta.x*0.5f)),280);
			UI_Element.anchoredPosition = WorldObject_ScreenPosition;
		}else{ if (image.enabled) image.enabled = false; }
	}
}
