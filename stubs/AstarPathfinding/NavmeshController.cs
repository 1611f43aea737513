// Stand-in for the A* Pathfinding Project's NavmeshController: a mover AIPath leaves the moving to when present.
using UnityEngine;

public class NavmeshController : MonoBehaviour
{
}
