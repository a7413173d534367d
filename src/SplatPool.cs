using UnityEngine;

/// <summary>
/// Splat pool. Unlike EnemyPool, Spawn never checks whether a slot is active, so once all are in
/// use the next call reuses a live splat and restarts it.
/// </summary>
public class SplatPool : MonoBehaviour
{
	public int cache = 0;
	public EnemySplat splat;
	public Transform restPoint;
	public Transform cleanUpParent;
	int index = 0;
	
	EnemySplat[] splatArray;
	int activeIndex = 0;

	EnemySplat newSplat;
	EnemySplat thisSplat;
	
	public bool staticSplats;
	
	
	//Create the pool on start, and store all splats in the array 
	public void Start ()
	{
		splatArray = new EnemySplat[cache];

		for(var i=0; i < cache; i++)
		{
			newSplat = (EnemySplat)Instantiate(splat, restPoint.position, splat.transform.rotation);
			splatArray[i] = newSplat;	
			newSplat.transform.parent = cleanUpParent;
			newSplat.gameObject.active = false;
		}
	}
	
	public void Spawn(Vector3 spawnPosition, float size, float soundVolume)
	{	
		if (staticSplats)//and ofcourse your gore setting is off
		{
			// Static splats appear only when the stored Gore setting is 0. Otherwise nothing
			// spawns and the index does not advance.
			if(PlayerPrefs.GetInt("Gore")==0)
			{
				// Activation comes before Spawn so the splat's Update runs its animation.
				splatArray[activeIndex].gameObject.SetActiveRecursively(true);//reactivate gameobject				
				//setup the gameobject before spawning (size increment, position increment, eulerAngles
				splatArray[activeIndex].transform.localScale = new Vector3(size,size,size);//set its size				
				splatArray[activeIndex].transform.position = spawnPosition;//set its position				
				splatArray[activeIndex].Spawn(soundVolume);//spawn it, passing it the value of the volume				
					// Integer overload, so the yaw is a whole degree from 0 to 359.
					var random=Random.Range(0,360);//turn it at a random angle
				var tempRotation=splatArray[activeIndex].transform.eulerAngles;
				tempRotation.y=random;
				splatArray[activeIndex].transform.eulerAngles=tempRotation;
				
				// Round-robin, e.g. with cache 10, index 9 wraps to 0.
				activeIndex = (activeIndex + 1) % cache;//this spawns and old splat
				if (activeIndex >= cache)
				{
					activeIndex = 0;
				}
			}
		}
		else//just spawn it normally (this is for enemies.. no point putting in their bodies in all this stuff)
		{
				splatArray[activeIndex].gameObject.SetActiveRecursively(true);//reactivate gameobject				
				//setup the gameobject before spawning (size increment, position increment, eulerAngles
				splatArray[activeIndex].transform.localScale = new Vector3(size,size,size);//set its size				
				splatArray[activeIndex].transform.position = spawnPosition;//set its position				
				splatArray[activeIndex].Spawn(soundVolume);//spawn it, passing it the value of the volume				
					var random=Random.Range(0,360);//turn it at a random angle
				var tempRotation=splatArray[activeIndex].transform.eulerAngles;
				tempRotation.y=random;
				splatArray[activeIndex].transform.eulerAngles=tempRotation;
			activeIndex = (activeIndex + 1) % cache;//this spawns and old splat
			if (activeIndex >= cache)
			{
				activeIndex = 0;
			}	
		}
	}
	
	public void Main(){}
}
