// A list of the loadout's known items; every live database can be searched by id16 or product id.
using System.Collections.Generic;
using UnityEngine;

public class InvDatabase : MonoBehaviour
{
	static List<InvDatabase> mLive = new List<InvDatabase>();

	public int databaseID;
	public List<InvBaseItem> items = new List<InvBaseItem>();

	/// <summary>
	/// The enabled databases, in the order they were enabled.
	/// </summary>
	public static InvDatabase[] list
	{
		get
		{
			// Destroyed databases read as null.
			mLive.RemoveAll(delegate(InvDatabase db) { return db == null; });
			return mLive.ToArray();
		}
	}

	void OnEnable()
	{
		if (!mLive.Contains(this)) {
			mLive.Add(this);
		}
	}

	void OnDisable()
	{
		mLive.Remove(this);
	}

	public static InvBaseItem FindByID(int id16)
	{
		foreach (InvDatabase db in list) {
			foreach (InvBaseItem item in db.items) {
				if (item.id16 == id16) {
					return item;
				}
			}
		}
		return null;
	}

	public static InvBaseItem FindByProductId(string productId)
	{
		foreach (InvDatabase db in list) {
			foreach (InvBaseItem item in db.items) {
				if (item.productId == productId) {
					return item;
				}
			}
		}
		return null;
	}
}
