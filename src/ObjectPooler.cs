/*
 * Keeps inactive copies of the spell, explosion and effect prefabs from Resources, parented under
 * this object, and hands them out by name. It also makes fresh copies of three extra prefabs on
 * request. Awake loads the assets and fills the static lists. instantiate gives out a pooled
 * object, and Destroy or kill return it by deactivating it and reparenting it here. Because the
 * state is static, the pool is shared by the whole game, and OnDestroy empties it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Diagnostics;

public class ObjectPooler : MonoBehaviour{
	
	private GameObject CBTprefab;
	private GameObject DUSTprefab;
	private GameObject textBubblePrefab;

	public GameObject[] prefabSpell;
	public GameObject[] prefabExplosion;
	public int countPerObject = 3;

	/// <summary>
	/// Holds the prefab assets themselves at fixed positions (0 CBT, 1 dust, 2 textBubble), which
	/// getPrefab relies on.
	/// </summary>
	private static List<GameObject> extraPool = new List<GameObject>();
	/// <summary>
	/// List order matters: each object handed out is moved to the end. With two copies A and B,
	/// taking A leaves B ahead of it, so the next request finds B first.
	/// </summary>
	private static List<GameObject> objectPool = new List<GameObject>(); 
	private static Transform currentTransform;
	private static Transform poolerTransform;


	void OnDestroy(){
		objectPool.Clear();
		extraPool.Clear();
	}
	
	void Awake(){
		
		CBTprefab = Resources.Load<GameObject> ("Prefabs/CBT");
		DUSTprefab = Resources.Load<GameObject> ("Prefabs/Dust");
		textBubblePrefab = Resources.Load<GameObject>("Prefabs/textBubblePrefab");

		poolerTransform = GetComponent<Transform> ();
		currentTransform = GetComponent<Transform>();
		
		// This must run after the three Resources.Load calls above, since it adds those fields.
		loadExtras ();

		loadObjects ();
	}
	
	private void loadObjects(){
		loadSpells ();
		loadExplosions ();
		loadEffects ();
	}

	private void loadExtras(){
		extraPool.Add (CBTprefab);
		extraPool.Add (DUSTprefab);
		extraPool.Add (textBubblePrefab);
	}

	private void loadEffects(){
		
		GameObject[] loadObjects = Resources.LoadAll<GameObject>("Spells/Effects");
		
		int currentObj = 0;
		
		foreach(GameObject obj in loadObjects){
			// Each effect gets two pooled copies, while spells and explosions get one each.
			for (int i=0; i < 2; i++){
				GameObject newObject = Instantiate(obj);
				// Unity appends "(Clone)" to instantiated names, so the prefab name is restored
				// here to let instantiate match by name.
				newObject.name = loadObjects[currentObj].name;
				newObject.GetComponent<Transform>().SetParent(currentTransform);
				newObject.SetActive(false);
				objectPool.Add(newObject);
			}
			currentObj ++;
		}
	}
	
	private void loadSpells(){
		
		GameObject[] loadObjects = Resources.LoadAll<GameObject>("Spells/Spells");
		
		int currentObj = 0;
		
		foreach(GameObject obj in loadObjects){
			for (int i=0; i < 1; i++){
				GameObject newObject = Instantiate(obj);
				newObject.name = loadObjects[currentObj].name;
				newObject.GetComponent<Transform>().SetParent(currentTransform);
				newObject.SetActive(false);
				objectPool.Add(newObject);
			}
			currentObj ++;
		}
	}
	
	private void loadExplosions(){
		
		GameObject[] loadObjects = Resources.LoadAll<GameObject>("Spells/Explosions");
		
		int currentObj = 0;
		
		foreach(GameObject obj in loadObjects){
			for (int i=0; i < 1; i++){
				GameObject newObject = Instantiate(obj);
				newObject.name = loadObjects[currentObj].name;
				newObject.GetComponent<Transform>().SetParent(currentTransform);
				newObject.SetActive(false);
				objectPool.Add(newObject);
			}
			currentObj ++;
		}
	}
	
	public static void getCurrentMethod(StackTrace stackTrace){
	}
	
	public static GameObject instantiate(string spellName){
		
		getCurrentMethod(new System.Diagnostics.StackTrace());
		
		GameObject foundObject = null;
		int index = -1;
		
		// The first inactive copy with a matching name is returned at once, while foundObject
		// keeps being overwritten with the last matching copy seen.
		for (int i=0; i < objectPool.Count; i++){
			
			GameObject element = objectPool[i];
			
			if(element.name == spellName){
				foundObject = element;
				index = i;
			}
			
			if(element.name == spellName && !element.activeSelf){
				objectPool.RemoveAt(i);
				objectPool.Add(element);
				return element;
			}
		}
		
		// With no name match the result is null. Missile.createSplashEffect relies on this to end
		// up in its catch block.
		if (foundObject == null){
			UnityEngine.Debug.Log ("Object: " + spellName + " NOT found!!!");
			return foundObject;
		}
		
		UnityEngine.Debug.Log ("Object: " + spellName + " already in use.");

		// When every copy is active, the last matching one is taken from its current user,
		// deactivated, moved to the end and returned. Callers must activate it themselves.
		foundObject.SetActive(false);
		objectPool.RemoveAt (index);
		objectPool.Add(foundObject);

		return foundObject;
	}

	/// <summary>
	/// Unlike instantiate, this creates a new instance on every call instead of reusing one. The
	/// key must be one of the three cases, otherwise foundObject stays null.
	/// </summary>
	public static GameObject getPrefab(string str){

			GameObject foundObject = null;
			
			switch(str){
			case "CBT":
				foundObject = Instantiate(extraPool[0]);
				break;

			case "dust":
				foundObject = Instantiate(extraPool[1]);
				break;

		case "textBubble":
			foundObject = Instantiate(extraPool[2]);
			break;

			default:
				break;		
			}


			foundObject.GetComponent<Transform>().SetParent(currentTransform);
			foundObject.SetActive(false);
			return foundObject;

	}

	/// <summary>
	/// Destroy the specified gameObject.
	/// </summary>
	/// <param name="gameObject">Game object.</param>
	public static void Destroy(GameObject gameObject){

		// checks if gameobject is a Missile type:
		Missile missile = gameObject.GetComponent<Transform>().GetComponent<Missile>();
		// Objects without a Missile component go straight back to the pool.
		if(missile == null){
			kill(gameObject);
		}

		else{
			SplashEffect splashEffect = gameObject.GetComponent<Transform>().GetComponent<SplashEffect>();
			if(splashEffect == null){
				// fetchSprite reparents the sprite child back to the missile first, for example
				// after a spear sprite was attached to a player.
				missile.fetchSprite();
				kill(gameObject);
			}
			else{
				// if the missile has not died yet:
				if(!splashEffect.isActive()){
					missile.fetchSprite();
					kill(gameObject);
				}else{
					// was not dead, is in last life now:
					splashEffect.setLiveOnce();
				}
			}
		}

	}

	/// <summary>
	/// Kill the specified gameObject.
	/// </summary>
	/// <param name="gameObject">Game object.</param>
	private static void kill(GameObject gameObject){
		// Deactivating the object is what makes instantiate treat it as free again. Reparenting it
		// and resetting its rotation undoes stickTo and the spinning, but position and scale are
		// left as they are.
		gameObject.SetActive(false);
		gameObject.GetComponent<Transform>().SetParent(poolerTransform);
		gameObject.GetComponent<Transform>().rotation = Quaternion.identity;
	}
}
