/*
 * Wraps one dialog string in a class that Unity can serialize.
 */
using UnityEngine;

[System.Serializable]
public class Dialog{

	public string text;
}
