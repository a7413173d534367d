/*
 * Serializable pair of GUI textures: an icon and a green overlay.
 */
using UnityEngine;
[System.Serializable]
public class DeathScreenGUI {
public GUITexture icon;
public GUITexture green;
}
