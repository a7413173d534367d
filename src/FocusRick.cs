/*
 * Waits three seconds after start, then lowers the blurred texture's alpha at fadeSpeed per
 * second; rickSittingClear is not touched here.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class FocusRick : MonoBehaviour
{
	public GUITexture rickSittingBlur;
	public GUITexture rickSittingClear;
	public bool fadingOut;
	public float fadeSpeed;
	public FocusRick()
	{
	}
	
	public virtual IEnumerator Start()
	{
		yield return new WaitForSeconds(3);
		fadingOut = true;
	}
	
	public virtual void Update()
	{
		if(fadingOut)
		{
			// The last step is not clamped, so alpha can end slightly below zero.
			if(!(rickSittingBlur.color.a <= 0))
			{
				Color color = rickSittingBlur.color;
				color.a = (color.a - (Time.deltaTime * fadeSpeed));
				rickSittingBlur.color = color;
			}
		}
	}
}
