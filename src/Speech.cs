using UnityEngine;
// just a simple container - but would have be several files

[System.Serializable]
public class Speech {
	//-----------------------------------------------------------------------
	public AudioClip audioDialog;
	/// <summary>
	/// Text that goes with audioDialog. Each entry holds one spoken line.
	/// </summary>
	public string textDialog;
}
