/*
 * Runs the title menu. It slides the menu objects on and off screen with iTween moves and sends
 * button presses to the game manager, the gree component, analytics events and outside pages.
 * Start shows the main layout and starts the gree login coroutine. MorePressed and BackPressed
 * swap between two layouts, MoreOptions and AddInterface, and leave the menu usable. StartGame,
 * HowToPressed and CreditsButtonPressed set pressed and slide everything away. After that, Init
 * must be called to unlock the menu and restart Play's particles.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
	
	/// <summary>
	/// Once set, every handler that checks it ignores further taps; only Init clears it.
	/// </summary>
	private bool pressed;
	
	public AudioClip buttonSound;
	public GameObject Play;
	public GameObject Achievements;
	public GameObject Credits;
	public GameObject HowTo;
	public GameObject Leaderboard;
	public GameObject Title;
	public GameObject Facebook;
	
	public GameObject MoreButton;
	public GameObject BackButton;

	public GameObject SurveyButton;
	
	/// <summary>
	/// Looked up by object name in Start, so an object named "GREE" carrying that component must
	/// exist by then.
	/// </summary>
	private GREE gree;
	
	public Camera camera;
	
	void Start () {
		// The More and Back buttons wait 0.65 s on first display; BackPressed shows the same
		// layout with no wait.
		AddInterface(0.65f);
		gree = GameObject.Find("GREE").GetComponent<GREE>();
		StartCoroutine(gree.login(1));
	}
	
	void Update () {
	
	}
	
	/// <summary>
	/// Undoes what the three exit handlers did, so the menu responds again and Play's child emitter
	/// restarts.
	/// </summary>
	public void Init() {
		pressed = false;
		Play.GetComponentInChildren<ParticleEmitter>().emit = true;
	}
	
	public void showLeaderboard() {
		if(!pressed) {
			FlurryAndroid.logEvent("LeaderboardButton");
			
			audio.PlayOneShot(buttonSound);
			gree.showLeaderboard();
		}
	}
	
	public void showSurvey() {
		if(!pressed) {
			FlurryAndroid.logEvent("SurveyButton");
			audio.PlayOneShot(buttonSound);
			Application.OpenURL("http://www.surveymonkey.com/s/FWPZ8QQ");	
		}
	}
	
	public void showAchievements() {
		if(!pressed) {
			FlurryAndroid.logEvent("AchievementsButton");
			audio.PlayOneShot(buttonSound);
			gree.showAchievements();
		}
	}
	
	/// <summary>
	/// Both More and Back go to the same local spot (1.176, 0.855), the position BackButton takes
	/// when hidden in AddInterface. The Title leaves over 1.5 s while everything else takes 0.5 s.
	/// </summary>
	void removeInterface() {
		iTween.MoveTo(Title, iTween.Hash("y", 1.705404f, "islocal", true, "x", -1.254057f,"time", 1.5f));
		
		iTween.MoveTo(MoreButton, iTween.Hash("islocal", true, "x", 1.176196f, "y", 0.8554636f, "time", 0.5f));
		iTween.MoveTo(BackButton, iTween.Hash("islocal", true, "x", 1.176196f, "y", 0.8554636f, "time", 0.5f));

		
		iTween.MoveTo(SurveyButton, iTween.Hash("x", -1.016777f,"time", 0.5f));
		iTween.MoveTo(Leaderboard, iTween.Hash("x", -1.322359f,"time", 0.5f));
		iTween.MoveTo(Achievements, iTween.Hash("x", -1.341908f,"time", 0.5f));
		iTween.MoveTo(HowTo, iTween.Hash("x", -1.332814f,"time", 0.5f));
		iTween.MoveTo(Credits, iTween.Hash("x", -1.3658608f,"time", 0.5f));
		
		iTween.MoveTo(Play, iTween.Hash("x", 1.1306798f,"time", 0.5f));
		iTween.MoveTo(Facebook, iTween.Hash("x", -1.322359f,"time", 0.5f));
		
	}
	/// <summary>
	/// d delays only MoreButton and BackButton; Title and Play wait a fixed 0.3 s. MoreButton ends
	/// at the visible spot and BackButton at the hidden one, the reverse of MoreOptions. The side
	/// buttons return to the same off-screen x values that removeInterface uses.
	/// </summary>
	public void AddInterface(float d) {
		float delay = 0.3f;
		// Bottom-left corner of the viewport at the near plane. Only its x is used, so the Title
		// keeps the same offset from the screen's left edge at any width.
		Vector3 pos = camera.ViewportToWorldPoint(new Vector3(0 , 0,camera.nearClipPlane));;
		
		iTween.MoveTo(Title, iTween.Hash("y", 0.007307395f, "islocal", true, "x", pos.x+0.76075065f,"time", 0.5f,"delay",delay));
		iTween.MoveTo(MoreButton, iTween.Hash("x", 0.4971314f, "y", 0.8554636f, "time", 0.5f, "islocal", true, "delay", d));
		iTween.MoveTo(BackButton, iTween.Hash("x", 1.176196f, "y", 0.8554636f, "time", 0.5f, "islocal", true, "delay",d));
		
		iTween.MoveTo(SurveyButton, iTween.Hash("x", -1.016777f,"time", 0.5f));
		iTween.MoveTo(Leaderboard, iTween.Hash("x", -1.322359f,"time", 0.5f));
		iTween.MoveTo(Achievements, iTween.Hash("x", -1.341908f,"time", 0.5f));
		iTween.MoveTo(HowTo, iTween.Hash("x", -1.332814f,"time", 0.5f));
		iTween.MoveTo(Credits, iTween.Hash("x", -1.3658608f,"time", 0.5f));
		iTween.MoveTo(Facebook, iTween.Hash("x", -1.322359f,"time", 0.5f));
		
		iTween.MoveTo(Play, iTween.Hash("x", 0.408204f,"time", 0.5f, "delay", delay));
	}
	
	public void HowToPressed() {
		if(!pressed) {
			FlurryAndroid.logEvent("HowButton");
			pressed = true;
			GameObject.Find("GameManager").GetComponent<GameManager>().StartHowTo();
			audio.PlayOneShot(buttonSound);
			Play.GetComponentInChildren<ParticleEmitter>().emit = false;
			removeInterface();
		}
	}
	
	public void MorePressed() {
		if(!pressed) {
			FlurryAndroid.logEvent("MoreButton");
			audio.PlayOneShot(buttonSound);
			MoreOptions();
		}
	}
	
	public void BackPressed() {
		print("pressed");
		if(!pressed) {
			audio.PlayOneShot(buttonSound);
			AddInterface(0.0f);
		}
	}
	
	
	
	void CreditsButtonPressed() {
		if(!pressed) {
			FlurryAndroid.logEvent("CreditsButton");
			removeInterface();
			pressed = true;
			GameObject.Find("GameManager").GetComponent<GameManager>().CreditsState();
			GameObject.Find("Credits").GetComponent<Credits>().InitMove();
			Play.GetComponentInChildren<ParticleEmitter>().emit = false;
			audio.PlayOneShot(buttonSound);
		}
	}
	
	/// <summary>
	/// Swaps More and Back, then slides each side button to its own base x plus the shared shift x
	/// (0.635) and a small tweak. Example: Leaderboard goes to -0.3875942 + 0.635 + 0.1 =
	/// 0.3474058. The delays stagger the arrivals: Survey at 0 s, Leaderboard 0.3, Achievements
	/// 0.4, HowTo 0.5, Credits 0.55, Facebook 0.7.
	/// </summary>
	public void MoreOptions() {
		float delay = 0.3f;
		float x = 0.635f;
		iTween.MoveTo(MoreButton, iTween.Hash("x", 1.176196f, "y", 0.8554636f, "time", 0.5f, "islocal", true));
		iTween.MoveTo(BackButton, iTween.Hash("x", 0.4971314f, "y", 0.8554636f, "time", 0.5f, "islocal", true));

		iTween.MoveTo(SurveyButton, iTween.Hash("x", -0.276777f + x+0.1f,"time", 0.5f));
		
		iTween.MoveTo(Leaderboard, iTween.Hash("x", -0.3875942f + x+0.1f,"time", 0.5f, "delay",delay));
		iTween.MoveTo(Achievements, iTween.Hash("x", -0.333983f + x+0.03f,"time", 0.5f,"delay",delay+0.1f));
		iTween.MoveTo(HowTo, iTween.Hash("x", -0.4887338f + x-0.01f , "time", 0.5f,"delay",delay+0.2f));
		iTween.MoveTo(Credits, iTween.Hash("x", -0.1113132f + x-0.02f,"time", 0.5f,"delay",delay+0.25f));
		iTween.MoveTo(Facebook, iTween.Hash("x", -0.4075942f + x+0.15f, "time", 0.5f,"delay",delay+0.4f));
		
		// Play moves 0.635 right of its AddInterface spot, to 1.043204.
		iTween.MoveTo(Play, iTween.Hash("x", 0.408204f + x,"time", 0.5f, "delay", delay));
	}
	
	public void StartGame() {
		if(!pressed) {
			FlurryAndroid.logEvent("StartButton");
			pressed = true;
			GameObject.Find("GameManager").GetComponent<GameManager>().StartGame();
			audio.PlayOneShot(buttonSound);
			Play.GetComponentInChildren<ParticleEmitter>().emit = false;
			removeInterface();
		}
	}
	
	/// <summary>
	/// Does not check pressed and plays no sound. Each call opens the page and reports the LikeUs
	/// achievement again.
	/// </summary>
	public void FacebookButton() {
		
		FlurryAndroid.logEvent("FacebookButton");
		Application.OpenURL("http://bit.ly/AWfbAndroid");
		
		gree.reportAchievementComplete(GREE.Achievements.LikeUs);
	}
}
