// Base of the game's ammunition components (Shell derives from it and adds nothing).
using UnityEngine;

public class Ammunition : MonoBehaviour
{
}
