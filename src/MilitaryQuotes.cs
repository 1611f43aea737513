/*
 * Keeps a single scene-surviving component that owns a list of quotes and returns one at random,
 * already formatted for display. Awake picks the surviving copy and creates an empty list, and
 * Start then fills it. GetRandomQuote therefore needs Start to have run first, or it indexes an
 * empty list. Each entry is a MilitaryQuote, and GetRandomQuote hands the text layout to it.
 */
using UnityEngine;
using System.Collections.Generic;


public class MilitaryQuotes : MonoBehaviour 
{
	/// <summary>
	/// Points at the first copy that woke; later copies never replace it, so every caller reaches
	/// the same filled list through this field.
	/// </summary>
	public static MilitaryQuotes instance;
	
	
	// Quotes List
	private List<MilitaryQuote> militaryQuotesList;
	
	
	
	
	
	
	
	
	
	void Awake ()
	{
		// Keep a single persistent instance across scene loads,
		// any duplicate loaded with a new scene is destroyed
		if( instance == null ) 
		{
			instance = this; 
			// Marking the object persistent keeps the list filled in Start alive across scene
			// changes instead of losing it with the scene.
			DontDestroyOnLoad ( instance.gameObject );
		}
		else 
		{
			// Unity defers Destroy to the end of the frame, so the rest of Awake still runs on
			// this duplicate.
			Destroy ( gameObject );
		}
		
		// Allocated on every copy, including a duplicate just queued for destruction; only the
		// kept copy's list is reached through instance.
		militaryQuotesList = new List<MilitaryQuote>();
	}
	
	
	

	
	
	
	// Use this for initialization
	void Start () 
	{
		// The constructor takes the quote text first and the author second; swapping them would
		// put the author inside the quotation marks.
		militaryQuotesList.Add(new MilitaryQuote(
			"We sleep safely at night only because rough men stand ready to deal violence on those who would harm us.",
			"Winston Churchill"));
		
		
		// Entries are appended in source order, but that order has no effect on selection, since
		// GetRandomQuote draws uniformly by index.
		militaryQuotesList.Add(new MilitaryQuote(
			"Whoever said the pen is mightier than the sword obviously never encountered automatic weapons.",
			"Gen Douglas MacArthur"));
			
		
		militaryQuotesList.Add(new MilitaryQuote(
			"Out of a hundred men, only ten are fighters, and only one of those is a real warrior.",
			"Heraclitus"));
			
		
		militaryQuotesList.Add(new MilitaryQuote(
			"War means fighting, and fighting means killing.",
			"Lt Gen Nathan Forrest"));
		
		
		militaryQuotesList.Add(new MilitaryQuote(
			"Mess with the best, die like the rest.",
			"U.S. Special Forces motto"));
				
		
		militaryQuotesList.Add(new MilitaryQuote(
			"In a man-to-man fight, the winner is he who has one more round in his magazine.",
			"Gen Erwin Rommel"));
			
		
		militaryQuotesList.Add(new MilitaryQuote(
			"Aim towards enemy.",
			"U.S. Army rocket launcher manual"));
		
		
		militaryQuotesList.Add(new MilitaryQuote(
			"A good battle plan that you act on today can be better than a perfect one tomorrow.",			
			"Gen George S. Patton"));
		
		
		// Long text stays on one line here; the only line break formatting adds is the one between
		// quote and author.
		militaryQuotesList.Add(new MilitaryQuote(
			"Poor maintenance could make your grenade launcher fire unexpectedly. That would make you quite unpopular with what's left of your unit.",
			"US Army grenade launcher manual"));
			
		
		// Inner punctuation such as the double dash is kept as typed; formatting adds only the
		// surrounding quotation marks.
		militaryQuotesList.Add(new MilitaryQuote(
			"Confusion in battle is what pain is in childbirth -- the natural order of things.",
			"Gen Maurice Tugwell"));
		
		
		// Entries sharing an author string stay separate items, so that source is drawn twice as
		// often as one with a single entry.
		militaryQuotesList.Add(new MilitaryQuote(
			"Don't draw enemy fire; it irritates your buddies around you.",
			"US Army infantry manual"));
			
		
		militaryQuotesList.Add(new MilitaryQuote(
			"Don't look conspicuous; it draws enemy fire.",
			"US Army infantry manual"));
		
		
		militaryQuotesList.Add(new MilitaryQuote(
			"If the enemy is in range, so are you.",
			"US Army infantry manual"));
		
		
		militaryQuotesList.Add(new MilitaryQuote(
			"One of the best ways to keep peace is to be prepared for war.",
			"Gen George Washington"));
		
		militaryQuotesList.Add(new MilitaryQuote(
			"Only the dead know the end of war.",
			"Plato"));
		
		
		// World War II
		militaryQuotesList.Add(new MilitaryQuote(
			"The purpose of war is not to die for your country. It is to ensure that the other bastard dies for his country.",
			"Gen George Patton"));
		
		
		// American Civil War
		militaryQuotesList.Add(new MilitaryQuote(
			"For a soldier his duty is plain. He is to whip the enemy wherever he meets him.",
			"Gen Ulysses S. Grant"));
		
		// American Civil War
		militaryQuotesList.Add(new MilitaryQuote(
			"I have never advocated war except as a means of peace.",
			"Gen Ulysses S. Grant"));
		
		
		// World War II, Korea
		militaryQuotesList.Add(new MilitaryQuote(
			"Nine times out of ten an army has been destroyed because its supply lines have been severed.",
			"Gen Douglas Macarthur"));
		
		
		// American Civil War
		militaryQuotesList.Add(new MilitaryQuote(
			"War is the remedy that our enemies have chosen, and I say let us give them all they want.",
			"Gen William Sherman"));
		
		
		// Ancient
		militaryQuotesList.Add(new MilitaryQuote(
			"In war, the best path is to avoid what is strong and to strike at what is weak.",
			"Sun Tzu"));
		
		militaryQuotesList.Add(new MilitaryQuote(
			"The clever combatant imposes his will on the enemy, but does not allow the enemy's will to be imposed on him.",
			"Sun Tzu"));
		
		
		// Napolean
		militaryQuotesList.Add(new MilitaryQuote(
			"Never interrupt your enemy while he is making a mistake.",
			"Napoleon Bonaparte"));
		
		
		militaryQuotesList.Add(new MilitaryQuote(
			"Victory belongs to the most persevering.",
			"Napoleon Bonaparte"));
		
		
		militaryQuotesList.Add(new MilitaryQuote(
			"I love a brave soldier who has undergone the baptism of fire.",
			"Napoleon Bonaparte"));
		
		
		// Three entries with one author give that author three chances out of Count on every draw.
		militaryQuotesList.Add(new MilitaryQuote(
			"Valor is superior to numbers.",
			"Flavius Vegetius Renatus"));
		
		
		militaryQuotesList.Add(new MilitaryQuote(
			"Courage in a soldier is heightened by intimate knowledge of his profession.",
			"Flavius Vegetius Renatus"));
		
		
		militaryQuotesList.Add(new MilitaryQuote(
			"Few men are born brave. Many become so through training and force of discipline.",
			"Flavius Vegetius Renatus"));
		
		
		
		
		// World War II
		militaryQuotesList.Add(new MilitaryQuote(
			"History does not long entrust the care of freedom to the weak or the timid.",
			"Gen Dwight Eisenhower"));
		
		militaryQuotesList.Add(new MilitaryQuote(
			"What counts is not necessarily the size of the dog in the fight -- it's the size of the fight in the dog.",
			"Gen Dwight Eisenhower"));
		
		
		militaryQuotesList.Add(new MilitaryQuote(
			"Carry out every act of your life as though it were your last.",
			"Marcus Aurelius"));
		
		// Desert Storm
		militaryQuotesList.Add(new MilitaryQuote(
			"There are no secrets to a successful campaign. It is the result of preparation, hard work, and learning from failure.",
			"Gen Colin Powell"));
		
		
		// Vietnam
		militaryQuotesList.Add(new MilitaryQuote(
			"If you find yourself in a fair fight, you didn't plan your mission properly.",
			"Col David Hackworth"));
		
		
		militaryQuotesList.Add(new MilitaryQuote(
			"No guts, no glory.",
			"Maj Gen Frederick Blesse"));
		
		
		// The bracketed translation is part of the quote text, so it prints inside the closing
		// quotation mark, as "Latin [English]".
		militaryQuotesList.Add(new MilitaryQuote(
			"De Oppresso Liber [To Free the Oppressed]",
			"US Army Special Forces motto"));
		
		
		
		
		
		
		

		// Ancient
		militaryQuotesList.Add(new MilitaryQuote(
			"The art of war is, in the end, the art of maintaining one's freedom of action.",
			"Xenophon"));
		
		
		// Text ending in a question mark keeps it; formatting never adds or removes end
		// punctuation.
		militaryQuotesList.Add(new MilitaryQuote(
			"Come on you sons of bitches! Do you want to live forever?",
			"Gun Sgt Dan Daly"));

		
		// Ancient
		militaryQuotesList.Add(new MilitaryQuote(
			"Freedom is what we reap from this way of life.",
			"Agesilaus of Sparta"));
		
		
		// Ancient
		militaryQuotesList.Add(new MilitaryQuote(
			"The purpose of all war is peace.",
			"St Augustine"));

		
		// Ancient
		militaryQuotesList.Add(new MilitaryQuote(
			"The god of war despises those who hesitate.",
			"Euripides"));

		
		// Ancient
		militaryQuotesList.Add(new MilitaryQuote(
			"I am more afraid of our own mistakes than of our enemies' designs.",
			"Pericles"));
		
		
		// Ancient
		militaryQuotesList.Add(new MilitaryQuote(
			"The cruelty of war results in peace.",
			"Publilius Syrus"));
		
		// Ancient
		militaryQuotesList.Add(new MilitaryQuote(
			"Pardon one offence and you encourage the commission of many.",
			"Publilius Syrus"));

		// Ancient
		militaryQuotesList.Add(new MilitaryQuote(
			"A Spartan does not ask how many enemies but where they are.",
			"Agis II of Sparta"));
		
		
		// Ancient
		militaryQuotesList.Add(new MilitaryQuote(
			"Fortes fortuna adiuvat [Fortune favours the bold]",
			"Terence"));
		
		
		// Ancient
		militaryQuotesList.Add(new MilitaryQuote(
			"Arms keep peace.",
			"Roman proverb"));
		
		
		// Ancient
		militaryQuotesList.Add(new MilitaryQuote(
			"Fortis cadere, cedere non potest [A brave man may fall, but he will not yield]",
			"Ancient Latin proverb"));
		
		
		// Ancient
		militaryQuotesList.Add(new MilitaryQuote(
			"To blunder twice is not allowed in war.",
			"Roman proverb"));
		
		
		// Ancient
		militaryQuotesList.Add(new MilitaryQuote(
			"Victory loves prudence.",
			"Roman proverb"));
	}

	
	/// <summary>
	/// Unity's integer Random.Range excludes its upper bound, so passing Count yields an index from
	/// 0 to Count - 1; with ten entries, 0 through 9.
	/// </summary>
	public string GetRandomQuote ()
	{
		// Each entry has the same 1 in Count chance per call, and two calls can return the same
		// quote in a row since nothing records the previous pick.
		MilitaryQuote randomQuote = militaryQuotesList[Random.Range(0, militaryQuotesList.Count)];
		// Formatting happens on each call, so changes made through Quote or Author on a stored
		// entry show on the next draw.
		return randomQuote.GetEntireFormattedQuote();
	}
}
