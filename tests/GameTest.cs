using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a fresh game: saved state cleared, the store unpaid, the log captured, and a
// scene built by the example host's own scene code.
public abstract class GameTest {
	protected readonly StringWriter log = new StringWriter ();

	protected GameTest () {
		PlayerPrefs.DeleteAll ();
		UnityEngine.Purchasing.UnityPurchasing.paymentsAccepted = false;
		UnityEngine.Random.InitState (1);
		Console.SetOut (log);
	}

	protected static GameStatus load (string scene) {
		Scenes.load (scene);
		return Scenes.find<GameStatus> ("GameStatus");
	}
}
