using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Missile.
/// </summary>
public class Missile : MonoBehaviour {

	// Attributes:
	public float missileSpeed;
	private string targetString;
	private float finalSpeed;
	public float lifeTime;
	private Transform missileTransform;

	public static List<Missile> missileList = new List<Missile>();
	private bool collided;

	private int direction = 1;

	private bool alive = true;

	private string potionEffect;
	private float damage;
	private bool isStuck = false;
	private Transform transformParent;
	private bool dead = false;
	private bool stop = false;
	[SerializeField]
	private string missileName;
	public GameObject spriteChild;
	private bool chance = true;
	private int effectTurns;
	private bool canBounce;
	private bool isSpin;
	private GameStatus gameStatus;
	private bool interrupt;
	private int isMagic;


	/// <summary>
	/// Updates the missile.
	/// </summary>
	/// <returns><c>true</c>, if missile was updated, <c>false</c> otherwise.</returns>
	/// <param name="deltaTime">Delta time.</param>
	public bool update(float deltaTime){

		// update lifetime:
		lifeTime += deltaTime;

		// check if alive:
		if(lifeTime > 10){
			dead = true;
			// Past ten seconds of lifetime the missile returns to the pool; returning false tells
			// the caller to drop it from the update pass.
			ObjectPooler.Destroy(gameObject);
			return false;
		}

		// if stuck or dead:
		if(stop || missileTransform == null){
			// A stopped missile, one that has hit its target or is waiting on a bounce, keeps its
			// place and lifetime but no longer moves.
			return true;
		}
		
		// chagnes the transform to the missile speed
		if(missileSpeed!= 0){
			// Only x changes, so flight is horizontal; direction is +1 or -1 and turns the same
			// speed into either way.
			missileTransform.position = new Vector2 (missileTransform.position.x + deltaTime * missileSpeed * direction, missileTransform.position.y);

			if(isSpin){
				missileTransform.Rotate(Vector3.back,deltaTime * 1000);
			}
		}
		
		// A stuck missile follows its parent each frame, overriding the step taken above.
		if (isStuck) {
			missileTransform.position = transformParent.position;
		}

		return true;
	}
	
	/// <summary>
	/// Sticks to.
	/// </summary>
	/// <param name="transformParent">Transform parent.</param>
	public void stickTo(Transform transformParent){
		this.isStuck = true;
		this.transformParent = transformParent;
		GetComponent<Transform>().SetParent(transformParent);
	}
	
	/// <summary>
	/// Sets the chance.
	/// </summary>
	/// <param name="chance">If set to <c>true</c> chance.</param>
	public void setChance(bool chance){
		this.chance = chance;
	}
	
	/// <summary>
	/// Casts the missile.
	/// </summary>
	/// <param name="target">Target.</param>
	/// <param name="missileName">Missile name.</param>
	/// <param name="damage">Damage.</param>
	/// <param name="direction">Direction.</param>
	/// <param name="effectTurns">Effect turns.</param>
	public void castMissile(GameStatus gameStatus, string target, string missileName, float damage, int direction, int effectTurns, int isMagic){
		// set attributes
		this.gameStatus = gameStatus;
		this.isMagic = isMagic;
		lifeTime = 0;
		stop = false;
		isStuck = false;
		collided = false;
		isSpin = false;
		interrupt = false;
		dead = false;
		this.targetString = target;
		this.missileName = missileName;
		this.damage = damage;
		this.effectTurns = effectTurns;
		this.direction = direction;
		
		// Bounce must be set before setUpType so the type is read from the new name; setUpType
		// overwrites damage for armor, weapon and helmet, so the passed damage is ignored for
		// those.
		setBounce();
		setUpType();
		
		
		// Negative x scale mirrors the sprite to face its flight direction.
		missileTransform.localScale = new Vector3(1 * direction,1,1);
		
		// if there is a spriteChild:
		if (spriteChild != null) {
			spriteChild.SetActive(true);
		}
		
		// if there is a Child:
		if(transform.childCount != 0){
			missileTransform.gameObject.SetActive(true);
		}
		
		// The list entry is removed again in OnDisable, which runs when the pool deactivates the
		// object.
		missileList.Add(this);
	}

