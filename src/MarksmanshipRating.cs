// The player's career shooting rating, saved as an int; 0 means not yet rated.
public enum MarksmanshipRating
{
	Unrated = 0,
	Unqualified,
	Marksman,
	Sharpshooter,
	Expert
}
