// Stand-in for NGUI's UIToggle: a checkbox state that calls onChange when it changes (and on its first set).
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	// What the toggle's On Value Change list calls (wired by the host).
	public System.Action onChange;

	bool mValue;
	bool mIsSet;

	public bool value
	{
		get { return mValue; }
		set
		{
			if (mIsSet && value == mValue)
				return;
			mIsSet = true;
			mValue = value;
			if (onChange != null)
				onChange();
		}
	}
}
