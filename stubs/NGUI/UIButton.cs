// Stand-in for NGUI's UIButton: the handler a click runs (wired by the host).
using UnityEngine;

public class UIButton : MonoBehaviour
{
	// What the button's On Click list calls; the host runs it on a click.
	public System.Action onClick;
}
