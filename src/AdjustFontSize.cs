/*
 * Gives the attached GUIText the shared menu font and a size of fontRatio times screen height; for
 * example, 800 px × 0.0375 gives 30.
 */
using UnityEngine;
using Menu;

public class AdjustFontSize : MonoBehaviour {

	public float fontRatio = 0.0375f;
		
	void Start () 
	{
		guiText.font = MenuAssets.Instance.font;
		int fontSize = Mathf.RoundToInt(Screen.height * fontRatio);
		guiText.fontSize = fontSize;
	}
}
