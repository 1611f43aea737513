// One instance of an InvBaseItem held in storage or equipment, with its quality and level.
using System;

[Serializable]
public class InvGameItem
{
	public enum Quality
	{
		Salvaged,
		Battered,
		Worn,
		Used,
		Issued,
		Serviceable,
		Maintained,
		Tuned,
		Refined,
		Custom,
		Precision,
		Elite
	}

	public Quality quality = Quality.Issued;
	public int itemLevel = 1;

	private int mBaseItemID;
	private InvBaseItem mBaseItem;

	public InvGameItem(int id)
	{
		mBaseItemID = id;
	}

	public InvGameItem(int id, InvBaseItem bi)
	{
		mBaseItemID = id;
		mBaseItem = bi;
	}

	public int baseItemID { get { return mBaseItemID; } }

	/// <summary>
	/// Given at construction, or else found in the databases by the id the item was made with.
	/// </summary>
	public InvBaseItem baseItem
	{
		get
		{
			if (mBaseItem == null) {
				mBaseItem = InvDatabase.FindByID(mBaseItemID);
			}
			return mBaseItem;
		}
	}
}
