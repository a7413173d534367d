/*
 * Serializable record holding one item's display data, lock overlay and required level.
 */
using UnityEngine;

[System.Serializable]
public class Item{
	public string name;
	public string description;
	public Texture image;
	public GUITexture lockedGUI;
	public int levelRequired;
	public int id;
}
