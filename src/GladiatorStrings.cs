/*
 * Holds the game's fixed text: an intro paragraph built on demand, plus public arrays of tips,
 * cheering, booing and idle crowd lines, boss-fight chatter, and trainer and shop greetings. Only
 * getIntroText runs code per call, and it fetches the gladiator's name anew each time. The arrays
 * are plain data with no selection logic here, and their contents are set once when the class's
 * static fields initialize.
 */
using UnityEngine;

public static class GladiatorStrings{

	/// <summary>
	/// Builds the opening story text from a random year, the gladiator's name and his class.
	/// </summary>
	public static string getIntroText()
	{
		// Random.Range with ints excludes 35, so it yields 0 to 34 and range falls between 31 and
		// 65; a roll of 10 gives 55, shown as "- 55 BC -".
		int range = 65 - Random.Range(0, 35);
		// Placeholder {0} takes range, {1} the name fetched now and {2} the text form of
		// GameStatus.gladiatorClass; the triple newline after the year leaves two blank lines
		// before the story.
		return string.Format("- {0} BC -\n\n\n" +
			"In a land far far away,\n\n" +
			"a gladiator by the name of {1} begins his journey as an apprentice {2}.\n\nHe is promised his freedom, but only if he fights well.", range, GladiatorNamer.getName(), GameStatus.gladiatorClass);
	}


	/// <summary>
	/// Each entry embeds escaped double quotes, so the text itself begins and ends with quote
	/// marks; sayings sit alongside gameplay hints about stamina, stances, breakage and item
	/// identification.
	/// </summary>
	public static string[] tip = new string[]{
		"\"The urge to save humanity is almost always a false front for the urge to rule.\"",
		"\"The greatest victory is that which requires no battle.\"",
		"\"The supreme art of war is to subdue the enemy without fighting.\"",
		"\"Only the dead have seen the end of war.\"",
		"\"Hunger increases as days pass.\"",
		"\"Weapons and armors are prone to breakage.\"",
		"\"Throwing items costs 50% less stamina, if you're a rogue or a warrior.\"",
		"\"Wearing or using an item in battle will identify it.\"",
		"\"Equipable items can also be thrown.\"",
		"\"Falling breaks defensive stance.\"",
		"\"He that endureth to the end shall be saved.\"",
		"\"Knowing is half the battle, and the other half is violence.\"",
		"\"It's better to stand and fight. If you run, you'll only die tired.\"",
		"\"Pesky ads can be skipped after 5 seconds.\"",
		"\"Evil's greatest weapons are power and hypocrisy.\"",
		"\"In the long run, a healthy mind is able to dwell only in a healthy body\"",
		"\"It is a common defect in man not to make any provision in the calm against the tempest.\"",
		"\"Failing to run away from battle will end your turn.\"",
		"\"It is much safer to be feared then loved.\"",
		"\"Suffering should not be a means to an end, but the end itself.\"",
		"\"Charging for a spell gives you extra armor.\"",
		"\"Cure removes and prevents negative effects.\""
	};

	/// <summary>
	/// Entries that call GladiatorNamer.getFullName() are concatenated once, at static
	/// initialization, so they keep the name returned at that moment rather than looking it up when
	/// shown.
	/// </summary>
	public static string[] bossText = new string[]{
		"Ooo Boss!",
		"Boss is strong!",
		"Boss is handsome!",
		"I is scared, I mean hungry...",
		"Why he so big?!",
		"I like this boss!",
		"This boss is so handsome!",
		"Somebody spilled ale on my seat",
		"I love you " + GladiatorNamer.getFullName() + "!!!",
		GladiatorNamer.getFullName() + " is my favorite gladiator.",
		"Do you think " + GladiatorNamer.getFullName() + " would give me his authograph?",
		"Mary me " + GladiatorNamer.getFullName() + "!!!",
		"In my day, bosses were bigger than that!",
		"I might not eat this week if this guy looses...",
		"Freemasons rule the world!",
		"Where's the party after?",
		"Do you think " + GladiatorNamer.getFullName() + " is single?"
	};

