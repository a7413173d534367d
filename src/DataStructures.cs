//****PlaceHolderAreaUntiliPadScriptsAreDesignedFrommScratch****** DO NOT UPDATE WITHOUT BECOMING 
//**** A MEMBER OF THE GLOBAL CREATIVE CIRCLE*********
using UnityEngine;

/// <summary>
/// Serializable so Unity shows and saves these in the inspector as part of the owning component.
/// </summary>
[System.Serializable]//type spawns and their repsective parameters
public class EnemyTypeData
{
    public int difficulty;	
	public int mutation;
	public Spawn[] types;
}
	
	
[System.Serializable]//An array of data containing the amount of enemies to spawn in a wae, the type of enemy, the reference to the enemy, and data to use when spawning the enemy
public class AllWaveData
{
    public EnemyWaveData[] enemies;
    /// <summary>
    /// Default of 1000 unless set in the inspector.
    /// </summary>
    public int endPoints = 1000;	
}


/// <summary>
/// amount is the count for this entry, and spawnType defaults to Regular.
/// </summary>
[System.Serializable]//contrains the amount an enemy wil spawn, the refernce to the enemy, the spawntype to use, and the spawn speed
public class EnemyWaveData
{
    public int amount;	
	public WaveSpawnType spawnType=WaveSpawnType.Regular;
	public float spawnSpeed;
	public Spawn enemy;
}


//!!!!!!!!!!!!!!!modifying the following for a speedy port
[System.Serializable]//this part is port specific, becomes seperate optional class
public class SpecialWaveData
{
	public PilgrimWaveData pilgrims;
	public LaserWaveData laserGuys;
}


/// <summary>
/// on switches this group; amount and the Spawn reference define it.
/// </summary>
[System.Serializable]
public class LaserWaveData
{
	public bool on;
	public int amount;
	public Spawn enemy;//scrap the extra data like spawnSpeed, seems unnecessary sice DistributeLaserGuys() uses percentage tot otal enemies and not cooldown... also DistributeLaserGuys uses the array for the enmy and so spawnspeed is useless

}


/// <summary>
/// on switches this group; spawnType defaults to Regular.
/// </summary>
[System.Serializable]
public class PilgrimWaveData
{
	public bool on;
	public int amount;
	public WaveSpawnType spawnType=WaveSpawnType.Regular;//scrap the following extra data becasue the waves 19 and 20 (where pilgrims re spawnied) are always immediate,
	//always in pairs (or joint triplets.. pairs of tobatons with a wtino) always with one spawn speed (very fast for wave 19 a bit slower for wave 20) always the stupid pilgrim and if you want another enemy, add it in with vlaire port, the pilgrim culture script only uses the struct array for the enemy reference to the gameobject
	public float spawnSpeed;
	public Spawn enemy;
}
