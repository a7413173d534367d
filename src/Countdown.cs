/*
 * Shows numbers[0], [1] and [2] for one second each after a half-second wait, replaying the
 * animation before each one. It then destroys its own object. numbers needs at least three
 * entries.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class Countdown : MonoBehaviour {

	public Texture[] numbers;
	public GameObject joysticks;
	public WaveManagerIPad manager;

	virtual public IEnumerator Start () {

		yield return new WaitForSeconds (0.5f);
		animation.Rewind();
		animation.Play();
	guiTexture.texture = numbers[0];
		yield return new WaitForSeconds(1.0f);
		animation.Rewind();
		animation.Play();
		guiTexture.texture = numbers[1];
		yield return new WaitForSeconds(1.0f);
		animation.Rewind();
		animation.Play();
		guiTexture.texture = numbers[2];
		yield return new WaitForSeconds(1.0f);

		// The object removes itself once the last number has shown, so the countdown runs once.
		Destroy(gameObject);
		System.GC.Collect();

	}

	virtual public void Main (){
	}
}
