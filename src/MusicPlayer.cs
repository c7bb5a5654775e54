/*
 * Plays background music and a crowd loop through two AudioSource fields. Each clip is loaded from
 * Resources the first time it is asked for and kept in a static field, so later calls and later
 * MusicPlayer instances reuse it. Every music request goes through selectAndPlay, which swaps the
 * clip on currentMusic by disabling the source, assigning the clip and enabling it again. The
 * crowd loop is switched on and off by enabling the crowd source.
 */
using UnityEngine;

public class MusicPlayer : MonoBehaviour {

	public AudioSource currentMusic;
	public AudioSource crowd;

	static AudioClip MainMenu_clip = null;
	static AudioClip Town_clip = null;
	static AudioClip Battle1_clip = null;
	static AudioClip Battle2_clip = null;
	static AudioClip Battle3_clip = null;
	static AudioClip crowdSound_clip = null;



	public static MusicPlayer instance;

	void Awake(){
		// Only the first MusicPlayer is registered as instance; later ones still run Awake and set
		// up their own crowd source.
		if (instance == null)
			instance = this;


		// crowd sound load:
		if(crowdSound_clip == null){
			crowdSound_clip = Resources.Load<AudioClip>("Audio/crowd_scream");
		}

		// The crowd clip is only assigned here; it is not heard until playCrowd enables the
		// source.
		crowd.clip = crowdSound_clip;
	}

	public void playMenuMusic(){
		// Menu and town music switch the crowd off, while the battle methods leave the crowd in
		// whatever state it already has.
		crowd.enabled = false;		
		if(MainMenu_clip == null)
		{
			MainMenu_clip = Resources.Load<AudioClip>("Audio/IntroMenu-Prologue");		
		}
		selectAndPlay(MainMenu_clip);
	}

	public void playTownMusic(){
		crowd.enabled = false;
		
		if(Town_clip == null)
		{
			Town_clip = Resources.Load<AudioClip>("Audio/Town");		
		}
		selectAndPlay(Town_clip);
	}

	public void playBattle1(){

		if(Battle1_clip == null)
		{
			Battle1_clip = Resources.Load<AudioClip>("Audio/MusicGladiators");		
		}	
		selectAndPlay(Battle1_clip);
	}

	public void playBattle2(){
		if(Battle2_clip == null)
		{
			Battle2_clip = Resources.Load<AudioClip>("Audio/MusicBoss0");		
		}	
		selectAndPlay(Battle2_clip);
	}

	public void playBattle3(){
		if(Battle3_clip == null)
		{
			Battle3_clip = Resources.Load<AudioClip>("Audio/MusicBoss1");		
		}	
		selectAndPlay(Battle3_clip);
	}

	public void stopCurrent(){
		currentMusic.enabled = false;
	}

	public void playCurrent(){
		currentMusic.enabled = true;
	}

	public void playCrowd(){
		Debug.Log ("PlayCrowd");
		// The crowd is only enabled when the sound option is on.
		if (!Option.soundOn)
			return;
		crowd.enabled = true;
	}

	public void stopCrowd(){
		crowd.enabled = false;
	}

	private void selectAndPlay(AudioClip audioClip){
				// When music is off, the request is ignored and the clip already on currentMusic
				// is left unchanged.
				if (!Option.musicOn)
						return;
						stopCurrent ();
						currentMusic.clip = audioClip;
						playCurrent ();
	}
	
}
