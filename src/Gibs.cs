/*
 * Defines Activate and Update, both with empty bodies.
 */
using System;
using UnityEngine;

[Serializable]
public class Gibs : MonoBehaviour
{
	public virtual void Activate()
	{
	}

	public virtual void Update()
	{
	}
}
