using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loot animator.
/// animates loot after winning battle against npc gladiators
/// </summary>
public class LootAnimator : MonoBehaviour {

	/// <summary>
	/// The text animator.
	/// </summary>
	public GameObject textAnimator; //The animator for the text that appears
	public Text nameText; //Text for the name of the opponent gladiator
	public Text goldBonusText; //Text for the gold bonus you gain. Ascends
	public Text crowdBonusText; //Text for the crowd bonus you gain. Ascends 
	public Text expText; //Text for the experience you gain. Ascends
	private int textCount; // Tells which textbeing animated
	private float timeToChange = 0.02f; //Time that must be elapsed before number changes in text
	public GameObject[] itemsToShow;
	public GameStatus gameStatus;
	/// <summary>
	/// Only min is used, as the lowest step per tick for gold and exp.
	/// </summary>
	private const int max = 50;
	private const int min = 10;
	private bool isAnimating;
	private float timeSinceLastChange;
	private int goldBonus;
	private int crowdBonus;
	private int exp;
	private int currentGold;
	private int currentCrowd;
	private int currentExp;
	private int increment;

	/// <summary>
	/// Initiate the specified gladiatorName, goldBonus, crowdBonus and exp.
	/// </summary>
	public void initiate(string gladiatorName, int goldBonus, int crowdBonus, int exp) {
		this.goldBonus = goldBonus;
		this.crowdBonus = crowdBonus;
		this.exp = exp;
		// The step is goldBonus / 100, so the count ascends over about two seconds of ticks; the
		// step is never below min.
		this.increment = (int) (goldBonus / (2f / timeToChange));
		if(increment < min) {
			increment = min;
		}
		nameText.text = string.Format("{1} {0}!", gladiatorName, gameStatus.translator.translate("You defeated"));
		nameText.gameObject.SetActive(true);
		GameStatus.playMiss();
	}

	public void startAnimation() {
		isAnimating = true;
		GameStatus.playMiss();
	}
	
	/// <summary>
	/// The caller supplies deltaTime, so nothing moves unless it is driven externally.
	/// </summary>
	public void update(float deltaTime) {
		if(!isAnimating) {
			return;
		}
		timeSinceLastChange += deltaTime;
		if(timeSinceLastChange >= timeToChange) {
			timeSinceLastChange = 0f;
			
			switch(textCount) {
			// The first step only reveals the line and then pauses until the next button press.
			case 0: //Gold Bonus
				goldBonusText.gameObject.SetActive(true);
				isAnimating = false; //Set Animating to false so when the button is pressed numbers start increasing 
				++textCount;
				break;
			case 1: //Increment gold bonus
				currentGold += increment;
				GameStatus.playPoint();
				if(currentGold >= goldBonus) {
					isAnimating = false;
					++textCount;
					// The value is clamped so that overshooting by the step still shows the exact
					// bonus.
					currentGold = goldBonus;
				}
				goldBonusText.text = string.Format("{1}: +{0}", currentGold, gameStatus.translator.translate("Gold"));
				if(!isAnimating) {
					crowdBonusText.gameObject.SetActive(true);
				}
				break;
			case 2: //Increment crowd bonus
				// The crowd bonus counts by one per tick, so large values take crowdBonus times
				// 0.02 seconds.
				++currentCrowd;
				GameStatus.playPoint();
				if(currentCrowd >= crowdBonus) {
					isAnimating = false;
					++textCount;
					currentCrowd = crowdBonus;
				}
				crowdBonusText.text = string.Format("{1}: +{0}", currentCrowd, gameStatus.translator.translate("Crowd Bonus"));
				
				if(!isAnimating) {
					expText.gameObject.SetActive(true);
				}
				break;
			case 3: //Increment exp
				// Exp reuses the gold-based step, so its speed depends on the gold bonus.
				currentExp += increment;
				GameStatus.playPoint();
				if(currentExp >= exp) {
					isAnimating = false;
					++textCount;
					currentExp = exp;
				}
				expText.text = string.Format("{1}: +{0}", currentExp, gameStatus.translator.translate("Experience"));
				if(!isAnimating) {
					finish();
				}
				break;
			}
		}
	}

	private void finish() {
		GameStatus.playMiss();
		for(int i = 0; i < itemsToShow.Length; ++i) {
			itemsToShow[i].SetActive(true);
		}
	}
}
