/*
 * Turns the depth-of-field effect off when dof is 1 or the map is 0, and on when dof is 2 on any
 * other map; other dof values leave the scene setting alone.
 */
using System;
using UnityEngine;

[Serializable]
public class DepthofFieldOptions : MonoBehaviour
{
	public MonoBehaviour depthOfField;

	public virtual void Awake()
	{
		if (PlayerPrefs.GetInt("dof") == 1 || PlayerPrefs.GetInt("Map") == 0)
		{
			depthOfField.enabled = false;
		}
		if (PlayerPrefs.GetInt("dof") == 2 && PlayerPrefs.GetInt("Map") != 0)
		{
			depthOfField.enabled = true;
		}
	}
}
