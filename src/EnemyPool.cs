using UnityEngine;

/// <summary>
/// Fixed pool of enemies built once in Awake. Spawning reuses inactive ones instead of
/// instantiating new ones.
/// </summary>
public class EnemyPool : MonoBehaviour
{
	public int cache = 0;//number of of enemies
	public Transform enemy;
	public Transform restPoint;
	public Transform cleanUpParent;
	int index = 0;
	
	public Enemy[] enemyArray;
	int activeIndex = 0;
	Transform newEnemy;
	Transform thisEnemy;
		
	public UnityScript.Lang.Array enemiesAliveArray=new UnityScript.Lang.Array();
	public int enemiesAlive;
	public WaveManagerIPad waveManager;//stead of having to define waveinfo, as it has direct refernce to the waveninfo script;
	
	public void Awake ()
	{
		waveManager =(WaveManagerIPad) GameObject.Find("WaveManagement").GetComponent(typeof(WaveManagerIPad));
		
		// Pool size is fixed at cache. With cache 0 the pool is empty and both counters return 0.
		enemyArray= new Enemy[cache];
		for(int i=0; i < cache; i++)
		{
			//create the enemy
			newEnemy = (Transform)Instantiate(enemy, restPoint.position, Quaternion.identity);
			enemyArray[i] = (Enemy)newEnemy.GetComponent(typeof(Enemy));
			enemyArray[i].waveManager=waveManager;
			newEnemy.transform.parent = cleanUpParent;
			// Every pooled enemy starts inactive at restPoint, so inactive means free to spawn.
			newEnemy.gameObject.SetActiveRecursively(false);
				
		}
	}
	
	
	
	//=============count the number of active(living) enemies (this script could count the number of living enemies instead of the waveinfo script)========================   
	public void Update()
	{
		enemiesAlive=GetLivingEnemies();

	}



	//=============================================
	public int GetLivingEnemies()
	{		
		var counter=0;
		for(var i=0; i<enemyArray.Length; i++)
		{
			if (enemyArray[i].gameObject.active==true) counter++;
		}
		return counter;
	}
	//=============================================
	public int GetAvailableEnemies()
	{		
		var counter=0;
		for(var i=0; i<enemyArray.Length; i++)
		{
			if (enemyArray[i].gameObject.active==false) counter++;
		}
		return counter;
	}
	
	public bool possibleSequenceEnemy=true;

	/// <summary>
	/// Returns 1 on success and 0 when the current slot is still active, so callers can subtract it
	/// from their ammo. A busy slot is not skipped: the index stays put until that enemy is
	/// deactivated.
	/// </summary>
	public int Spawn (Vector3 spawnPosition)
	{
		if(enemyArray[activeIndex].gameObject.active == false)
		{			
			enemyArray[activeIndex].gameObject.SetActiveRecursively(true);
			
			// Only x and z come from spawnPosition; the enemy keeps its own height.
			enemyArray[activeIndex].transform.position = new Vector3(spawnPosition.x, enemyArray[activeIndex].transform.position.y, spawnPosition.z);
			enemyArray[activeIndex].Spawn();
			
			// Round-robin advance, e.g. with cache 20, index 19 wraps to 0.
			activeIndex = (activeIndex + 1) % cache;
			if (activeIndex >= cache)
			{
				activeIndex = 0;
			}
			return 1;
		}	
		else
		{
			return 0;
		}
	}
	//Called by forced spawns to record enemy spawn
	public Transform SpawnTransform (Vector3 spawnPosition)
	{
		if(enemyArray[activeIndex].gameObject.active == false)
		{			
			enemyArray[activeIndex].gameObject.SetActiveRecursively(true);
			
			enemyArray[activeIndex].transform.position = spawnPosition;
			
			enemyArray[activeIndex].Spawn();
			
			Transform spawnedEnemy = enemyArray[activeIndex].transform;
			activeIndex = (activeIndex + 1) % cache;
			if (activeIndex >= cache)
			{
				activeIndex = 0;
			}
			return spawnedEnemy;
		}	
		else
		{
			return null;
		}
	}
	
		//Called by forced spawns to record enemy spawn
	public Transform SpawnTransformAtArrayPoint (int point, Vector3 spawnPosition)
	{
		if(enemyArray[point].gameObject.active == false)
		{			
			enemyArray[point].gameObject.SetActiveRecursively(true);
			
			enemyArray[point].transform.position = spawnPosition;
			
			enemyArray[point].Spawn();
			
			return enemyArray[point].transform;
		}	
		else
		{
			return null;
		}
	}
	
	public void Main(){}
}
