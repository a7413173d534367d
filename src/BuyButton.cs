/*
 * Three-state button: it shows states[0] when the pointer is off it, states[1] on hover and
 * states[2] while the left button is held, and a release over it plays scrollSound.
 */
using UnityEngine;

public class BuyButton : MonoBehaviour {
	public Texture[] states = new Texture[3];
	public AudioClip scrollSound;
	public AudioSource audioComponent;

	// Update is called once per frame
	public virtual void Update () {
		if(guiTexture.HitTest(Input.mousePosition)){
			guiTexture.texture = states[1];
			if(Input.GetMouseButtonUp (0)){
					audioComponent.PlayOneShot(scrollSound);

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
