// Stand-in for NGUI's UICamera: the current touch and the last object hit under the finger (set by the host).
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum ClickNotification
	{
		Always,
		BasedOnDelta,
	}

	public class MouseOrTouch
	{
		public ClickNotification clickNotification = ClickNotification.Always;
	}

	public static MouseOrTouch currentTouch = new MouseOrTouch();
	public static RaycastHit lastHit;
}
