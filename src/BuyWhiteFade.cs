/*
 * Fades a screen texture. DoFade restarts alpha at zero and raises it by fadeSpeed per second.
 * Once alpha reaches 0.5, scene 1 is loaded and the fade reverses, and the texture is hidden when
 * alpha drops below zero.
 */
using UnityEngine;

public class BuyWhiteFade : MonoBehaviour {
public bool fadingIn;
public float fadeSpeed;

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
		Application.LoadLevel(1);
		fadingIn = false;
	}
}
}
