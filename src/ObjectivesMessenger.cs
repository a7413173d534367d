/*
 * Tracks four current objectives across level loads, marks each one done in PlayerPrefs when its
 * condition holds, and announces it with a notifier. In the single-player scene, Update finds
 * scene objects, refreshes the circle icons and checks the wave and stand-still objectives, while
 * KilledEnemy counts kills. Completions are queued, and UpdateQueue announces one every four
 * seconds. On a death screen the object destroys itself once the fade is at least 30 percent
 * opaque.
 */
using UnityEngine;

[System.Serializable]
public class ObjectivesMessenger : MonoBehaviour{
	
	public Objective[] curObjectives = new Objective[4];
	
	public Player2 player;
	public WaveManagerIPad waveManager;
	
	public NotifierData completionNotifier;
	/// <summary>
	/// Queue of objectives waiting to be announced. completionQueueBuiltin mirrors it as a typed
	/// array and is rebuilt after every change, so its index 0 always matches the queue head.
	/// </summary>
	public UnityScript.Lang.Array completionQueue = new UnityScript.Lang.Array();
	public Objective[] completionQueueBuiltin;
	 
	public DeathScreenGUI[] deathScreenGUI = new DeathScreenGUI[4];
	/// <summary>
	/// True while the repeating UpdateQueue call is scheduled, so a second completion does not
	/// start another one.
	/// </summary>
	private bool startedQueue;
	
	public GUITexture fade;
	
	private GUITexture[] circleIcons = new GUITexture[4];
	
	public bool receivedObjectives = false;


	public void Start(){
			
	}
	
	/// <summary>
	/// Announces the head of the queue, then removes it and rebuilds the typed mirror. With the
	/// queue empty, it cancels the repeat and clears startedQueue so the next completion restarts
	/// it. Outside the single-player scene it does nothing.
	/// </summary>
	public void UpdateQueue () {
		if(Application.loadedLevelName == "GameScene SinglePlayer"){
			if(completionQueue.length > 0){
			RunNotifierSequence(completionQueueBuiltin[0]);
				completionQueue.RemoveAt(0);
				completionQueueBuiltin = (Objective[])completionQueue.ToBuiltin(typeof(Objective));
			}else{
				CancelInvoke("UpdateQueue");
				startedQueue = false;
			}
		}
	}

	public void Update(){
		
		if(Application.loadedLevelName == "GameScene SinglePlayer") {
			// An icon found on this frame gets its texture only from the next frame on. It shows
			// the complete icon once that objective's PlayerPrefs flag is nonzero.
			if(circleIcons[0] == null) circleIcons[0] = GameObject.Find("Icon1").GetComponent<GUITexture>();
			else if(PlayerPrefs.GetInt(curObjectives[0].prefsName) == 0) circleIcons[0].texture = curObjectives[0].circleIcon;
			else circleIcons[0].texture = curObjectives[0].circleIconComplete;
			
			if(circleIcons[1] == null) circleIcons[1] = GameObject.Find("Icon2").GetComponent<GUITexture>();
			else if(PlayerPrefs.GetInt(curObjectives[1].prefsName) == 0) circleIcons[1].texture = curObjectives[1].circleIcon;
			else circleIcons[1].texture = curObjectives[1].circleIconComplete;
			
			if(circleIcons[2] == null) circleIcons[2] = GameObject.Find("Icon3").GetComponent<GUITexture>();
			else if(PlayerPrefs.GetInt(curObjectives[2].prefsName) == 0) circleIcons[2].texture = curObjectives[2].circleIcon;
			else circleIcons[2].texture = curObjectives[2].circleIconComplete;
			
			if(circleIcons[3] == null) circleIcons[3] = GameObject.Find("Icon4").GetComponent<GUITexture>();
			else if(PlayerPrefs.GetInt(curObjectives[3].prefsName) == 0) circleIcons[3].texture = curObjectives[3].circleIcon;
			else circleIcons[3].texture = curObjectives[3].circleIconComplete;
			
			if(player == null) player = GameObject.Find("Player").GetComponent<Player2>();
			
			if(completionNotifier.animation == null) completionNotifier.animation = GameObject.Find("Objective Complete").animation;
			if(completionNotifier.iconGUI == null) completionNotifier.iconGUI = GameObject.Find("Objective Item").guiTexture;
			if(waveManager == null) waveManager = GameObject.Find("WaveManagement").GetComponent<WaveManagerIPad>();
			
			// A flag of 0 means not yet done. Setting it to 1 right after queueing stops the same
			// objective from being queued again on later frames.
			foreach(Objective objective in curObjectives){
				if(objective.objectiveType == ObjectiveType.consecutivePerfectWaves){
					if(waveManager != null && waveManager.consecutivePerfectWaves >= objective.completion){
						if(PlayerPrefs.GetInt(objective.prefsName) == 0){
							CompletedObjective(objective);
							PlayerPrefs.SetInt(objective.prefsName, 1);
						}
					}
				}
				if(objective.objectiveType == ObjectiveType.dontMove){
					if(player.timeStoodStill >= objective.completion){
						if(PlayerPrefs.GetInt(objective.prefsName) == 0){
							CompletedObjective(objective);
							PlayerPrefs.SetInt(objective.prefsName, 1);
						}
					}
				}				
			}

		}	
		
		if(Application.loadedLevelName == "deathscreen" || Application.loadedLevelName == "deathscreen 480p" ||Application.loadedLevelName == "deathscreen 1080p"){
			if(fade == null) fade = GameObject.Find("Fade").GetComponent<GUITexture>();
			
			if(fade != null) if(fade.color.a >= 0.3f) Destroy(gameObject);
		}
		

	}

	
	public void KilledEnemy(string enemyName){
		foreach(Objective objective in curObjectives){
			// Instantiated objects carry a "(Clone)" suffix, so enemyType "Bat" matches a killed
			// object named "Bat(Clone)". Progress keeps counting after completion, but the flag
			// check queues the objective only once.
			if(objective.objectiveType == ObjectiveType.killACertainEnemy) if(enemyName == objective.enemyType+"(Clone)") {
				objective.progress ++;
				if(objective.progress >= objective.completion)if(PlayerPrefs.GetInt(objective.prefsName) == 0){
					CompletedObjective(objective);
					PlayerPrefs.SetInt(objective.prefsName, 1);
				}
			}
		}
	}

	public void CompletedObjective(Objective objective){
		completionQueue.Add(objective);
		// The first call schedules UpdateQueue 0.3 seconds later and then every 4 seconds; later
		// calls only append.
		if(!startedQueue)InvokeRepeating("UpdateQueue", 0.3f, 4);
		startedQueue = true;
		completionQueueBuiltin = (Objective[])completionQueue.ToBuiltin(typeof(Objective));
	}

	public void RunNotifierSequence(Objective objective){			
		completionNotifier.iconGUI.texture = objective.icon;
		completionNotifier.animation.Stop();
		completionNotifier.animation.Play();		
	}
	
	public void Awake () {
		DontDestroyOnLoad(this);
	}
}
