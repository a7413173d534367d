/*
 * Mouse button that, on release over it, applies the chosen resolution and stores the distortion
 * and depth-of-field settings through VideoOptionsManager, then hides the panel and plays the
 * click.
 */
using UnityEngine;

[System.Serializable]
public class VideoOKButton : MonoBehaviour
{
	public Texture[] states;
	public AudioClip scrollSound;
	public AudioSource audioComponent;
	public VideoOptionsManager videoPanel;
	public VideoOKButton()
	{
		states = (new Texture[3]);
	}
	
	public virtual void Update()
	{
		if(guiTexture.HitTest(Input.mousePosition))
		{
			guiTexture.texture = states[1];
			if(Input.GetMouseButtonUp(0))
			{
				// Choices take effect only here; the arrow buttons only change the indices.
				videoPanel.ApplyChanges();
				videoPanel.gameObject.SetActiveRecursively(false);
				audioComponent.PlayOneShot(scrollSound);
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
