// The kinds of mission: Elimination is the default, then in order of the reputation they need.
public enum MissionType
{
	Elimination,
	Sabotage,
	Defense,
	Espionage,
	Assassination,
	HostageRescue,
	Infiltration
}
