/*
 * Returns a random line of battle speech for an action key, drawn from fixed phrase pools.
 * getDialog maps the key to its pool and hands that array to getRandom, which picks one entry with
 * equal odds. The block line holding the gladiator's full name is built once, when the static
 * fields initialize, and keeps the name returned then.
 */
using UnityEngine;
using System;

public class DialogGenerator : MonoBehaviour {

	//Attack Message
	static string[] attack = new string[]{
		"Prepare to die!", 
		"Here I come!",
		"Why are you still standing!",
		"AAAH!",
		"@#$#!"};

	//Cast Message
	static string[] cast = new string[]{
		"Catch this!",
		"Heads up!",
		"Fore!",
		"Pew Pew!",
		"Eat this!"
	};
	
	//Self Cast Message
	static string[] self = new string[]{
		"Hmm!",
		"HAA!",
		"Can you handle this!",
		"Let's get serial!",
		"Now it's personal!",
		"Arg!",
		"Hmm...",
		"This will be fun"
		
	};


	//Charge Message
	static string[] charge =new string[]{
		"You just wait!",
		"This will be good!",
		"You might not survive this!"
	};

	//Sleep Message
	static string[] sleep = new string[]{
		"Zzz"
	};

	//Block Message
	static string[] block = new string[]{
		"Block!",
		"Come at me!",
		"Let's see what you got!",
		"Show me what you can do " + GladiatorNamer.getFullName() + "!"
	};

	public static string getDialog(string str){
			
		string returnString = string.Empty;
		switch(str){
			case("attack"):
				returnString = getRandom(attack);
				break;
			case("cast"):
				returnString = getRandom(cast);
				break;
			case("self"):
				returnString = getRandom(self);
				break;
			case("charge"):
				returnString = getRandom(charge);
				break;
			case("sleep"):
				returnString = getRandom(sleep);
				break;
			case("block"):
				returnString = getRandom(block);
				break;
			default:
				// Unknown keys, including ones that differ only in letter case, come back
				// unchanged, so literal text can pass through the same call.
				returnString = str;
				break;
		}
		return returnString;
	}
	
	private static string getRandom(string[] array){
		// The int overload excludes the upper bound, so indexes run from 0 to Length - 1.
		return array[UnityEngine.Random.Range(0,array.Length)];
	}
}
