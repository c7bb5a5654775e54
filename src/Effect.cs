/*
 * Models one status effect on a Player. Every constructor creates an icon from the player's
 * effectImagePrefab under its effectPanel, and every constructor except the hunger one applies the
 * effect through applyEffectOnPlayer. The caller ticks timed effects through addTurn. Removal
 * clears the applied state, ends the icon and the visual object, and drops the effect from the
 * list it got from player.getEffectList(). Passive effects are never removed, and hunger effects
 * are removed only through removeHunger.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



public class Effect {
	
	private GameObject effect;
	private GameStatus gameStatus;

	public int turns;
	private int initialTurns;
	public string effectName;

	private GameObject effectImage;

	private Player player;
	private bool isPlayer;
	private List <Effect> effectList;

	private bool isHunger;
	private bool isPassive;

	private bool isNonCurable;
	

    /// <summary>
    /// Hunger effect: the icon comes from getHungerSprite(hungerID), and no turn count or player
    /// flag is set. isHunger makes removeEffect ignore it until removeHunger clears the flag.
    /// </summary>
    public Effect(string effectName, int hungerID, GameStatus gameStatus, Player player) {
		isPlayer = player.getIsPlayer ();
		this.gameStatus = gameStatus;
		this.effectName = effectName;
		this.player = player;
		effectList = player.getEffectList ();

		GameObject eImage = gameStatus.instantiate (player.effectImagePrefab);
		Transform eTransform = eImage.GetComponent <Transform> ();
		eTransform.SetParent (player.effectPanel);
		eTransform.localScale = new Vector3 (1f, 1f, 1f);
		eTransform.GetComponent <Image> ().sprite = gameStatus.getHungerSprite (hungerID);

		this.effectImage = eImage;

		isHunger = true;
		checkIfNonCurable ();
	}

	/// <summary>
	/// Passive effect with no turn count. isPassive is never cleared, so every removal path returns
	/// early and its player flags stay set.
	/// </summary>
	public Effect(string effectName, GameStatus gameStatus, Player player) {
		isPlayer = player.getIsPlayer ();
		this.gameStatus = gameStatus;
		this.effectName = effectName;
		this.player = player;
		effectList = player.getEffectList();

		GameObject eImage = gameStatus.instantiate (player.effectImagePrefab);
		Transform eTransform = eImage.GetComponent <Transform> ();
		eTransform.SetParent (player.effectPanel);
		eTransform.localScale = new Vector3 (1f, 1f, 1f);
		eTransform.GetComponent <Image> ().sprite = gameStatus.getActionSprite (effectName);

		this.effectImage = eImage;

		isPassive = true;
		applyEffectOnPlayer ();
		checkIfNonCurable ();
	}

    /// <summary>
    /// Timed effect. initialTurns keeps the starting count for reset(), and effect is the visual
    /// object that removeEffect later ends.
    /// </summary>
    public Effect(GameObject effect, int turns, string effectName, GameStatus gameStatus, Player player) {
		isPlayer = player.getIsPlayer ();
		this.gameStatus = gameStatus;
		this.effect = effect;
		this.turns = this.initialTurns =  turns;
		this.effectName = effectName;
		this.player = player;
		effectList = player.getEffectList();

		GameObject eImage = gameStatus.instantiate (player.effectImagePrefab);
		Transform eTransform = eImage.GetComponent <Transform> ();
		eTransform.SetParent (player.effectPanel);
		eTransform.localScale = new Vector3 (1f, 1f, 1f);
		eTransform.GetComponent <Image> ().sprite = gameStatus.getActionSprite (effectName);

		this.effectImage = eImage;

		applyEffectOnPlayer ();
		checkIfNonCurable ();
	}

	/// <summary>
	/// These four are skipped by removeNonPassiveEffect, so a full cure leaves them running.
	/// </summary>
	private void checkIfNonCurable() {
		switch (effectName) {
		case "sleep":
		case "cure":
		case "charge":
		case "block":
			isNonCurable = true;
			break;
		default:
			break;
		}
	}

	/**
	 * In here we check what effect we apply on player so that we can check for it during the process
	 **/
	private void applyEffectOnPlayer() {
		switch (effectName) {
		case "rogue":
			player.setRogue (true);
			break;
		case "manaburn":
			player.setManaBurn (true);
			break;
		case "spike":
			player.setSpike (true);
			break;
		case "strenghten":
			player.setStrengthen (true);
			break;
		case "magicshield":
			if (isPlayer) {
				// The player side raises the shared gameStatus value, and any other side raises
				// the current enemy's value. removeEffect subtracts the same 30, so a chance of 10
				// goes to 40 and back to 10.
				gameStatus.chanceToBounce += 30;
			} else {
				gameStatus.currentEnemy.chanceToBounce += 30;
			}
			break;
		case "weaken":
			player.setWeaken (true);
			break;
		case "breakshield":
			player.setBreakShield (true);
			break;
		case "sing":
			player.setAsleep (true);
			break;
		case "bash":
			player.setStunned (true);
			break;
		default:
			break;
		}
	}


	private void Destroy(GameObject gameObject) {
		gameStatus.destroy (gameObject);
	}

	public void reset(){
		turns = initialTurns;
	}

	/// <summary>
	/// Changes only the remaining count, so a later reset() still returns to the constructor's
	/// value.
	/// </summary>
	public void reset(int turns){
		this.turns = turns;
	}

	public override string ToString() {
	   return this.effectName;
	}
		
	/// <summary>
	/// Counts one turn down and removes the effect at zero or below. Returning false tells the
	/// caller the effect is gone: with 2 turns, the first call returns true and the second returns
	/// false.
	/// </summary>
	public bool addTurn() {
		turns--;

		if (turns <= 0) {
			removeEffect ();
			return false;
		}

		return true;
	}

	public void removeHunger() {
		if (!isHunger) {
			return;
		}

		this.isHunger = false;
		removeEffect ();
	}

	// Used to cure completely - things like potions, etc.
	public void removeNonPassiveEffect() {
		if (isNonCurable) {
			return;
		}

		removeEffect ();
	}

	/// <summary>
	/// Hunger and passive effects leave here with their icons and flags intact.
	/// </summary>
	public void removeEffect() {
		if (isHunger || isPassive) {
			return;
		}

		if (effectImage != null) {
			Destroy (effectImage);
		}
		// Without a visual object the effect only leaves the list. With one, a SplashEffect is
		// told to live once, and any other object goes to ObjectPooler.Destroy.
		if (effect == null) {
			effectList.Remove (this);
		} else {
			Transform effectTransform = effect.GetComponent <Transform> ();
			if (effectTransform.GetComponent <SplashEffect> () != null) {
				effectTransform.GetComponent <SplashEffect> ().setLiveOnce ();
			} else {
				ObjectPooler.Destroy(effect);
			}
		}
			


		// Undoes the player state. Berserk and strengthen also revert slots 0 and 1 in gameStatus.
		switch (effectName) {
		case "rogue":
			this.player.setRogue (false);
			break;
		case "manaburn":
			this.player.setManaBurn (false);
			break;
		case "spike":
			this.player.setSpike (false);
			break;
		case "berserk":
			gameStatus.revertFromBerserk (0);
			gameStatus.revertFromBerserk (1);
			this.player.setBerserk (false);
			break;
		case "strenghten":
			gameStatus.revertFromStrengthen (0);
			gameStatus.revertFromStrengthen (1);
			this.player.setStrengthen (false);
			break;
		case "magicshield":
			if (isPlayer) {
				gameStatus.chanceToBounce -= 30;
			} else {
				gameStatus.currentEnemy.chanceToBounce -= 30;
			}
			break;
		case "frostball":
			this.player.freeze (false);
			break;
		case "haste":
			this.player.setHaste (false);
			break;
		case "weaken":
			player.setWeaken (false);
			break;
		case "breakshield":
			player.setBreakShield (false);
			break;
		case "block":
			this.player.setBlock (false);
			break;
		case "sing":
			this.player.setAsleep (false);
			break;
		case "bash":
			this.player.setStunned (false);
			break;

		default:
			break;
		}
			effectList.Remove (this);
			
	}




}
