// Stand-in for NGUI's UILabel: holds the text the game sets (and the colour, from UIWidget).
public class UILabel : UIWidget
{
	public string text = "";
}
