/*
 * Holds a weapon's shop level and current price as inspector fields.
 */
using UnityEngine;

[System.Serializable]
public class WeaponShopDetails : MonoBehaviour {

public int level;
public int currentPrice;
}
