/*
 * Touch button that lights its highlight when a touch begins over it and loads the scene at build
 * index levelIndex when the touch ends over it.
 */
using UnityEngine;

[System.Serializable]
public class PlayButton2 : MonoBehaviour
{
	public GUITexture selected;
	public int levelIndex;
	public PlayButton2()
	{
	}
	
	public virtual void Update()
	{
		for(int i = 0;
		i < Input.touchCount;
		i++)
		{
			if(guiTexture.HitTest(Input.GetTouch(i).position))
			{
				if(Input.GetTouch(i).phase == TouchPhase.Began) selected.enabled = true;
				if(Input.GetTouch(i).phase == TouchPhase.Canceled) selected.enabled = false;
				if(Input.GetTouch(i).phase == TouchPhase.Ended)
				{
					selected.enabled = false;
					Application.LoadLevel(levelIndex);
				}
			}
		}
	}
}
