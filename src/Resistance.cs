// How strongly a mission is defended, weakest first (its value scales the reward).
public enum Resistance
{
	Light,
	Medium,
	Heavy
}
