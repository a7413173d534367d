/*
 * Mouse button that either skips or submits scores through NewScores, depending on skip, then
 * starts the XP bar counting. Escape calls Skip on every frame it is held, whether or not the
 * button is hovered.
 */
using UnityEngine;

[System.Serializable]
public class SubmitButton : MonoBehaviour
{
	public Texture[] states;
	public AudioClip scrollSound;
	public AudioSource audioComponent;
	public NewScores hs;
	public bool skip;
	public XPBarIncrease xpIncrease;
	public SubmitButton()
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
				if(skip) hs.Skip();
				else hs.Submit();
				xpIncrease.StartCounting();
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
		if(Input.GetKey(KeyCode.Escape)) hs.Skip();
	}
}
