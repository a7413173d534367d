/*
 * Shows the objectives for the current map and starts the level once a fade is half opaque. For
 * maps 0 and 1, each frame fills the four objective slots from that map's list, lights the green
 * overlay on completed ones and hands each objective to messenger. When the fade's alpha reaches
 * 0.5, prefs are saved. Map 0 then loads scene 2, while maps 1 and 2 load scene 2 only if their
 * comic was seen; otherwise they set CurrentComic to that comic and load the Comics scene.
 */
using UnityEngine;

[System.Serializable]
public class Objective  {

public string name;
public string description;
public int completion;
public string prefsName;
public ObjectiveType objectiveType;
public string enemyType;
public int progress;
public Texture icon;
public Texture circleIcon;
public Texture circleIconComplete;


public Objective (){
name = "Hello";
description = "Do something";
objectiveType = ObjectiveType.killACertainEnemy;
} 
}

[System.Serializable]
public class ObjectiveSpace  {

public GUITexture icon;
public GUITexture completionGreen;
public GUIText title;
public GUIText description; 
}

public class Objectives : MonoBehaviour {
public Objective[] mapOneObjectives;
public Objective[] mapTwoObjectives;
public ObjectiveSpace[] objectiveSpacesGUI;
public ObjectivesMessenger messenger;
public WhiteFade fade;

/// <summary>
/// Sizes all three arrays to four, matching the shared index used in Update; more GUI slots than
/// objectives would index past the objective arrays.
/// </summary>
public Objectives (){
mapOneObjectives = new Objective[4];
mapTwoObjectives = new Objective[4];
objectiveSpacesGUI= new ObjectiveSpace[4];
}

// Update is called once per frame
public virtual void Update () {

		if(PlayerPrefs.GetInt("Map") == 0){
			int count = 0;
			foreach(ObjectiveSpace space in objectiveSpacesGUI){
				space.icon.texture = mapOneObjectives[count].icon;
				space.title.text = mapOneObjectives[count].name;
				space.description.text = mapOneObjectives[count].description;
				// This code only switches the green on, so a slot stays lit once its prefsName
				// entry is 1.
				if(PlayerPrefs.GetInt(mapOneObjectives[count].prefsName) == 1){
					space.completionGreen.enabled = true;
				}
				// Also flags messenger each pass, so whatever reads it sees the current map's
				// objectives.
				messenger.curObjectives[count] = mapOneObjectives[count];
				messenger.receivedObjectives = true;
				count += 1;
			}
		}
		if(PlayerPrefs.GetInt("Map") == 1){
			int count = 0;
			foreach(ObjectiveSpace space in objectiveSpacesGUI){
				space.icon.texture = mapTwoObjectives[count].icon;
				space.title.text = mapTwoObjectives[count].name;
				space.description.text = mapTwoObjectives[count].description;
				if(PlayerPrefs.GetInt(mapTwoObjectives[count].prefsName) == 1){
					space.completionGreen.enabled = true;
				}
				messenger.curObjectives[count] = mapTwoObjectives[count];
				messenger.receivedObjectives = true;
				count += 1;
			}
		}

		if(gameObject.active){
			if(fade.guiTexture.color.a >= .5f){
				PlayerPrefs.Save();
				if(PlayerPrefs.GetInt("Map") == 0){
					Application.LoadLevel(2);
				}
				if(PlayerPrefs.GetInt("Map") == 1){
					if(PlayerPrefs.GetInt("SeenStreetComic") == 1){
						Application.LoadLevel(2);
					}
					else {
						PlayerPrefs.SetInt("CurrentComic", 1);
						Application.LoadLevel("Comics");
					}
				}
				if(PlayerPrefs.GetInt("Map") == 2){
					if(PlayerPrefs.GetInt("SeenForestComic") == 1){
						Application.LoadLevel(2);
					}
					else {
					PlayerPrefs.SetInt("CurrentComic", 2);
					Application.LoadLevel("Comics");
					}	
				}
			} 
		}
}
}
