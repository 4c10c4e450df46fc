// Stand-in for the EZGUI user-interface package: the sprite text, the toggle button and the panel
// manager, with the members that the scripts call.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string Text;
}

public class UIStateToggleBtn : MonoBehaviour
{
	public string state;
	public void SetToggleState(string stateName) { state = stateName; }
}

// Its panels are its children; the one brought in shows and the others hide.
public class UIPanelManager : MonoBehaviour
{
	public GameObject CurrentPanel;

	public void BringIn(string panelName)
	{
		foreach (Transform panel in transform)
		{
			panel.gameObject.SetActive(panel.name == panelName);
			if (panel.name == panelName) CurrentPanel = panel.gameObject;
		}
	}
}
