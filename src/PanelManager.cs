// Holds a screen's UI panels; the game reaches it only through its instance (SingletonClearer).
using UnityEngine;

public class PanelManager : MonoBehaviour
{
	public static PanelManager instance;

	void Awake()
	{
		if (instance == null) {
			instance = this;
		} else {
			Destroy(gameObject);
		}
	}
}
