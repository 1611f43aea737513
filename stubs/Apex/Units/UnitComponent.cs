// Stand-in for Apex's UnitComponent: a unit's attributes and radius, read by its pathfinding components.
using Apex.Common;
using UnityEngine;

namespace Apex.Units
{
	public class UnitComponent : MonoBehaviour
	{
		public AttributeMask attributes;
		public float radius = 0.5f;
	}
}
