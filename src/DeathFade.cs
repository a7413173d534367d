/*
 * Each frame, raises a GUI texture's alpha after DoFade and lowers it otherwise; at alpha 0.5 it
 * loads a death screen picked by the saved Resolution preference, then fades back out.
 */
using UnityEngine;

[System.Serializable]
public class DeathFade : MonoBehaviour {
    public bool fadingIn;
    public float fadeSpeed;
    
	public void DoFade(){
		fadingIn = true;
		var color = guiTexture.color;
		// Restarting at zero makes the scene load after 0.5/fadeSpeed seconds, e.g. 0.5 s at speed
		// 1.
		color.a = 0;
		guiTexture.color = color;
		
	}

	public void Update () {
		if(fadingIn){
			guiTexture.enabled = true;
			var alpha = guiTexture.color.a + Time.deltaTime * fadeSpeed;
			var color = guiTexture.color;
			color.a = alpha;
			guiTexture.color = color;
		}else{
			var alpha = guiTexture.color.a - Time.deltaTime * fadeSpeed;
			var color = guiTexture.color;
			color.a = alpha;
			guiTexture.color = color;
			if(guiTexture.color.a < 0) guiTexture.enabled = false;
		}
		
		if( guiTexture.color.a >= 0.5f){
			// With any other Resolution value no scene loads, but fading still reverses.
			if(PlayerPrefs.GetString("Resolution") == "480p")
				Application.LoadLevel("deathscreen 480p");
			if(PlayerPrefs.GetString("Resolution") == "720p")
				Application.LoadLevel("deathscreen");
			if(PlayerPrefs.GetString("Resolution") == "1080p")
				Application.LoadLevel("deathscreen 1080p");
			fadingIn = false;	
		}
	}
}
