// An enemy's armour class; an enemy with no armour keeps the first value.
public enum EnemyType
{
	Unarmored,
	Armored,
	HeavilyArmored
}
