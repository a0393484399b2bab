using UnityEngine;

public class SoundManager : MonoBehaviour {

	/// <summary>
	/// Each frame of game over restarts a three-second fade of this object's AudioSource, with the
	/// volume going to 0 and the pitch to 1.
	/// </summary>
	private const float FADE_OUT_TIME = 3f;
	private const int NORMAL_PITCH = 1;
	private const float SLOW_PITCH = 0.6f;
	private const int TIME_TO_DECREASE = 3;
	private const int TIME_TO_INCREASE = 2;

	public AudioSource MenuMusic; // AudioSource that will handle all the main menu screen music
	public AudioSource GameMusic; // AudioSource that will handle all the game music
	public AudioSource ScoreMusic;// AudioSource that will handle all the final scores screen music
	public AudioSource RiverSound;// AudioSource that will handle the river sound
	public AudioSource HowToMusic;// AudioSource that will handle the how to screen music
	
	public VOICE v;
	public GameObject gm;
	
	// Use this for initialization
	void Start () {
				v = GameObject.Find("VOICE").GetComponent<VOICE>(); // Get the VOICE manager component
				GameMusic.Stop(); // Stop the game music
				ScoreMusic.Stop();// Stop the score music
				HowToMusic.Stop();// Stop the howTo music
	}
	
	// Update is called once per frame
	void Update () {
		// This check runs every frame, so the fade is issued again on each frame for as long as
		// gameOver stays true.
		if(gm.GetComponent<GameManager>().gameOver){
			// fade out the game music because the game is over
			iTween.AudioUpdate(this.gameObject, 0, 1, FADE_OUT_TIME);
		}
		
		// Each pitch change below applies to the AudioSource on this object, not to any of the
		// music sources listed above.
		if(gm.GetComponent<GameManager>().GetGotMolasses()){
			// If the player got the molasses, slow down the game music
			audio.pitch = SLOW_PITCH;
		}
		// if the player did not get the molasses, the pitch is not normal and the clock is not warning, reset the speed
		else if(audio.pitch < NORMAL_PITCH && !gm.GetComponent<GameManager>().clockWarned){
			audio.pitch = NORMAL_PITCH;
		}
		// if the player did not get the molasses, the pitch is not normal and the clock is warning, set the speed fast
		else if(audio.pitch < NORMAL_PITCH && gm.GetComponent<GameManager>().clockWarned) {
			setFast();
		}
	}
	
	// Play the game music
	public void PlayGameMusic(){
		// Every Play method stops the other three sources, so only one music track sounds at a
		// time.
		MenuMusic.Stop();
		ScoreMusic.Stop();
		GameMusic.Play();
		// The volume is set back to 1 because the game-over fade may have left it at 0.
		GameMusic.volume = 1;
		HowToMusic.Stop();
	}
	// Play the score music
	public void PlayScoreMusic(){
		GameMusic.Stop();
		MenuMusic.Stop();
		ScoreMusic.Play();
		HowToMusic.Stop();
	}	
	// Play the how to music
	public void PlayHowToMusic(){
		GameMusic.Stop();
		MenuMusic.Stop();
		ScoreMusic.Stop();
		HowToMusic.Play();
	}	
	// Play the menu music
	public void PlayMenuMusic(){
		GameMusic.Stop();
		MenuMusic.Play();
		ScoreMusic.Stop();
		HowToMusic.Stop();
	}
	
	// Set the game music to fast
	public void setFast(){
		// This pitch is above NORMAL_PITCH, so Update's reset branches do not undo it. Only
		// molasses (0.6) or setNormal changes it.
		audio.pitch = 1.6f;
	}
	
	// Set the game music to normal
	public void setNormal(){
		audio.pitch = NORMAL_PITCH;
	}
	
	// Play the voiceover "start game"
	public void PlayVOStartGame(){
		v.PlayVOStartGame();
	}
	// Play the voiceover "dead"
	public void PlayVODead(){
		v.PlayVODead();
	}
	// Play the voiceover "delivery"
	public void PlayVODelivery(bool CoinFlag){
		v.PlayVODelivery(CoinFlag);
	}
	// Play the voiceover "game over"
	public void PlayVOGameOver(){
		v.PlayVOGameOver();
	}
	// Play the voiceover "ice"
	public void PlayVOIce(){
		v.PlayVOIce();
	}
	// Play the voiceover "celebration"
	public void PlayVOCelebration(){
		v.PlayVOCelebration();
	}
	// Play the cute effect "confetti"
	public void PlayEffectConfetti(){
		v.PlayEffectConfetti();
	}
	// Play the crashing effect "breaking"
	public void PlayEffectBreaking(){
		v.PlayEffectBreaking();
	}
	// Play the bonus sound one
	public void PlayEffectBonus1(){
		v.PlayEffectBonus1();
	}
	// Play the bonus sound two
	public void PlayEffectBonus2(){
		v.PlayEffectBonus2();
	}
	// Play the bonus sound three
	public void PlayEffectBonus3(){
		v.PlayEffectBonus3();
	}
	// Play any one of the two cheer random options
	public void RandomCheer(){
		v.RandomCheer();
	}
}