	/// <summary>
	/// Sets up type.
	/// </summary>
	private void setUpType(){
		switch(missileName){

		case "armor":
			isSpin = true;
			interrupt = true;
			// Example: with luck 4, armor deals 14.
			damage = 10 + gameStatus.getLuck();
			break;
		case "weapon":
			isSpin = true;
			interrupt = true;
			damage = 20 + gameStatus.getLuck();
			break;
		case "ring":
			isSpin = true;
			break;
		case "helmet":
			isSpin = true;
			damage = 5 + gameStatus.getLuck();
			break;

		default: break;
		}
	}

	/// <summary>
	/// Spin this instance.
	/// </summary>
	public void spin(){
		isSpin = true;
	}
	
	/// <summary>
	/// Sets whether the missile can bounce.
	/// </summary>
	private void setBounce(){
		
		switch(missileName){
			
		case "fireball":
		case "energyball": 
		case "thunderball":
		case "poisonball":
		case "sing":
		case "weaken":
		case "frostball":
		case "slash":
			canBounce = true;
			break;
		default: 
			canBounce = false;
			break;
		}
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake(){
		missileTransform = GetComponent <Transform>();
		if(missileTransform.childCount > 0){
			
			// Only the first child is taken as the sprite; fetchSprite puts it back first so this
			// index stays right on reuse.
			spriteChild = missileTransform.GetChild (0).gameObject;
			spriteChild.SetActive(true);
		}
	}

	/// <summary>
	/// Gets the child sprite.
	/// </summary>
	/// <returns>The child sprite.</returns>
	public Transform getChildSprite(){
		return spriteChild.GetComponent<Transform>();
	}
	
	/// <summary>
	/// Fetchs the sprite.
	/// 
	/// Sets back on position for object pool. 
	/// </summary>
	public void fetchSprite(){
		
		// if the parent has a sprite child returns it to its mother
		if(spriteChild != null){
			
			Transform transform = spriteChild.GetComponent<Transform>();
			
			// reset parent position:
			transform.SetParent(missileTransform);
			// Back at first sibling so Awake's GetChild(0) still finds it.
			transform.SetAsFirstSibling();
			transform.rotation = Quaternion.identity;
			transform.localScale = new Vector3(1,1,1);
		}
	}

	/// <summary>
	/// Raises the disable event.
	/// </summary>
	void OnDisable(){
		missileList.Remove (this);
	}

	/// <summary>
	/// Bounces the missile.
	/// </summary>
	public void bounceMissile(){
		
		stop = false;
		
		// Reversing direction, resetting lifetime and swapping the target lets the bounced missile
		// fly a full ten seconds and hit the thrower.
		direction *= -1;
		lifeTime = 0;
		missileTransform.localScale = new Vector3(1 * direction,1,1);
		
		if(targetString == "Opponent"){
			targetString = "Player";
		}else{
			targetString = "Opponent";
		}
	}
	
	/// <summary>
	/// Sets the potion effect.
	/// </summary>
	/// <param name="effect">Effect.</param>
	public void setPotionEffect(string effect){
		Debug.Log("MISSILE IS A POTION WITH EFFECT: " + effect);
		this.potionEffect = effect;
	}
	
	/// <summary>
	/// Gets the missile damage.
	/// </summary>
	/// <returns>The missile damage.</returns>
	public int getMissileDamage(){
		return 17;
	}

	/// <summary>
	/// Creates the splash effect.
	/// </summary>
	/// <param name="effect">Effect.</param>
	private void createSplashEffect(string effect){
		GameObject explosion;
		
		Debug.Log("Create explosion: " + effect + "ExplosionPrefab");
		
			try{ 
				explosion = ObjectPooler.instantiate(effect + "ExplosionPrefab");
				explosion.transform.position = missileTransform.position;
				explosion.SetActive(true);
				// dead is only set when the pooled explosion was found and placed; the catch
				// swallows a null from the pool.
				dead = true;
			}catch(Exception){
				Debug.Log("ERROR EXPLOSION PREFAB NOT FOUND");
			}
	}
	
	/// <summary>
	/// Raises the trigger enter2 d event.
	/// </summary>
	/// <param name="col">Col.</param>
	void OnTriggerEnter2D(Collider2D col){
		
		// skips collision if already colldied:
		if(collided==true){
			// One collision per cast; collided is cleared again in castMissile.
			return;
		}
		
		// gets transform of collider:
		Transform colTransform = col.gameObject.GetComponent<Transform>();
		
		// if collided with target:
		if(col.tag == targetString){
			
			Debug.Log("COLLISION DETECTED MISSILE");
			// Stop is set before the bounce check; bounceMissile clears it again.
			stop = true;
			
			Player player = colTransform.GetComponent<Player>();
			
			// call player bounce method:
			if(canBounce && player.isBounce()){
				
				player.bounce(missileName);
				
				bounceMissile();
				return;
			}
			
			createCollisionEffect(colTransform);
		}
	}

	/// <summary>
	/// Creates the collision effect.
	/// </summary>
	/// <param name="playerTransform">Player transform.</param>
	public void createCollisionEffect(Transform playerTransform){
		
		// gets player script:
		Player player = playerTransform.GetComponent<Player>();
		collided = true;
		
		// VERY SPECIFIC CASES: POTION MISSILE, BOMB MISSILE, SPEAR MISSILE:
		if(missileName == "potion"){
			
			spriteChild.SetActive(false);
			
			createSplashEffect("throwable");	
			// A potion shows two splashes: the throwable break and one named after its effect.
			createSplashEffect(potionEffect);
			// Unknown effects fall to zero extra turns.
			int extraTurns = 0;
			switch(potionEffect){
				
			case "heal": 
				extraTurns = 0;
				break;
			case "mana": 
				extraTurns = 0;
				break;
			case "cure": 
				extraTurns = 0;
				break;
			case "stamina":
				extraTurns = 0;
				break;
			case "poisonball":
				extraTurns = 5;
				break;
			case "fireball":
				extraTurns = 3;
				break;
			case "weaken":
				extraTurns = 3;
				break;
			case "frostball": 
				extraTurns = 2;
				break;
			case "experience":
				extraTurns = 0;
				break;
			case "power":
				extraTurns = 3;
				break;
			default:
				break;
			}
			
			// sets player effect:
			player.setEffect(potionEffect, extraTurns);
			player.playSound("missile_collision_0",0.1f);
			
		} else if(missileName == "bomb"){
			
			spriteChild.SetActive(false);
			createSplashEffect("throwable");	
			createSplashEffect("bomb");
			player.applyDamage((int)damage,"orange","bomb",0);
		} else if(missileName == "spear"){
			
			// sets missile child to player:
			spriteChild.GetComponent<Transform>().SetParent(playerTransform.GetChild(0));
			createSplashEffect("throwable");	
			player.applyDamage((int)damage,"white","spear",0);
			player.playSound("missile_collision_0",0.1f);
			
		}else{

			// disables spritechild:
			if(spriteChild != null){
				spriteChild.SetActive(false);
			}

			// plays collision sound on parent:
			player.playSound("missile_collision_0",0.1f);

			createSplashEffect(missileName);
			
			// sets player effect:
			if(chance){
				player.setEffect(missileName, effectTurns);
			}
			
			// pickpocket keeps an empty alert, every name other than sing gets "missile".
			string alert = string.Empty;
			switch(missileName){
					
				case "sing":
					alert = "sing";
					break;
				case "pickpocket":
					break;
				default:
					alert = "missile";
					break;
			}
			
			player.applyDamage((int)damage,"white",alert, isMagic);

			// Only armor and weapon set interrupt, so only they break the target's action and toss
			// it.
			if(interrupt){
				player.interrupt();
				createSplashEffect("throwable");
				player.toss0();
			}
		}


		// Every path through here returns the missile to the pool.
		ObjectPooler.Destroy (gameObject);
			
	}
	
}
