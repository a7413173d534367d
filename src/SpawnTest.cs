using UnityEngine;

//Spawning script, at some given interval, and with a set of objects, we'll spawn an enemy at a given location or a random one
public class SpawnTest : MonoBehaviour
{
	//Adjust these to see the change
	public EnemyPool enemies;
	public Enemy enemyScript;
	public float spawnInterval; //Spawning will occur about every this second
	public int ammo; //The amount of enemies to spawn before death
	public SpawnType2 spawnType=SpawnType2.Regular;
	public bool paused; //Check if we pause
	public Transform waveManager;
	public Spawn mySpawn;
	
	int spawnTypeId=1;
	float lastSpawn; //Internal tracking to base our delay on

	//A radius to distribute our spawn points randomly based on our position (less visual clutter if many of these)
	public float radius;
	public int clumpAmount=2;

	public void OnDrawGizmosSelected ()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawSphere(transform.position, radius);
	}
	
	/// <summary>
	/// Only the Regular type spawns here; any other spawn type does nothing.
	/// </summary>
	public void SpawnEnemy () //Where we do the work of spawning
	{		
		if(!paused) //Checks if we're not paused, if we're not let's proceed to spawn
		{
			// Random point within 2 units before the radius push-out, e.g. with radius 5 a point 1
			// unit away ends 5 units away.
			var randomPosition = transform.position + (Random.insideUnitSphere * 2); //Random points so if there's many spawn, they won't all spawn at the same place
			randomPosition.y = 0;
			Vector3 directionToMe = transform.position - randomPosition;
			if( directionToMe.sqrMagnitude < Mathf.Pow(radius, 2))
			randomPosition = transform.position - directionToMe.normalized * radius;// move the randomPosition along this vector to the radius of the spawn, so it will now lie on its edge
			
			
			// ammo drops by 1 only when the pool actually spawned an enemy.
			if(spawnType==SpawnType2.Regular) ammo -= enemies.Spawn(randomPosition); 
				
		
		}//end of !paused
	}
	
	//This could be in our update (along with AI) or it would be reasonable to create our ghavn timer as well instead of coroutine
	public void Update ()
	{		
		// While paused, lastSpawn is not reset, so after ContinueSequence the next frame spawns at
		// once if the interval has passed.
		if(Time.time > spawnInterval + lastSpawn) //Checks if enough time has passed since last spawning, and if we're not paused
		{
			if(!paused){ SpawnEnemy(); //After enough time has passed, lets spawn
			lastSpawn = Time.time;} //Reset so we can respawn later
		}		
	}
	
	public void PauseSequence () //Call this to tell all spawn points to pause spawning
	{
		paused = true; //Check is in update
	}
	
	public void ContinueSequence ()	//Call this to for all spawn points to resume spawning
	{
		paused = false; //Check is in update
	}
	
	public void SetSpawnType(int id) //A public function to set the type of spawn
	{
		spawnTypeId=id;
	}
	public void Main(){}
}
