/*
 * Three-state button with idle, hover and pressed textures; releasing the left mouse button over
 * it plays scrollSound and loads the "Main Menu 1" scene.
 */
using UnityEngine;

public class ContinueButton : MonoBehaviour {
	public Texture[] states = new Texture[3];
	public AudioClip scrollSound;
	public AudioSource audioComponent;

	// Update is called once per frame
	public virtual void Update () {
		if(guiTexture.HitTest(Input.mousePosition)){
			guiTexture.texture = states[1];
			if(Input.GetMouseButtonUp (0)){
					audioComponent.PlayOneShot(scrollSound);
					Application.LoadLevel("Main Menu 1");
			}
			if(Input.GetMouseButton (0)){
				guiTexture.texture = states[2];
			}
		}
		else {
			guiTexture.texture = states[0];
		}
		
	}
}
