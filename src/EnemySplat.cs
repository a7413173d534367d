using UnityEngine;

public class EnemySplat : MonoBehaviour
{	
	public Renderer myRenderer;
	
	public Color myColor;
	public bool animate=true;
	float lastShot = -10;
	public void Spawn(float volume)//spawn the normal splat
	{
		if(animate)
		{
			myRenderer.material.color = myColor;
		}
		else
		{
			CancelInvoke("DeleteSplat");
			// Cancel first so a reused splat restarts its 15 second timer instead of an earlier
			// delete firing early.
			Invoke("DeleteSplat",15f);//schedule teh splat to auto destroy
		}
		audio.volume=volume;
		audio.Play();
		
		Color tempColor = myRenderer.material.color;
		tempColor.a = 1f;
		myRenderer.material.color = tempColor;
	}
	
	public void Update()
	{
		if(animate)
		{
			// lastShot starts at -10 so the first frame advances at once. Eight steps of 0.125
			// reach exactly 1, about 0.24 seconds, and then the splat is reset and hidden.
			if(Time.time > 0.03f + lastShot)
			{		
				Vector2 tempOffset = myRenderer.material.mainTextureOffset;
				tempOffset.x += 0.125f;//increment the texture splat
				myRenderer.material.mainTextureOffset = tempOffset;
				lastShot = Time.time;
			}
		   if(myRenderer.material.mainTextureOffset.x >= 1)DeleteSplat();
		}
	}
	
	//The following function deletes the texture animation splat once it has complete and makes the gameobject inactive
	public void DeleteSplat()
	{
		Vector2 tempOffset = myRenderer.material.mainTextureOffset;
		tempOffset.x = 0;
		myRenderer.material.mainTextureOffset = tempOffset;
		gameObject.SetActiveRecursively(false);
	}
	
	public void Main(){
		}

}
