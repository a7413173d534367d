/*
 * Forwards both forms of ApplyDamage it receives to the parent Enemy's DoDamage, unchanged.
 */
using System;
using UnityEngine;

[Serializable]
public class HitTrigger : MonoBehaviour
{
	public Enemy parent;

	public virtual void Start()
	{
	}

	public virtual void ApplyDamage(float damage)
	{
		parent.DoDamage(damage);
	}

	public virtual void ApplyDamage(int[] damage)
	{
		parent.DoDamage(damage);
	}
}
