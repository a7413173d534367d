/*
 * Lowers this GUI texture's alpha by one sixth per second while fading is set; enabling the object
 * sets the flag again but does not reset alpha.
 */
using UnityEngine;

[System.Serializable]
public class SwipeGraphic : MonoBehaviour
{
	public bool fading;
	public SwipeGraphic()
	{
		fading = true;
	}
	
	public virtual void OnEnable()
	{
		fading = true;
	}
	
	public virtual void Update()
	{
		if(fading)
		{
			Color color = guiTexture.color;
			color.a = (color.a - (Time.deltaTime / 6));
			guiTexture.color = color;
		}
	}
}
