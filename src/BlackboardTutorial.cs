/*
 * Pauses the game on wake, swaps in the touchControls texture on the first click, then resumes
 * time and destroys itself on the next click.
 */
using UnityEngine;

[System.Serializable]
public class BlackboardTutorial : MonoBehaviour
{
	public Texture touchControls;
	public BlackboardTutorial()
	{
	}
	
	public virtual void Awake()
	{
		Time.timeScale = 0;
	}
	
	public virtual void Update()
	{
		if(Input.GetMouseButtonDown(0))
		{
			if(guiTexture.texture != touchControls) guiTexture.texture = touchControls;
			else 
			{
				Time.timeScale = 1;
				Destroy(this.gameObject);
			}
		}
	}
}
