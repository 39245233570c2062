/*
 * Component whose Start, Update and Main methods are all empty.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Rewired;


[System.Serializable]
public class customClick : MonoBehaviour
{
	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}

}
