/*
 * Same fade as the buy fade, but at half alpha it loads the main menu scene matching the
 * Resolution preference (480p, 720p or 1080p) and then fades back out; any other value loads
 * nothing.
 */
using UnityEngine;

public class TransferFade : MonoBehaviour {
public bool fadingIn;
public float fadeSpeed;


/// <summary>
/// Started by Continue; Continue ignores input while this texture is enabled.
/// </summary>
public virtual void DoFade () {
	fadingIn = true;
	Color col = guiTexture.color;
	col.a = 0;
	guiTexture.color = col;
}
public virtual void Update () {
	if(fadingIn){
		guiTexture.enabled = true;
		Color col = guiTexture.color;
		col.a += Time.deltaTime * fadeSpeed;
		guiTexture.color = col;
	}
	else {
		Color col = guiTexture.color;
		col.a -= Time.deltaTime * fadeSpeed;
		guiTexture.color = col;
		if (guiTexture.color.a < 0) {
			guiTexture.enabled = false;
		}
	}
	if(guiTexture.color.a >= .5f){
		if(PlayerPrefs.GetString ("Resolution") == "480p"){
			Application.LoadLevel("Main Menu 480p");
		}
		if(PlayerPrefs.GetString ("Resolution") == "720p"){
			Application.LoadLevel("Main Menu 1");
		}
		if(PlayerPrefs.GetString ("Resolution") == "1080p"){
			Application.LoadLevel("Main Menu 1080p");
		}
		fadingIn = false;
	}
}
}
