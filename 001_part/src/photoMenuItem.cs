using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Data holder for one gallery button, filled by photoManager.
/// </summary>
public class photoMenuItem : MonoBehaviour {

	/// <summary>
	/// photoManager控制的
	/// </summary>
	public string unlockStr;
	public int CGID;
	public Text NameText;
	public string nameStr = string.Empty;

	// Use this for initialization
	void Start () {
		// Only ending buttons have a name label; picture buttons leave NameText empty.
		if( NameText)
		{
			NameText.text = nameStr;
		}
	}
				
}
