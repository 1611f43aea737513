// Stand-in for NGUI's UISlider: a 0..1 value that calls onChange when it changes (and on its first set).
using UnityEngine;

public class UISlider : MonoBehaviour
{
	// What the slider's On Value Change list calls (wired by the host).
	public System.Action onChange;

	float mValue = 1f;
	bool mIsSet;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			// The first set always notifies, as NGUI does when the panel first shows the slider.
			if (mIsSet && v == mValue)
				return;
			mIsSet = true;
			mValue = v;
			if (onChange != null)
				onChange();
		}
	}
}
