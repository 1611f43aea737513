// Stand-in for the InstantOC occlusion camera IOCcam: only named as a field type.
using UnityEngine;

public class IOCcam : MonoBehaviour
{
}
