/*
 * After timeToWait seconds, lowers this GUI texture's alpha at fadeSpeed per second until it
 * reaches zero or just below.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class RedText : MonoBehaviour
{
	public float timeToWait;
	public float fadeSpeed;
	public bool fadingOut;
	public RedText()
	{
	}
	
	public virtual IEnumerator Start()
	{
		yield return new WaitForSeconds(timeToWait);
		fadingOut = true;
	}
	
	public virtual void Update()
	{
		if(fadingOut)
		{
			if(!(guiTexture.color.a <= 0))
			{
				Color color = guiTexture.color;
				color.a = (color.a - (Time.deltaTime * fadeSpeed));
				guiTexture.color = color;
			}
		}
	}
}
