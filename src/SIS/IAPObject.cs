/*
 * Serializable data classes for the store catalogue: a group holds a list of product entries, each
 * with a type, display text, a real price string, virtual currency costs and one requirement.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SIS
{
	[System.Serializable]
	public class IAPGroup
	{
		public			string				id;
		public			string				name;
		public			List<IAPObject>		items
			= new List<IAPObject>();
	}
				


	[System.Serializable]
	public class IAPObject
	{
		public			string					id;
		public			bool					fetch;
		public			IAPType					type;
		public			string					title;
		public			string					description;
		public			string					realPrice;
		public			List<IAPCurrency>		virtualPrice = new List<IAPCurrency>();
		/// <summary>
		/// The price list and requirement start as empty instances, not null.
		/// </summary>
		public			IAPRequirement			req = new IAPRequirement();
	}
	

	
	[System.Serializable]
	public class IAPCurrency
	{
		public			string			name;
		public			int				amount;
	}
					
	[System.Serializable]
	public class IAPRequirement 
	{
		public			string			entry;
		public			int				target;
		public			string			labelText;
	}
}
