/*
 * One upgrade level's XP threshold, bullet speed, fire rate and spread.
 */
using System;
using UnityEngine;

[Serializable]
public class AttributesSMG
{
	public float xpRequired;
	public float bulletSpeed;
	public float fireRate;
	public float inaccuracy;
}
