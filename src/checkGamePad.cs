/*
 * Empty component: its only method, Main, has no body.
 */
using System;
using UnityEngine;
using Rewired;


[System.Serializable]
public class checkGamePad : MonoBehaviour
{
	public virtual void Main()
	{
	}
}
