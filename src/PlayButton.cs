/*
 * Mouse button with normal, hover and pressed textures. Releasing over it while the white fade is
 * idle starts the fade, plays the click, and destroys itself and the back button.
 */
using UnityEngine;

[System.Serializable]
public class PlayButton : MonoBehaviour
{
	public Texture[] states;
	public AudioClip scrollSound;
	public AudioSource audioComponent;
	public WhiteFade fade;
	public GameObject backButton;
	public PlayButton()
	{
		states = (new Texture[3]);
	}
	
	public virtual void Update()
	{
		if(guiTexture.HitTest(Input.mousePosition))
		{
			guiTexture.texture = states[1];
			// Checking fadingIn stops a release during a running fade from restarting it.
			if((Input.GetMouseButtonUp(0) && !fade.fadingIn))
			{
				fade.DoFade();
				audioComponent.PlayOneShot(scrollSound);
				Destroy(this.gameObject);
				Destroy(backButton);
			}
			if(Input.GetMouseButton(0))
			{
				guiTexture.texture = states[2];
			}
		}
		else
		{
			guiTexture.texture = states[0];
		}
	}
}
