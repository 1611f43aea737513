using UnityEngine;
using SIS;

// detects when the mission panel is clicked and sets the selection FX and activates the panel values
public class MissionSelector : MonoBehaviour
{

	// references to UI components
	Mission thisMission;
	UIButton conflictButton;
	
	
	void Awake() {	
		thisMission = GetComponent<Mission>();
		conflictButton = GetComponent<UIButton>();
	}
	
	// This event receiver is called when the button is clicked
	void OnClick() {
		MissionManager.instance.PlaceSelectionFXPrefab(gameObject.transform.position);
		MissionManager.instance.RefreshMissionPanelValues(thisMission);
	}
	
}
