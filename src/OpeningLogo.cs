/*
 * Sorts the screen size into a resolution class saved under the PlayerPrefs key "Resolution", then
 * after a six-second delay loads either the comics scene or the main menu scene made for that
 * class. Start and ChangeScreen share no fields and pass state only through PlayerPrefs, so Start
 * must run first. The enums below are game-wide option sets and hold no logic.
 */
using System;
using UnityEngine;


[Serializable]
public class OpeningLogo :MonoBehaviour {

	public float time = 0.0f;

	public bool playing = false;

    public virtual void  Start (){
        // Only these exact sizes are classified; any other size writes nothing, so "Resolution"
        // keeps whatever an earlier launch saved, or is 720p on a first launch.
        if (!PlayerPrefs.HasKey("Resolution"))
            PlayerPrefs.SetString("Resolution", "720p");
        // The three size checks never overlap, so at most one write happens; for example, 1024x600
        // matches only this block and stores "480p", while 1366x768 matches none.
        if (Screen.width == 800 && Screen.height == 480 || (Screen.width == 854 && Screen.height == 480 || (Screen.width == 960 && Screen.height == 540 || Screen.width == 1024 && Screen.height == 600))) {
            Debug.Log("480p");
            PlayerPrefs.SetString("Resolution", "480p");
        }
        if (Screen.width == 1280 && Screen.height == 720 || (Screen.width == 1280 && Screen.height == 768 || Screen.width == 1280 && Screen.height == 800)) {
            Debug.Log("720p");
            PlayerPrefs.SetString("Resolution", "720p");
        }
        if (Screen.width == 1920 && Screen.height == 1080 || (Screen.width == 2560 && Screen.height == 1440 || Screen.width == 2560 && Screen.height == 1600)) {
            Debug.Log("1080p");
            PlayerPrefs.SetString("Resolution", "1080p");
        }
        PlayerPrefs.SetInt("StartMenu", 0);
        // Invoke finds the method by its string name, so renaming ChangeScreen silently stops the
        // scene change; 6 is the delay in seconds.
        Invoke("ChangeScreen", 6);
    }
	
    public virtual void  ChangeScreen (){
        // GetInt returns 0 for a missing key, so a first launch with no "SeenStartComic" saved
        // goes to the comics scene, starting from comic 0.
        if (PlayerPrefs.GetInt("SeenStartComic") == 0) {
            PlayerPrefs.SetInt("CurrentComic", 0);
            Application.LoadLevel("Comics");
        }
        else {
            // "Resolution" always holds one of the three classes here.
            if (PlayerPrefs.GetString("Resolution") == "480p")
                Application.LoadLevel("Main Menu 480p");
            if (PlayerPrefs.GetString("Resolution") == "720p")
                Application.LoadLevel("Main Menu 1");
            if (PlayerPrefs.GetString("Resolution") == "1080p")
                Application.LoadLevel("Main Menu 1080p");
        }
    }
	
    public virtual void  Main (){
    }
    public OpeningLogo() {}
}

[Serializable]
public enum Action {
    ChangeScene,
    ChangeState,
    ReloadScene,
    SendMessage
}

[Serializable]
public enum AllPerks {
    Boots,
    Rage,
    Generosity,
    Tank,
    Suppression,
    None
}

[Serializable]
public enum AllStreaks {
    Warp,
    Duality,
    Surprise,
    BubbleShield,
    Turret,
    None
}

[Serializable]
public enum Challenge {
    None,
    King,
    Blind
}

[Serializable]
public enum EnemyID {
    Spider,
    Spike,
    Tall,
    Cone,
    Sphere,
}

[Serializable]
public enum GameplayType {
    survival,
    wave
}

[Serializable]
public enum ObjectiveType {
    killACertainEnemy,
    dontMove,
    consecutivePerfectWaves
}

[Serializable]
public enum PauseAction {
    Continue,
    Retry,
    Options,
    Quit
}

[Serializable]
public enum SpawnType {
    Regular,
    Clump
}

[Serializable]
public enum SpawnType2 {
    Regular,
    Clump
}

[Serializable]
public enum WaveSpawnType {
    Regular,
    Clump
}

[Serializable]
public enum Weapon {
    Shotgun,
    Minigun,
    Laser,
    GrenadeLauncher
}
