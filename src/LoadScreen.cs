/*
 * Shows a random gladiator quote and, after a short wait, hands the chosen scene and the progress
 * slider to GameStatus.LoadScene. It also offers a game reset, which clears the item effect state
 * and targets the "Gladiators" scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadScreen : MonoBehaviour {
	public GameStatus gameStatus;
	public Text quoteText;
	public Slider loadingSlider;
	public string sceneToLoad;
	public GameObject QuoteObject;
	public GameObject GladiatorSpecsObject;

	public bool isPalace;

	public bool isExiting;

	private float timeToWait = 0.25f; // after wait, the load scene wil
	private float timeStarted;
	private bool isStarted;
	private string[] quotes;

	public static float startTime;

	public static bool isResetGame = false;

	public void loadScene() {
		startTime = Time.time;
		// Setting isStarted makes Update start the timed wait.
		isStarted = true;
		timeStarted = Time.time;
		string[] quoteArray = gameStatus.translator.getGladiatorStringArray("quote");
		quoteText.text = quoteArray[Random.Range(0, quoteArray.Length)];
		quoteText.enabled = true;
	}

	void Awake() {
		loadingSlider.value = 0f;
	}

	public void setScene(string sceneName) {
		sceneToLoad = sceneName;
	}

	public void resetGame() {
		ItemDatabase.resetDataBase();
		sceneToLoad = "Gladiators";
		loadScene();
	}

	public void switchToQuote() {
		if(GladiatorSpecsObject != null) {
			GladiatorSpecsObject.SetActive(false);
		}
		if(QuoteObject != null) {
			QuoteObject.SetActive(true);
		}
	}

	void Update () {
		if(isStarted) {
			
			float timeElapsed = Time.time - timeStarted;
			// isStarted is cleared before loading, so LoadScene runs once for each loadScene call.
			if(timeElapsed >= timeToWait) {
				isStarted = false;
				gameStatus.LoadScene(sceneToLoad, loadingSlider);
			}
		}
	}

	/// <summary>
	/// Resets the game.
	/// </summary>
	public void gameOverButtonClicked() {

		Transform canvas = GameObject.FindWithTag("MainCanvas").GetComponent<Transform>();

		canvas.GetComponent<MenuManager>().ShowMenu(GetComponent<Transform>().GetComponent<Menu>());
		// The reset runs after this menu is shown and before the specs panel is swapped for the
		// quote; the reset pref is then set to 0.
		resetGame();
		switchToQuote();
		PlayerPrefs.SetInt(GameStatus.GAME_TO_RESET, 0);
	}
}
