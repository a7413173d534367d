/*
 * Serializable record of four float weapon settings, shaped like the grenade launcher's per-level
 * entries.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class AttributesLaser
{
    public float xpRequired;
    public float bulletSpeed;
    public float fireRate;
    public float inaccuracy;
}
