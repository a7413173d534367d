/*
 * Drives wave progression: Start waits four seconds, finds spawn and walk-to points by object name
 * and, in wave mode, starts the first wave. NewWave raises the level, pauses every enemy sequencer
 * and resumes random waves from that level's tier, or on every fourth wave runs a special wave
 * with box runners, pilgrims or laser guys. Update counts living enemies across the pools and ends
 * the wave through waveComplete once none remain or the 30-second timer runs out.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class WaveManagerIPad : MonoBehaviour
{
	public virtual void Awake()
	{
	}

	public virtual void Main()
	{
	}

	/// <summary>
	/// Unity overwrites these defaults with the serialized inspector values for public fields.
	/// </summary>
	public WaveManagerIPad()
	{
		laserSpawns = new Transform[3];
		laserWalkToPoints = new Transform[3];
		gameplayType = GameplayType.survival;
		wavesUntilSpecial = 2;
		allEnemiesArray = new UnityScript.Lang.Array();
		spawnPoints = new Transform[4];
		endPoints = new Transform[4];
		perfectWave = true;
		waveTimeRemaining = 30f;
		forceNextWaveTime = 240f;
	}

	public virtual System.Collections.IEnumerator Start()
	{
		// Allocates 1024 arrays of 1024 bytes, drops them and forces a collection before setup.
		object[] memory = new object[1024];
		while (true)
		{
			var i = 0;
			for (; i < 1024; i++)
			{
				memory[i] = new byte[1024];

			}
			memory = null;
			GC.Collect();
			// Integer Range excludes the upper bound, so the modulus is 3, 4 or 5; this runs
			// before the first Update, which divides by it.
			bonusCrateModulus = UnityEngine.Random.Range(3, 6);
			canSendNewWave = false;
			yield return new WaitForSeconds(4f);

			// These names must exist in the scene when the wait ends, or Find returns null and the
			// Transform access throws.
			laserSpawns[0] = GameObject.Find("LaserGuySpawn1").transform;
			laserSpawns[1] = GameObject.Find("LaserGuySpawn2").transform;
			laserSpawns[2] = GameObject.Find("LaserGuySpawn3").transform;

			laserWalkToPoints[0] = GameObject.Find("LaserGuyWalkTo1").transform;
			laserWalkToPoints[1] = GameObject.Find("LaserGuyWalkTo2").transform;
			laserWalkToPoints[2] = GameObject.Find("LaserGuyWalkTo3").transform;

			spawnPoints[0] = GameObject.Find("BoxRunnerSpawn1").transform;
			spawnPoints[1] = GameObject.Find("BoxRunnerSpawn2").transform;
			spawnPoints[2] = GameObject.Find("BoxRunnerSpawn3").transform;
			spawnPoints[3] = GameObject.Find("BoxRunnerSpawn4").transform;
			endPoints[0] = GameObject.Find("BoxRunnerEnd1").transform;
			endPoints[1] = GameObject.Find("BoxRunnerEnd2").transform;
			endPoints[2] = GameObject.Find("BoxRunnerEnd3").transform;
			endPoints[3] = GameObject.Find("BoxRunnerEnd4").transform;
			canSendNewWave = true;

			if (gameplayType == GameplayType.wave)
				StartCoroutine(NewWave());

			yield break;
		}
	}

	public virtual void Update()
	{
		// The streak is cleared on any frame where the current wave is not perfect.
		if (!perfectWave)
		{
			consecutivePerfectWaves = 0;
		}

		// Timeout path: ends the wave without counting toward the perfect streak; waveInProgress
		// going false stops it repeating.
		if (waveTimeRemaining < 0 && waveInProgress)
		{
			StartCoroutine(waveComplete.Go(curEndPoints, perfectWave));
			GC.Collect();
			canSendNewWave = false;
			waveInProgress = false;
		}

		waveTimeRemaining -= Time.deltaTime;

		livingEnemies = 0;
		foreach (EnemyPool pool in allEnemyPools)
			livingEnemies += pool.enemiesAlive;

		livingEnemiesGUI.text = livingEnemies.ToString();

		// bonusCrateDetector is 0 when level is a multiple of the modulus, e.g. level 8 with
		// modulus 4.
		bonusCrateDetector = level % bonusCrateModulus;
		wavesUntilSpecial = level % 4;

		// canSendNewWave is armed only once an enemy is seen alive, so a wave whose enemies have
		// not spawned yet is not judged finished at zero.
		if (livingEnemies > 0 && !canSendNewWave)
			canSendNewWave = true;

		if (livingEnemies <= 0 && canSendNewWave && waveInProgress)
		{
			// Level 0 has nothing to score, so only the flags are reset.
			if (level > 0)
			{
				StartCoroutine(waveComplete.Go(curEndPoints, perfectWave));
				if (perfectWave == true)
				{
					consecutivePerfectWaves++;
				}
			}

			GC.Collect();
			waveInProgress = false;
			canSendNewWave = false;
		}
	}

	public virtual System.Collections.IEnumerator NewWave()
	{
		waveTimeRemaining = 30f;
		perfectWave = true;
		forceNextWaveTime = 240f;
		shotsFired = 0f;
		shotsHit = 0f;
		openingShop = false;
		canSendNewWave = false;
		yield return new WaitForSeconds(0.2f);

		//level
		level++;
		waveInProgress = true;

		//disable all enemy sequencers
		// Every sequencer is paused first, so only the sequences chosen below resume.
		foreach (AllWaveData i in waves)
		{
			foreach (EnemyWaveData j in i.enemies)
				j.enemy.PauseSequence();
		}

		noticeQueue.AddToQueue(newWaveNote, level);

		// Update computes this as level % 4 before the increment above, since the coroutine
		// resumes after Update, so going from level 3 to 4 it is 3 and wave 4 is special.
		if (wavesUntilSpecial < 3)
		{
			if (level > 12)
			{
				// Above level 12 four random picks are resumed together; the same wave may be
				// picked twice.
				DecideNextWave();
				DecideNextWave();
				DecideNextWave();
				DecideNextWave();
			}
			else
				DecideNextWave();

			justHadSpecialWave = false;
		}

		//special wave every X waves
		else
		{
			justHadSpecialWave = true;
			SpawnBoxRunner(alertArrow);
			if (multiplayer)
				SpawnBoxRunner(alertArrow2);

			//chose special wave
			int randSpecial = UnityEngine.Random.Range(0, specialWaves.Length);
			SpecialWaveData tempSpecial = null;
			// Map 2 picks a random special wave, map 1 always the second entry, map 0 a regular
			// wave instead; any other value spawns only box runners.
			if (PlayerPrefs.GetInt("Map") == 2)
				tempSpecial = specialWaves[randSpecial];
			if (PlayerPrefs.GetInt("Map") == 1)
				tempSpecial = specialWaves[1];
			if (PlayerPrefs.GetInt("Map") == 0)
				DecideNextWave();

			//pilgrim?
			if (tempSpecial != null && tempSpecial.pilgrims.on)
			{
				tempSpecial.pilgrims.enemy.spawnType = SpawnType.Regular;
				tempSpecial.pilgrims.enemy.spawnInterval = tempSpecial.pilgrims.spawnSpeed;
				tempSpecial.pilgrims.enemy.ammo = tempSpecial.pilgrims.amount;
				tempSpecial.pilgrims.enemy.ContinueSequence();
			}

			//laser man?
			if (tempSpecial != null && tempSpecial.laserGuys.on)
			{
				// Laser-guy waves also resume a regular wave; each laser guy then gets the walk-to
				// point matching its spawn index, and an amount outside 1 to 3 spawns none.
				DecideNextWave();
				//basic one?
				if (tempSpecial.laserGuys.amount == 1)
					tempSpecial.laserGuys.enemy.ForceSpawn(0, laserSpawns[1].position).SendMessageUpwards("UpdateWalkToPosition", laserWalkToPoints[1].position);

				//multiple
				if (tempSpecial.laserGuys.amount == 2)
				{
					tempSpecial.laserGuys.enemy.ForceSpawn(0, laserSpawns[0].position).SendMessageUpwards("UpdateWalkToPosition", laserWalkToPoints[0].position);
					tempSpecial.laserGuys.enemy.ForceSpawn(1, laserSpawns[2].position).SendMessageUpwards("UpdateWalkToPosition", laserWalkToPoints[2].position);
				}

				if (tempSpecial.laserGuys.amount == 3)
				{
					tempSpecial.laserGuys.enemy.ForceSpawn(0, laserSpawns[0].position).SendMessageUpwards("UpdateWalkToPosition", laserWalkToPoints[0].position);
					tempSpecial.laserGuys.enemy.ForceSpawn(1, laserSpawns[1].position).SendMessageUpwards("UpdateWalkToPosition", laserWalkToPoints[1].position);
					tempSpecial.laserGuys.enemy.ForceSpawn(2, laserSpawns[2].position).SendMessageUpwards("UpdateWalkToPosition", laserWalkToPoints[2].position);
				}
			}
		}
	}

	public virtual void DecideNextWave()
	{
		int randChosenWave = 0;
		// With ascending thresholds exactly one tier matches; level 0 matches none and resumes
		// nothing.
		if (level >= 1 && level < mediumWavesStart)
		{
			// Easy waves use only the first three entries (indices 0 to 2), whatever the array
			// length.
			randChosenWave = Mathf.RoundToInt(UnityEngine.Random.Range(0, 3));
			Debug.Log((level).ToString() + " Easy");
			foreach (EnemyWaveData k in easyWaves[randChosenWave].enemies)
			{
				// Copies the spawn settings into the enemy sequencer, then resumes it; a spawn
				// type other than Regular or Clump leaves the sequencer's type unchanged.
				if (k.spawnType == WaveSpawnType.Regular)
					k.enemy.spawnType = SpawnType.Regular;
				if (k.spawnType == WaveSpawnType.Clump)
					k.enemy.spawnType = SpawnType.Clump;
				k.enemy.spawnInterval = k.spawnSpeed;
				k.enemy.ammo = k.amount;
				k.enemy.ContinueSequence();
			}
			// Every tier sets the same 250, which Update passes to waveComplete when the wave
			// ends.
			curEndPoints = 250;
		}

		if (level >= mediumWavesStart && level < hardWavesStart)
		{
			Debug.Log((level).ToString() + " Medium");
			randChosenWave = Mathf.RoundToInt(UnityEngine.Random.Range(0, mediumWaves.Length));
			foreach (EnemyWaveData k in mediumWaves[randChosenWave].enemies)
			{
				if (k.spawnType == WaveSpawnType.Regular)
					k.enemy.spawnType = SpawnType.Regular;
				if (k.spawnType == WaveSpawnType.Clump)
					k.enemy.spawnType = SpawnType.Clump;
				k.enemy.spawnInterval = k.spawnSpeed;
				k.enemy.ammo = k.amount;
				k.enemy.ContinueSequence();
			}
			curEndPoints = 250;
		}

		if (level >= hardWavesStart && level < impossibleWavesStart)
		{
			Debug.Log((level).ToString() + " Hard");
			randChosenWave = Mathf.RoundToInt(UnityEngine.Random.Range(0, hardWaves.Length));
			foreach (EnemyWaveData k in hardWaves[randChosenWave].enemies)
			{
				if (k.spawnType == WaveSpawnType.Regular)
					k.enemy.spawnType = SpawnType.Regular;
				if (k.spawnType == WaveSpawnType.Clump)
					k.enemy.spawnType = SpawnType.Clump;
				k.enemy.spawnInterval = k.spawnSpeed;
				k.enemy.ammo = k.amount;
				k.enemy.ContinueSequence();
			}
			curEndPoints = 250;
		}

		if (level >= impossibleWavesStart)
		{
			Debug.Log((level).ToString() + " Impossible");
			randChosenWave = Mathf.RoundToInt(UnityEngine.Random.Range(0, impossibleWaves.Length));
			foreach (EnemyWaveData k in impossibleWaves[randChosenWave].enemies)
			{
				if (k.spawnType == WaveSpawnType.Regular)
					k.enemy.spawnType = SpawnType.Regular;
				if (k.spawnType == WaveSpawnType.Clump)
					k.enemy.spawnType = SpawnType.Clump;
				k.enemy.spawnInterval = k.spawnSpeed;
				k.enemy.ammo = k.amount;
				k.enemy.ContinueSequence();
			}
			curEndPoints = 250;
		}
	}

	public virtual void SpawnBoxRunner(
		BoxrunnerAlert newAlertArrow
	)
	{
		// Spawns only if one of the first four weapon slots is not -1, which keeps the retry loop
		// below able to end.
		if ((this.boxRunnerWeapons[0] != -1 ||
			this.boxRunnerWeapons[1] != -1) ||
			this.boxRunnerWeapons[2] != -1 ||
			this.boxRunnerWeapons[3] != -1
		)
		{
			// The same index is used for start and end, so spawnPoints and endPoints are paired by
			// position.
			int spawnIndex = UnityEngine.Random.Range(0, spawnPoints.Length);
			BoxRunner boxRunner = (BoxRunner)
				UnityEngine.Object.Instantiate(
					this.boxRunner,
					this.spawnPoints[spawnIndex].position,
					Quaternion.identity
				);
			boxRunner.walkToPosition = this.endPoints[spawnIndex];
			boxRunner.player = this.player;
			int weaponIndex = 0;
			weaponIndex = UnityEngine.Random.Range(0, this.boxRunnerWeapons.Length);
			while (this.boxRunnerWeapons[weaponIndex] == -1)
			{
				weaponIndex = UnityEngine.Random.Range(0, this.boxRunnerWeapons.Length);
			}
			boxRunner.weaponToSpawn = this.boxRunnerWeapons[weaponIndex];
			newAlertArrow.boxRunner = boxRunner.transform;
		}
	}

	public virtual float CalculateAccuracy()
	{
		// No shots gives 0; otherwise the ratio of hits to shots, e.g. 3 hits from 12 shots is
		// 0.25.
		if (shotsHit == 0 && shotsFired == 0)
		{
			return 0;
		}
		return shotsHit / shotsFired;
	}

	public AllWaveData[] waves;

	public AllWaveData[] easyWaves;

	public int mediumWavesStart;

	public AllWaveData[] mediumWaves;

	public int hardWavesStart;

	public AllWaveData[] hardWaves;

	public int impossibleWavesStart;

	public AllWaveData[] impossibleWaves;

	public EnemyPool[] allEnemyPools;

	public SpecialWaveData[] specialWaves;

	public Transform[] laserSpawns;

	public Transform[] laserWalkToPoints;

	public GameplayType gameplayType;

	private bool openingShop;

	public int level;

	public int bonusCrateDetector;

	/// <summary>
	/// Holds level % 4, set by Update; 3 triggers a special wave.
	/// </summary>
	public int wavesUntilSpecial;

	public int livingEnemies;

	private bool canSendNewWave;

	public Notice newWaveNote;

	public NoticeQueue noticeQueue;

	public WaveCompleteSplat waveComplete;

	public UnityScript.Lang.Array allEnemiesArray;

	public Player2 player;

	public GameObject shop;

	public BoxRunner boxRunner;

	public BoxrunnerAlert alertArrow;

	public BoxrunnerAlert alertArrow2;

	public Transform[] spawnPoints;

	public Transform[] endPoints;

	public float shotsFired;

	public float shotsHit;

	private int curEndPoints;

	/// <summary>
	/// Reset to true by NewWave; consecutivePerfectWaves counts waves finished with it still true.
	/// </summary>
	public bool perfectWave;

	public bool waveInProgress;

	public float waveTimeRemaining;

	public bool multiplayer;

	private int bonusCrateModulus;

	public GUIText livingEnemiesGUI;

	public float forceNextWaveTime;

	public int consecutivePerfectWaves;

	/// <summary>
	/// A value of -1 marks an empty weapon slot.
	/// </summary>
	public int[] boxRunnerWeapons;

	public bool justHadSpecialWave;
}
