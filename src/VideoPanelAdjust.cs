/*
 * Arrow button for one row of the video panel: on release over it, steps that row forward when
 * right is set or backward otherwise, then plays the click. Right is the default.
 */
using UnityEngine;

[System.Serializable]
public class VideoPanelAdjust : MonoBehaviour
{
	public Texture[] states;
	public AudioClip scrollSound;
	public AudioSource audioComponent;
	public VideoOptionsManager videoPanel;
	public int row;
	public bool right;
	public VideoPanelAdjust()
	{
		states = (new Texture[3]);
		right = true;
	}
	
	public virtual void Update()
	{
		if(guiTexture.HitTest(Input.mousePosition))
		{
			guiTexture.texture = states[1];
			if(Input.GetMouseButtonUp(0))
			{
				if(right) videoPanel.GoNext(row);
				else videoPanel.GoPrevious(row);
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
