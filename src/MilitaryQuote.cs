/*
 * Holds one quote and its attribution, both replaceable through the properties, and builds display
 * text from them: the quote wrapped in double quotes, and on a second line the author after five
 * spaces and a dash.
 */
using UnityEngine;
using System.Text;

public class MilitaryQuote 
{
	private string author;
	private string quote;
	
	
	
	public MilitaryQuote (string passedQuote, string passedAuthor)
	{
		author = passedAuthor;
		quote = passedQuote;
	}
	
	
	public string Author
	{
		get
		{
			return author;
		}
		
		set
		{
			author = value;
		}
	}
	
	
	public string Quote
	{
		get
		{
			return quote;
		}
		
		set
		{
			quote = value;
		}
	}
	
	
	public string GetEntireFormattedQuote ()
	{
		// For quote Q and author A this returns "Q", a newline, then five spaces followed by -A.
		return GetFormattedQuote() + "\n" + GetFormattedAuthor();
	}
	
	
	public string GetFormattedQuote ()
	{
		StringBuilder stringBuilder = new StringBuilder();
		
		// Add " before and after quote
		stringBuilder.Append("\"");
		stringBuilder.Append(quote);
		stringBuilder.Append("\"");
		
		return stringBuilder.ToString();
	}
	
	
	public string GetFormattedAuthor ()
	{
		StringBuilder stringBuilder = new StringBuilder();
		
		// Add a few spaces to the begining to simulate centering on 2nd line
		// prepend -
		stringBuilder.Append("     -");
		stringBuilder.Append(author);
		
		return stringBuilder.ToString();
	}
}
