/*
 * White overlay flash: DoFade sets alpha to zero and starts raising it at fadeSpeed per second;
 * once alpha reaches 0.5 it turns and falls back at the same rate. Other scripts read fadingIn and
 * the alpha to time their own steps.
 */
using UnityEngine;

[System.Serializable]
public class WhiteFade : MonoBehaviour
{
	public bool fadingIn;
	public float fadeSpeed;
	public GUIText texty;
	public WhiteFade()
	{
	}
	
	public virtual void DoFade()
	{
		fadingIn = true;
		Color color = guiTexture.color;
		color.a = 0;
		guiTexture.color = color;
	}
	
	public virtual void Update()
	{
		if(fadingIn)
		{
			guiTexture.enabled = true;
			Color color = guiTexture.color;
			color.a = (color.a + (Time.deltaTime * fadeSpeed));
			guiTexture.color = color;
		}
		else 
		{
			Color color = guiTexture.color;
			color.a = (color.a - (Time.deltaTime * fadeSpeed));
			guiTexture.color = color;
		}
		if(guiTexture.color.a >= 0.5f) fadingIn = false;
	}
}
