/*
 * At Start, moves the object horizontally to the camera's viewport x given by gaucheDroite, so 0
 * is the left edge and 1 the right, keeping y and z.
 */
using System;
using UnityEngine;
using DG.Tweening;


[System.Serializable]
public class colliderPlace : MonoBehaviour
{
	public int gaucheDroite;
	public virtual void Start()
	{
		transform.position = new Vector3(Camera.main.ViewportToWorldPoint(new Vector2(gaucheDroite, 0)).x, transform.position.y, transform.position.z);
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}

}
