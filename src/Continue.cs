/*
 * Leaves the results screen once transferFade is hidden. O or Escape, unless a high-score name is
 * being entered or submitted, destroys the PerkUnlocks object, sets StartMenu and starts the fade;
 * U makes highScores show the scores.
 */
using UnityEngine;

public class Continue : MonoBehaviour {
public OuyaController ouyaController;
public GameObject unlockScripts;
public TransferFade transferFade;
public NewScores highScores;

	// Use this for initialization
	public virtual void Start () {
	
	}
	
	// Update is called once per frame
	public virtual void Update () {
	if(!transferFade.guiTexture.enabled){
		if(ouyaController.oPressed || Input.GetKey (KeyCode.Escape)){
			if(!highScores.enteringName && !highScores.submitting){
				Destroy(GameObject.Find("PerkUnlocks"));
				PlayerPrefs.SetInt("StartMenu", 1);
				transferFade.DoFade();
			}
		}
		if(ouyaController.uPressed){
			highScores.showingScores = true;		
		}
	}
	}
}
