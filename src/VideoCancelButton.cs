/*
 * Mouse button that, on release over it, has VideoOptionsManager restore the values saved when the
 * panel opened, plays the click, and deactivates the panel.
 */
using UnityEngine;

[System.Serializable]
public class VideoCancelButton : MonoBehaviour
{
	public Texture[] states;
	public AudioClip scrollSound;
	public AudioSource audioComponent;
	public VideoOptionsManager videoPanel;
	public VideoCancelButton()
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
				// Puts curResolution, curDistortion and curDof back to the snapshot taken in
				// OnEnable.
				videoPanel.CancelOptions();
				audioComponent.PlayOneShot(scrollSound);
				videoPanel.gameObject.SetActiveRecursively(false);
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
