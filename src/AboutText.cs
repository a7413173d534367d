/*
 * Fills the GUIText on this same object with a fixed credits block when the object starts; Update
 * does nothing.
 */
using UnityEngine;

public class AboutText : MonoBehaviour {
/// <summary>
/// Credits shown on the about screen; the embedded \n sequences break the text into lines, and the
/// runs of blank lines separate its sections.
/// </summary>
string aboutText = "RED is copyright 2014 Northwind Pixel Co \n Created by Alex and Jordan Doe \n For support, email support@studio.example \n \n \n Special thanks to Pat Doe for her support and Chris Roe \n for taking the time to help us out \n \n \n Attributions: \n \n user01 \n user02 \n user03 \n user04 \n user05 \n user06 \n user07 \n user08 \n user09 \n user10 \n user11 \n user12 \n user13 \n user14 \n \n \n Research and opinion peeps: \n \n Sam Example \n Lee Sample \n Max Tester \n Kim Placeholder \n user15 \n Robin Demo \n Casey Mock \n \n \n Finally - all praise to the eternal and only Lord \n and Saviour of all men, Jesus Christ";

	// Use this for initialization
	public virtual void Start () {
		guiText.text = aboutText;
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
	}
}
