// The drag cursor of the loadout: shows the icon of the item being dragged, or nothing.
using UnityEngine;

public class UICursor : MonoBehaviour
{
	public static UICursor instance;

	public UISprite sprite;

	// The icon shown now; null while nothing is dragged.
	public string spriteName;

	void Awake()
	{
		if (instance == null) {
			instance = this;
		} else {
			Destroy(gameObject);
		}
	}

	public void Set(string iconName)
	{
		spriteName = iconName;
		if (sprite != null) {
			sprite.spriteName = iconName;
			NGUITools.SetActive(sprite.gameObject, true);
		}
	}

	public void Clear()
	{
		spriteName = null;
		if (sprite != null) {
			NGUITools.SetActive(sprite.gameObject, false);
		}
	}
}
