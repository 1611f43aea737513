using UnityEngine;

namespace TeltaVex
{
	/// <summary>
	/// Armour item with its own protection level.
	/// </summary>
	public class Armor : Equippable
	{
		// String type name for the armor, used in type comparison
		public string armorName;


		/// <summary>
		/// based on 100% (2x the armor itself)
		/// </summary>
		public float protectionLevel;

		/// <summary>
		/// Gets the protection level.
		/// </summary>
		/// <returns>The protection level.</returns>
		public float GetProtectionLevel()
		{
			return protectionLevel;
		}
	}
}
