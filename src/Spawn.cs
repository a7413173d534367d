using UnityEngine;
using System.Collections;

	public class Spawn : MonoBehaviour
	{
		//Adjust these to see the change
		public EnemyPool enemies;
		public float spawnInterval; //Spawning will occur about every this second
		public int ammo; //The amount of enemies to spawn before death
		public SpawnType spawnType=SpawnType.Regular;
		public bool paused; //Check if we pause
		public Transform waveManager;
		public Spawn mySpawn;
		
		float lastSpawn; //Internal tracking to base our delay on
	
		//A radius to distribute our spawn points randomly based on our position (less visual clutter if many of these)
		public float radius;
		public int clumpAmount=2;
		public GameObject[] alternateSpawns; //A list of gameobject to use as random positions when a spawn is activated.
		public int[] mapsOmitted; //Maps that this spawn will be omitted from
		public bool omitted;
		/// <summary>
		/// Waits one second before collecting the tagged spawns and checking the map list. omitted
		/// is only ever set here, never cleared.
		/// </summary>
		public IEnumerator Start ()
		{
			yield return new WaitForSeconds (1f);
			alternateSpawns = GameObject.FindGameObjectsWithTag("Spawn");//prepare an array of spawns to use for randome spawn locations
			if(mapsOmitted.Length > 0)//if it's length is 0 then it won;t execute this code
			{
				foreach(int i in mapsOmitted)//iterate through the array to disable this spawn is necessary
				{
					//if the current map id is in the list of id omitted by this spawn, then omit it
					if(PlayerPrefs.GetInt("Map")==i) omitted=true;
				}
			}
		}
		
		public void OnDrawGizmosSelected ()
		{
			Gizmos.color = Color.yellow;
			Gizmos.DrawSphere(transform.position, radius);
		}
		
		public void SpawnEnemy () //Where we do the work of spawning
		{		
			// ammo is checked once here, so a clump can take it below zero. An omitted spawn still
			// runs but never calls the pool, so its ammo never changes.
			if(!paused && ammo > 0) //If we don't pause we can execute this block, if we're out of ammo we shouldn't spawn anymore
			{
	            //decide on the a spawn point, it's either a random point inside the spawn's range OR at one of the alternate spawns
	            Vector3 randomPosition;//create the position 
	            //if alternateSpawns.Length is zero then we must use our default random spawn location vector
	            if(alternateSpawns.Length==0)randomPosition=transform.position + (Random.insideUnitSphere * 2);
	            else //else we use a random alternate spawn position
	            randomPosition=alternateSpawns[Random.Range(0, alternateSpawns.Length)].transform.position;
	            
	            
				// The height is flattened. The pool keeps each enemy's own y anyway.
				randomPosition.y=0;
				Vector3 directionToMe = transform.position - randomPosition;//a vector 3 for the direction to me
				//The squared distance removes the use of a squarroot during calculation, thus optimising it fractionally.
				if( directionToMe.sqrMagnitude < Mathf.Pow(radius, 2)) // if the random position lies inside the raduis circle of the spawn then we must change it, otherwise, random position is fine
				randomPosition = transform.position - directionToMe.normalized * radius;// move the randomPosition along this vector to the radius of the spawn, in other words, it will now lie on its edge
				
				//a regular spawn, so just spawn a single enemy... different from the regular spawn type is a "clump" spawnt ype, this spawn type will spawn a clump of enemies
				if(spawnType==SpawnType.Regular)
				{
					//use the value returned by "spawn" to minus/refund our amunition (we cannot predecit if will spawn at the point chosen so we cannot automatically minus ammo just yet)
					if(!omitted)ammo-=enemies.Spawn(randomPosition);//spawn a regular enemy
				}
				else //else we have a ClumpType spawn, so we must spawn a bag of enemies
				{
					
					// Integer share of the pool, e.g. cache 30 and clumpAmount 2 give 15.
					int enemiesToSpawn=enemies.cache/clumpAmount;//spawn a share of all possible enemies
					
					// The batch runs only if strictly more enemies are free than it needs.
					// Otherwise this call spawns nothing.
					if(enemiesToSpawn < enemies.GetAvailableEnemies())//is there enough available enemies to spawn a batch?...
					{
						for(int i=0; i<enemiesToSpawn; i++)
						{
							Vector3 tempPoint;
							// The spread has height too, but the pool ignores y.
							tempPoint=Random.insideUnitSphere*3;//a 3 meter radius for spread
							tempPoint+=randomPosition;
														
							//now spawn an enemy to the erroneous position
							if(!omitted)ammo-=enemies.Spawn(tempPoint);
						}
					}
				
				}
			
			}//end of !paused
		}	
		
		/// <summary>
		/// Bypasses paused, ammo and omitted, and places the enemy at the exact position, including
		/// height.
		/// </summary>
		public Transform ForceSpawn(int i, Vector3 pos)//call this to force a spawn with certain data
		{
			return enemies.SpawnTransformAtArrayPoint(i, pos);
		}
		
		//This could be in our update (along with AI) or it would be reasonable to create our own timer as well instead of coroutine
		public void Update ()
		{		
			if(Time.time > spawnInterval + lastSpawn) //Checks if enough time has passed since last spawning, and if we're not paused
			{
				if(!paused)lastSpawn = Time.time; //Reset so we can respawn later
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
		
		public void Awake(){
			// The first call comes after one interval. Pausing only skips the body of SpawnEnemy;
			// the repeat keeps firing.
			InvokeRepeating("SpawnEnemy", spawnInterval, spawnInterval);
		}
	}
