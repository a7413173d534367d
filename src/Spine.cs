/*
 * Deactivates its own object tree 10 seconds after being enabled; disabling it first cancels that.
 */
using System;
using UnityEngine;

[Serializable]
public class Spine : MonoBehaviour
{
	public virtual void OnEnable()
	{
		Invoke("Disappear", 10f);
	}

	public virtual void OnDisable()
	{
		CancelInvoke("Disappear");
	}

	public virtual void Disappear()
	{
		gameObject.SetActiveRecursively(false);
	}
}
