/*
 * A fighter, player or enemy, that attacks, shouts, blocks or sleeps on its turn, then hands the
 * turn on through GameStatus. It also takes damage and holds timed effects. Awake finds GameStatus
 * by object name and stores the starting strength as the base for strengthen, berserk and the
 * reverts. setEffect applies instant effects at once, refreshes an effect that is already running,
 * or adds a new Effect with an optional pooled visual and switches on the matching flag.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour {
	public bool isPlayer;
	public int health = 100, strength = 10, luck, level = 1, chanceToBounce;
	public GameObject effectImagePrefab;
	public Transform effectPanel;
	public AudioSource audioSource;
	public Animator animator;
	public bool rogue, manaBurn, spike, weaken, breakShield, asleep, stunned, haste, blocking, frozen;

	private GameStatus gameStatus;
	private List<Effect> effectList = new List<Effect>();
	private int baseStrength;
	private TextBubble bubble;

	void Awake() {
		gameStatus = GameObject.Find("GameStatus").GetComponent<GameStatus>();
		// Stored once, so later changes to strength never move the base.
		baseStrength = strength;
	}

	public bool isTurn() {
		return gameStatus.isTurn(this);
	}

	public bool getIsPlayer() {
		return isPlayer;
	}

	public List<Effect> getEffectList() {
		return effectList;
	}

	public int getBaseStrength() {
		return baseStrength;
	}

	public void attack() {
		// The target is chosen by isPlayer: the player hits currentEnemy, and the enemy hits the
		// player.
		Player other = isPlayer ? gameStatus.currentEnemy : gameStatus.getPlayer();
		other.applyDamage(strength, "white", "attack", 0);
		say("attack");
		gameStatus.endTurn(this);
	}

	public void shout() {
		// Crowd bonus grows by 10 per shout and is passed to the loot on a win.
		gameStatus.crowdBonus += 10;
		foreach(PublicBubble publicBubble in gameStatus.publicBubbles) {
			publicBubble.showCrowdScream();
		}
		gameStatus.endTurn(this);
	}

	public void block() {
		setEffect("block", 1);
		say("block");
		gameStatus.endTurn(this);
	}

	public void sleep() {
		if(isPlayer) {
			// Only the player refills the shared stamina and mana.
			gameStatus.currentStamina = gameStatus.currentMana = 100f;
		}
		setEffect("sleep", 1);
		say("sleep");
		gameStatus.endTurn(this);
	}

	// One bubble per fighter, hidden two seconds after each line.
	public void say(string keyword) {
		if(bubble == null) {
			// The bubble is fetched on the first line and reused after that.
			bubble = ObjectPooler.getPrefab("textBubble").GetComponent<TextBubble>();
			bubble.transform.position = transform.position;
		}
		bubble.say(DialogGenerator.getDialog(keyword));
		GameStatus.objectsInQueueList.Add(new QueueObject(2f, bubble.hide));
	}

	public void setEffect(string effectName, int turns) {
		switch(effectName) {
		// Instant effects return before the list, so no Effect is stored for them.
		case "heal":
			health += 25;
			return;
		case "mana":
			gameStatus.currentMana = 100f;
			return;
		case "stamina":
			gameStatus.currentStamina = 100f;
			return;
		case "cure":
			foreach(Effect effect in effectList.ToList()) {
				effect.removeNonPassiveEffect();
			}
			return;
		}
		// Applying the same effect again resets its turns instead of adding a second one.
		Effect current = effectList.Find(e => e.effectName == effectName);
		if(current != null) {
			current.reset(turns);
			return;
		}
		GameObject effectObject = ObjectPooler.instantiate(effectName + "EffectPrefab");
		// When no prefab of that name exists, the Effect is still added, with no visual.
		if(effectObject != null) {
			effectObject.transform.position = transform.position;
			effectObject.SetActive(true);
		}
		effectList.Add(new Effect(effectObject, turns, effectName, gameStatus, this));
		// Effect turns these off when it ends.
		switch(effectName) {
		case "frostball":
			freeze(true);
			break;
		case "haste":
			setHaste(true);
			break;
		case "berserk":
			setBerserk(true);
			break;
		case "block":
			setBlock(true);
			break;
		}
	}

	public bool isBounce() {
		// Range(0, 100) gives 0 to 99, so a chance of 25 bounces on 25 of 100 values.
		return Random.Range(0, 100) < (isPlayer ? gameStatus.chanceToBounce : chanceToBounce);
	}

	public void bounce(string missileName) {
		playSound("bounce");
	}

	public void applyDamage(int damage, string color, string alert, int isMagic) {
		// Damage is ignored after the battle or once this fighter is down, so endBattle runs only
		// once per death.
		if(gameStatus.battleOver || health < 1) {
			return;
		}
		if(blocking) {
			// Integer halving rounds down: 15 damage while blocking takes 7.
			damage /= 2;
		}
		health -= damage;
		GameObject cbt = ObjectPooler.getPrefab("CBT");
		Text cbtText = cbt.GetComponent<Text>();
		cbtText.text = "-" + damage;
		// "orange" and "red" pick their colours, and any other value shows white.
		cbtText.color = color == "orange" ? new Color(1f, 0.5f, 0f) : color == "red" ? new Color(1f, 0f, 0f) : new Color(1f, 1f, 1f);
		cbt.transform.position = transform.position;
		cbt.SetActive(true);
		if(health < 1) {
			// Dead is set to 2 for the player and 1 for the enemy.
			animator.SetInteger("Dead", isPlayer ? 2 : 1);
			gameStatus.endBattle(this);
		}
	}

	public void interrupt() {
		Effect blockEffect = effectList.Find(e => e.effectName == "block");
		if(blockEffect != null) {
			blockEffect.removeEffect();
		}
	}

	public void toss0() {
		animator.SetTrigger("toss0");
	}

	public void playSound(string clipName) {
		playSound(clipName, 1f);
	}

	public void playSound(string clipName, float volume) {
		if(Option.soundOn) {
			audioSource.PlayOneShot(Resources.Load<AudioClip>("Audio/" + clipName), volume);
		}
	}

	public void setStrengthen(bool on) {
		if(on) {
			// Integer maths: base 10 gives 15, base 7 gives 10. Berserk below doubles the base
			// instead.
			strength = baseStrength + baseStrength / 2;
		}
	}

	public void setBerserk(bool on) {
		if(on) {
			strength = baseStrength * 2;
		}
	}

	public void setRogue(bool on) { rogue = on; }
	public void setManaBurn(bool on) { manaBurn = on; }
	public void setSpike(bool on) { spike = on; }
	public void setWeaken(bool on) { weaken = on; }
	public void setBreakShield(bool on) { breakShield = on; }
	public void setAsleep(bool on) { asleep = on; }
	public void setStunned(bool on) { stunned = on; }
	public void setHaste(bool on) { haste = on; }
	public void setBlock(bool on) { blocking = on; }
	public void freeze(bool on) { frozen = on; }
}
