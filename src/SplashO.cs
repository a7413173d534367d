/*
 * Controller splash: after five seconds the prompt appears. Pressing O while it shows starts the
 * white fade, and once the fade reaches half alpha the script switches to menu 1 and hides the
 * prompt. Escape quits.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class SplashO : MonoBehaviour
{
	public OuyaController ouyaInput;
	public GameObject pressOGUI;
	public WhiteFade fade;
	public MenuSwitch screenSwitch;
	public GUIText texty;
	public SplashO()
	{
	}
	
	public virtual IEnumerator Start()
	{
		yield return new WaitForSeconds(5);
		pressOGUI.active = true;
	}
	
	public virtual void LateUpdate()
	{
		if((ouyaInput.oPressed && pressOGUI.active))
		{
			// The fade starts only when the overlay is fully transparent, so repeated presses
			// don't restart it.
			if(!(fade.guiTexture.color.a > 0)) fade.DoFade();
		}
		if(!(fade.guiTexture.color.a < 0.5f))
		{
			screenSwitch.currentMenu = 1;
			pressOGUI.active = false;
		}
		if(Input.GetKey(KeyCode.Escape)) Application.Quit();
	}
}
