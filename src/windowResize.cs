/*
 * Keeps a windowed game at a 16:10 ratio, checking the size each frame.
 */
using UnityEngine;

[System.Serializable]
public class windowResize : MonoBehaviour
{
	private int lastWidth;
	private int lastHeight;
	public virtual void Update()
	{
		if (!Screen.fullScreen)
		{
			int newWidth = Screen.width;
			int newHeight = Screen.height;
			if (lastWidth != newWidth)
			{
				// A width change wins: a width of 1280 gives a height of 800.
				float newHeightFloat = newWidth / 16F * 10F;
				Screen.SetResolution(newWidth,(int) Mathf.Round(newHeightFloat),false);
			}
			else if (lastHeight != newHeight)
			{
				float newWidthFloat = newHeight / 10F * 16F;
				Screen.SetResolution((int) Mathf.Round(newWidthFloat), newHeight,false);
			}
			// Both sizes are stored, so only a new change triggers another correction.
			lastWidth = newWidth;
			lastHeight = newHeight;
		}
	}
} // windowResize
