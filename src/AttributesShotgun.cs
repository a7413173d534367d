/*
 * Per-level shotgun stats, read by Shotgun at index currentLevel minus one.
 */
using UnityEngine;

[System.Serializable]
public class AttributesShotgun {

public int xpRequired;
public float reloadTime;
public int clipSize;
public float inaccuracy;
public int pellets;
public float fireRate;
}
