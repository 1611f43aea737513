// The mission terrains: TrainingCamp is the first, given to new players.
public enum TerrainType
{
	TrainingCamp,
	Base,
	Village,
	Island
}
