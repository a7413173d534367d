using System;
using UnityEngine;

/// <summary>
/// ComboWithTimer's coolExit: when a combo ends it shows the last combo count.
/// </summary>
[Serializable]
public class LastComboText : MonoBehaviour
{
	public virtual void BeginSequence(int lastCombo)
	{
		guiText.text = "" + lastCombo;
		guiText.enabled = true;
	}
}