	/// <summary>
	/// Excited or puzzled crowd shouts, kept apart from the booing lines in crowdBooText.
	/// </summary>
	public static string[] crowdText = new string[]{
		"WOW!",
		"I WANT MORE!",
		"AMAZING!",
		"AAAAH!",
		"I need a toilet!",
		"MORE!",
		"BLOOD!",
		"YEAH!",
		"Em português por favor",
		"AAAAAAAAAAAAAAH!",
		"Meh...",
		"O M G",
		"Insane!",
		"Dope!",
		"5 Stars!!!",
		"What did I miss?",
		"What happened?",
		"When does the racing start?"
	};

	/// <summary>
	/// Dismay and mockery lines such as "HE CAN'T DIE!" and "Money back please!", a separate pool
	/// from the cheering in crowdText.
	/// </summary>
	public static string[] crowdBooText = new string[]{
		"BOO!",
		"NOOO!",
		"AAAAH!",
		"DAMN!!!",
		"HE CAN'T DIE!",
		"PLEASE COME BACK!",
		"He dead?!",
		"Dead?",
		"Rekt lol",
		"That must hurt!",
		"Ouch I got some in my eye!",
		"BOM!",
		"Pwned lol",
		"O snap!",
		"DAAAMN!",
		"Money back please!"
	};

	/// <summary>
	/// The largest pool: everyday spectator chatter, including lines in Russian and Portuguese,
	/// with no reference to the gladiator's name.
	/// </summary>
	public static string[] publicText = new string[]{
		"I come for bread, I stay for blood!",
		"I like!",
		"This battle pleases me!",
		"Why can't we all be friends?",
		"I wish there was more ads...",
		"Much muscles",
		"Much strong",
		"Где русский?",
		"Em português por favor!",
		"Where is the exit?",
		"That bubble blocks my view...",
		"I wish popcorn existed...",
		"YEAH!",
		"My wife thinks I have work",
		"This makes me forget my hard life!",
		"Brutus you here?",
		"Excuse me, is this seat 2C?",
		"Figulus, Brutus is not here!",
		"Damn, who let Figulus in?",
		"This really makes you think...",
		"Am I real?",
		"Damn UI blocking my view.",
		"Am I Figlus?",
		"Anybody else like that last ad?",
		"Hey, this is not Gladiator Racing!",
		"The guy in front of me is sticky",
		"I'm being entertained!",
		"Why are the graphics so bad?",
		"4.5 Stars",
		"Bom de mais!",
		"Muito bom mesmo!",
		"Quiet you damn kids!",
		"Them damn kids with their gladiators!",
		"Where's the guy who throws us bread?",
		"You're in my seat buddy!",
		"Don't call me buddy guy!",
		"No, no hablo ingles!",
		"Why do they run like penguins?",
		"The guy on the left looks smart.",
		"I live for this!!!",
		"What's with all the masonic symbolism?",
		"Damn, I can't here anything!",
		"Hello?",
		"Is it me you're looking for?",
		"When does the fighting begin?",
		"Why they stop and wait like that?",
		"God another turn-based fight...",
		"No this is seat 3B!",
		"You guys do no this is fake right?",
		"They don't actually die.. do they?",
		"I got some blood in my bread!",
		"What is this! Where's the race?"
	};

	/// <summary>
	/// Short urging lines that push for speed.
	/// </summary>
	public static string[] trainerText = new string[]{
		"Hit that quickly!!",
		"Show me what you've got!",
		"Come on! As fast as you can!"
	};

	/// <summary>
	/// Greetings for the magic shop keeper; two lines also appear in shopText.
	/// </summary>
	public static string[] magicShopText = new string[]{
		"Hello!",
		"O it's you!",
		"You're my favorite customer.",
		"The other shop keeper is a crook.",
		"Do I know you?",
		"You're not going to rob me right?"
	};

	/// <summary>
	/// General shop greetings, kept separate from magicShopText even though some lines match.
	/// </summary>
	public static string[] shopText = new string[]{
		"Hey there!",
		"You again!",
		"You're my favorite customer.",
		"O hai Johnny I didn't know it was you.",
		"The other shop keeper is a crook."
	};
}
