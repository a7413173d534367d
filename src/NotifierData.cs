/*
 * Serializable pairing of an Animation with its GUITexture icon.
 */
using UnityEngine;

[System.Serializable]
public class NotifierData  {
public Animation animation;
public GUITexture iconGUI;
}
