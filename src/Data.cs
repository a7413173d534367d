/*
 * Serializable pair of a level number and an enemy identifier, defaulting to level 1 and Spider.
 */
using System;

[Serializable]
public class Data {	
	public int level = 1;
	public EnemyID enemyID = EnemyID.Spider;
}
