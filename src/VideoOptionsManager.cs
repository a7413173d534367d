/*
 * Stores the video panel's state as indices into three lists: screen resolutions, and Off/On for
 * distortion and depth of field. Awake fills the lists and loads the current values. The arrow
 * buttons step the indices with wraparound, and Update shows the selected labels. OnEnable
 * snapshots the indices so that CancelOptions can restore them, while ApplyChanges commits them.
 */
using UnityEngine;

[System.Serializable]
public class VideoOptionsManager : MonoBehaviour
{
	public Resolution[] availableResolutions;
	public int curResolution;
	private int oldResolution;
	public string[] distortionSelections;
	public int curDistortion;
	private int oldDistortion;
	public string[] dofSelections;
	public int curDof;
	private int oldDof;
	public GUIText resolutionText;
	public GUIText distortionText;
	public GUIText dofText;
	public VideoOptionsManager()
	{
		distortionSelections = (new string[2]);
		dofSelections = (new string[2]);
	}
	
	/// <summary>
	/// A snapshot is taken each time the panel is shown, so cancelling goes back to the values from
	/// the moment it opened.
	/// </summary>
	public virtual void OnEnable()
	{
		oldResolution = curResolution;
		oldDistortion = curDistortion;
		oldDof = curDof;
	}
	
	public virtual void CancelOptions()
	{
		curResolution = oldResolution;
		curDistortion = oldDistortion;
		curDof = oldDof;
		gameObject.SetActiveRecursively(false);
	}
	
	public virtual void ApplyChanges()
	{
		Screen.SetResolution(availableResolutions[curResolution].width, availableResolutions[curResolution].height, Screen.fullScreen, availableResolutions[curResolution].refreshRate);
		// Stored plus one so that 0 means unset: Off saves 1 and On saves 2.
		PlayerPrefs.SetInt("Distortion", (curDistortion + 1));
		PlayerPrefs.SetInt("dof", (curDof + 1));
		gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Awake runs before OnEnable, so the first snapshot already holds the loaded values.
	/// </summary>
	public virtual void Awake()
	{
		distortionSelections[0] = "Off";
		distortionSelections[1] = "On";
		dofSelections[0] = "Off";
		dofSelections[1] = "On";
		availableResolutions = Screen.resolutions;
		var resIndex = 0;
		
		foreach(Resolution resolution in availableResolutions)
		{
			// Picks the last listed resolution that matches the current width and height; if none
			// matches, curResolution keeps its serialized value.
			if((Screen.width == resolution.width) && (Screen.height == resolution.height)) curResolution = resIndex;
			resIndex++;
		}
		// Example: a stored 1 gives index 0 (Off), while a missing key reads as 0 and defaults to
		// index 1 (On).
		if((PlayerPrefs.GetInt("Distortion") > 0)) curDistortion = (PlayerPrefs.GetInt("Distortion") - 1);
		else curDistortion = 1;
		if((PlayerPrefs.GetInt("dof") > 0)) curDof = (PlayerPrefs.GetInt("dof") - 1);
		else curDof = 1;
	}
	
	public virtual void Update()
	{
		resolutionText.text = ((availableResolutions[curResolution].width + " x ") + availableResolutions[curResolution].height);
		distortionText.text = distortionSelections[curDistortion];
		dofText.text = dofSelections[curDof];
	}
	
	public virtual void GoNext(int row)
	{
		if(row == 0)
		{
			curResolution++;
			// Wraps around: with five resolutions, index 4 steps to 0, and GoPrevious steps 0 back
			// to 4. A row other than 0, 1 or 2 changes nothing.
			if(curResolution > (availableResolutions.Length - 1)) curResolution = 0;
		}
		if(row == 1)
		{
			curDistortion++;
			if(curDistortion > (distortionSelections.Length - 1)) curDistortion = 0;
		}
		if(row == 2)
		{
			curDof++;
			if(curDof > (dofSelections.Length - 1)) curDof = 0;
		}
	}
	
	public virtual void GoPrevious(int row)
	{
		if(row == 0)
		{
			curResolution--;
			if(curResolution < 0) curResolution = (availableResolutions.Length - 1);
		}
		if(row == 1)
		{
			curDistortion--;
			if(curDistortion < 0) curDistortion = (distortionSelections.Length - 1);
		}
		if(row == 2)
		{
			curDof--;
			if(curDof < 0) curDof = (dofSelections.Length - 1);
		}
	}
}
