/*
 * Connects the game to the Gree SDK for achievements, one leaderboard and score reporting, and
 * keeps achievement progress in PlayerPrefs under each achievement's ID. Start fills the ID table
 * and loads saved progress. Signing in through showLeaderboard or showAchievements loads the
 * server's achievements, which onAchievementsLoaded merges, and loads the player's score into
 * highScore. A leaderboard request parks its callback in a field for its time scope and asks for
 * friends' scores first. When that list is empty or holds only the player, it retries globally,
 * then builds one ScoreSet of at most NUM_SCORES entries and invokes the callback once before
 * clearing it.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections;
using System.Collections.Generic;

public class GREE : MonoBehaviour
{
	/// <summary>
	/// Values index achievementIDs and achievementProgress directly, so the member count must equal
	/// NUM_ACHIEVEMENTS (17).
	/// </summary>
	public enum Achievements
	{
		FirstRun,
		SpeedDemon,
		RumRunner,
		Golden,
		Hucked,
		Lifer,
		TimeToKill,
		OnTheScoreboard,
		Scoretastic,
		Scoremonger,
		DeliveryBoy,
		OfficialCurrier,
		Deliverance,
		SpareChange,
		Coinage,
		Mint,
		LikeUs
	};

	public delegate void LoginCallback();

	public struct ScoreListing
	{
		public string name;
		public string score;
		public string rank;
	};

	/// <summary>
	/// playerIndex is the player's position in scoreListings, or -1 when the player is not listed;
	/// every ScoreSet built in this class has success set to true.
	/// </summary>
	public struct ScoreSet
	{
		public List<ScoreListing> scoreListings;
		public bool success;
		public int playerIndex;
	}

	public delegate void ScoresCallback( ScoreSet scores );

	private const string APP_ID = "YOUR_GREE_APP_ID";
	private const string LEADERBOARD_ID = "10000994";
	public const int NUM_ACHIEVEMENTS= 17;
	public const int NUM_SCORES = 4;
	/// <summary>
	/// Longer names are cut to 15 characters and get "..." appended, so a listed name is at most 18
	/// characters.
	/// </summary>
	public const int PLAYER_NAME_MAX_LEN = 15;
	
	/// <summary>
	/// Both scopes start at FriendsOnly, switch to Global for a single retry, and are reset once a
	/// non-empty result has been turned into a ScoreSet.
	/// </summary>
	private UserScope thisWeekUserScope = UserScope.FriendsOnly;
	private UserScope allTimeUserScope = UserScope.FriendsOnly;
	
	/// <summary>
	/// Filled by loadUserScore after sign-in and 0 until then; a value of 0 keeps the player from
	/// being appended to score lists.
	/// </summary>
	private long highScore;
	private string userID;
	/// <summary>
	/// Each holds the pending caller for its time scope. A second request of the same scope before
	/// results arrive replaces the first caller, and results that arrive while the field is null
	/// are dropped.
	/// </summary>
	private ScoresCallback scoresAllTimeCallback;
	private ScoresCallback scoresThisWeekCallback;
	
	private string[] achievementIDs = new string[NUM_ACHIEVEMENTS];
	private double[] achievementProgress = new double[NUM_ACHIEVEMENTS];
	
	/// <summary>
	/// Null until onAchievementsLoaded runs; while it is null, reportAchievementComplete changes
	/// only local state.
	/// </summary>
	private IAchievement[] greeAchievements;
	
	void Awake()
	{
	}

	void Start ()
	{	
		achievementIDs[(int)Achievements.FirstRun] = "10002526";
		achievementIDs[(int)Achievements.SpeedDemon] = "10002527";
		achievementIDs[(int)Achievements.RumRunner] = "10002528";
		achievementIDs[(int)Achievements.Golden] = "10002529";
		achievementIDs[(int)Achievements.Hucked] = "10002530";
		achievementIDs[(int)Achievements.Lifer] = "10002531";
		achievementIDs[(int)Achievements.TimeToKill] = "10002532";
		achievementIDs[(int)Achievements.OnTheScoreboard] = "10002533";
		achievementIDs[(int)Achievements.Scoretastic] = "10002534";
		achievementIDs[(int)Achievements.Scoremonger] = "10002535";
		achievementIDs[(int)Achievements.DeliveryBoy] = "10002536";
		achievementIDs[(int)Achievements.OfficialCurrier] = "10002537";
		achievementIDs[(int)Achievements.Deliverance] = "10002538";
		achievementIDs[(int)Achievements.SpareChange] = "10002539";
		achievementIDs[(int)Achievements.Coinage] = "10002540";
		achievementIDs[(int)Achievements.Mint] = "10002541";
		achievementIDs[(int)Achievements.LikeUs] = "10002542";

		
		for(int i = 0; i < NUM_ACHIEVEMENTS; i++)
		{
			// PlayerPrefs.GetFloat returns 0 for a key that was never saved, so achievements with
			// no saved progress start at 0.
			achievementProgress[i] = PlayerPrefs.GetFloat(achievementIDs[i]);
		}
	}
	
	void Update()
	{
	}
	
	/// <summary>
	/// Only waits delay seconds when delay is positive; this coroutine does not sign in.
	/// </summary>
	public IEnumerator login(int delay = 0)
	{
		if(delay > 0)
		{
			yield return new WaitForSeconds(delay);
		}
	}
	
	/// <summary>
	/// Calls the callback at once, without checking connection state.
	/// </summary>
	public void login(LoginCallback callback)
	{
		callback();
	}
	
	private void loadUserScore()
	{
		Gree.Leaderboard.LoadLeaderboards(1, ushort.MaxValue, (ILeaderboard[] lbs) =>
		{
			// Only the first leaderboard returned is used. highScore changes only when its scores
			// load successfully and the local user's score is a Gree.Score.
			Gree.Leaderboard granBoard = lbs[0] as Gree.Leaderboard;
			
			granBoard.LoadScores((bool success) => {
				if (success) {
					Gree.Score gs = granBoard.localUserScore as Gree.Score;
					if (gs != null)
					{
						highScore = gs.value;
					}
				}
			});
		});
	}
	
	public bool isConnected()
	{
		return Gree.Authorizer.IsAuthorized();
	}
	
	private void onAchievementsLoaded( IAchievement[] achievements )
	{
		greeAchievements = achievements;
		
		// Records which local indices the server returned, so the second loop can handle the rest.
		List<int> savedIndexs = new List<int>();

		foreach( IAchievement a in achievements )
		{
			for(int i = 0; i < NUM_ACHIEVEMENTS; i++)
			{
				if(achievementIDs[i] == a.id)
				{
					savedIndexs.Add(i);
					float localProgress = PlayerPrefs.GetFloat(achievementIDs[i]);
					// Higher server progress overwrites memory and PlayerPrefs. Higher local
					// progress is passed to reportAchievementProgress with forceReport set, which
					// writes it even when the in-memory value is 100; for example, server 50 and
					// local 100 takes the second branch.
					if(a.percentCompleted > localProgress)
					{
						achievementProgress[i] = a.percentCompleted;
						PlayerPrefs.SetFloat(achievementIDs[i], (float)a.percentCompleted);
					}
					else if(localProgress > a.percentCompleted)
					{
						reportAchievementProgress((Achievements)i, localProgress, true);
					}
				}
			}
		}

		// Achievements the server did not return are handled the same way when their saved
		// progress is above 0.
		for(int i = 0; i < NUM_ACHIEVEMENTS; i++)
		{
			if(savedIndexs.Contains(i))
				continue;

			float localProgress = PlayerPrefs.GetFloat(achievementIDs[i]);
			if(localProgress > 0)
			{
				reportAchievementProgress((Achievements)i, localProgress, true);
			}
		}
	}
	
	public void showLeaderboard()
	{
		if ( Gree.Authorizer.IsAuthorized() ) 
		{
			launchGREEDashboard("2");
		} 
		else 
		{
			Gree.Authorizer.Login((user) => {
				// userID must be set before launchGREEDashboard, which sends it as user_id; the
				// achievement and score loads are started before the dashboard opens.
				userID = user.userName;
				Gree.Achievement.LoadAchievements(1, ushort.MaxValue, onAchievementsLoaded);
				loadUserScore();
				launchGREEDashboard("2");
			});
		}
	}
	
	public void showAchievements()
	{
		if ( Gree.Authorizer.IsAuthorized() ) 
		{
			launchGREEDashboard("4");
		} 
		else 
		{
			Gree.Authorizer.Login((user) => {
				userID = user.userName;
				Gree.Achievement.LoadAchievements(1, ushort.MaxValue, onAchievementsLoaded);
				loadUserScore();
				launchGREEDashboard("4");
			});
		}
	}
	
	private void launchGREEDashboard( string mode )
	{
		Hashtable parameters = new Hashtable();
		parameters.Add("app_id", APP_ID);
		parameters.Add("user_id", userID);
		parameters.Add("KeyMode", mode);
		Gree.Dashboard.Launch(parameters);
	}

	public void getThisWeekScores( ScoresCallback callback )
	{
		loadLeaderboard(TimeScope.Week, callback);
	}
	
	public void getAllTimeScores( ScoresCallback callback )
	{
		loadLeaderboard(TimeScope.AllTime, callback);
	}
	
	private void loadLeaderboard( TimeScope timeScope, ScoresCallback callback )
	{
		if ( timeScope == TimeScope.Week )
		{
			scoresThisWeekCallback = callback;
			// Passes 1 and NUM_SCORES (4) as the range for the fixed leaderboard ID; the result
			// arrives in onThisWeekScoresLoaded.
			Gree.Leaderboard.LoadScores( LEADERBOARD_ID, thisWeekUserScope, timeScope, 1, NUM_SCORES, onThisWeekScoresLoaded );
		}
		else
		{
			scoresAllTimeCallback = callback;
			Gree.Leaderboard.LoadScores( LEADERBOARD_ID, allTimeUserScope, timeScope, 1, NUM_SCORES, onAllTimeScoresLoaded );
		}
	}
	
	private void onThisWeekScoresLoaded( IScore[] scores )
	{
		if ( scoresThisWeekCallback == null )
		{
			return;
		}

		// Example: a friends-only load that returns just the player's own score switches to Global
		// and calls getThisWeekScores again with the same stored callback. The global result skips
		// this block because the scope is no longer FriendsOnly, so there is at most one retry.
		if ( thisWeekUserScope == UserScope.FriendsOnly )
		{
			if ( scores == null 
			    || scores.Length == 0 
			    || ( scores.Length == 1 && scores[0].userID == userID ) )
			{
				thisWeekUserScope = UserScope.Global;
				getThisWeekScores( scoresThisWeekCallback );
				return;
			}
		}
		
		// An empty result is delivered as a successful, empty ScoreSet. This path does not reset
		// thisWeekUserScope, so after an empty global retry the scope stays Global for the next
		// request.
		if ( scores == null || scores.Length == 0 )
		{
			ScoreSet scoreSet = new ScoreSet();
			scoreSet.scoreListings = new List<ScoreListing>();
			scoreSet.playerIndex = -1;
			scoreSet.success = true;
			
			if ( scoresThisWeekCallback != null )
			{
				scoresThisWeekCallback( scoreSet );
				scoresThisWeekCallback = null;
			}
		}
		else
		{
			onThisWeekUsersLoaded( scores );
		}
	}

	/// <summary>
	/// Builds at most NUM_SCORES listings from the loaded scores and skips any whose userID is
	/// null.
	/// </summary>
	private void onThisWeekUsersLoaded( IScore[] scores )
	{
		ScoreSet scoreSet = new ScoreSet();
		scoreSet.scoreListings = new List<ScoreListing>( NUM_SCORES );
		scoreSet.success = true;
		scoreSet.playerIndex = -1;
		
		for(int i = 0; i < scores.Length && i<GREE.NUM_SCORES; i++ )
		{
			var scoreListing = new ScoreListing();
			scoreListing.name = scores[i].userID;
			scoreListing.score = scores[i].formattedValue;
			scoreListing.rank = scores[i].rank.ToString();

			if(scoreListing.name != null)
			{
				if ( scoreListing.name.Length > PLAYER_NAME_MAX_LEN )
				{
					scoreListing.name = scoreListing.name.Substring( 0, PLAYER_NAME_MAX_LEN ) + "...";
				}
				// Drops the last 7 characters of the formatted value, so a 10-character string
				// keeps its first 3; formattedValue must be at least 7 characters long here.
				scoreListing.score = scoreListing.score.Substring(0, scoreListing.score.Length-7);
				
				scoreSet.scoreListings.Add( scoreListing );
				
				if ( scores[i].userID == userID )
				{
					// This is a position in the list, not the leaderboard rank.
					scoreSet.playerIndex = scoreSet.scoreListings.Count - 1;
				}
			}
		}
		
		// When the player has a known score but is not among the loaded entries, an entry with
		// rank "0" is added. If the list is already full, it replaces the last entry: with 4
		// listings it overwrites index 3.
		if ( highScore > 0 && scoreSet.playerIndex == -1)
		{
			var scoreListing = new ScoreListing();
			scoreListing.name = userID;
			// Unlike loaded entries, this is the raw number with no characters trimmed.
			scoreListing.score = highScore.ToString();
			scoreListing.rank = "0";
			
			if(scoreListing.name != null)
			{
				if ( scoreListing.name.Length > PLAYER_NAME_MAX_LEN )
				{
					scoreListing.name = scoreListing.name.Substring( 0, PLAYER_NAME_MAX_LEN ) + "...";
				}

				if(scoreSet.scoreListings.Count < GREE.NUM_SCORES)
				{
					scoreSet.scoreListings.Add( scoreListing );
				}
				else
				{
					scoreSet.scoreListings[GREE.NUM_SCORES-1] = scoreListing;
				}
			}
		}

		if ( scoresThisWeekCallback != null )
		{
			scoresThisWeekCallback( scoreSet );
			scoresThisWeekCallback = null;
		}
		// Restores friends-first loading for the next request.
		thisWeekUserScope = UserScope.FriendsOnly;
	}
	
	/// <summary>
	/// Follows the same flow as onThisWeekScoresLoaded, using the all-time scope and callback
	/// fields.
	/// </summary>
	private void onAllTimeScoresLoaded( IScore[] scores )
	{
		if ( scoresAllTimeCallback == null )
		{
			return;
		}

		if ( allTimeUserScope == UserScope.FriendsOnly )
		{
			if ( scores == null 
			    || scores.Length == 0 
			    || ( scores.Length == 1 && scores[0].userID == userID ) )
			{
				allTimeUserScope = UserScope.Global;
				getAllTimeScores( scoresAllTimeCallback );
				return;
			}
		}
		
		if ( scores == null || scores.Length == 0 )
		{
			ScoreSet scoreSet = new ScoreSet();
			scoreSet.scoreListings = new List<ScoreListing>();
			scoreSet.playerIndex = -1;
			scoreSet.success = true;
			
			if ( scoresAllTimeCallback != null )
			{
				scoresAllTimeCallback( scoreSet );
				scoresAllTimeCallback = null;
			}
		}
		else
		{
			onAllTimeUsersLoaded( scores );
		}
	}
	
	/// <summary>
	/// Applies the same rules as onThisWeekUsersLoaded, including the 7-character trim and the
	/// appended player entry.
	/// </summary>
	private void onAllTimeUsersLoaded( IScore[] scores )
	{
		ScoreSet scoreSet = new ScoreSet();
		scoreSet.scoreListings = new List<ScoreListing>( NUM_SCORES );
		scoreSet.success = true;
		scoreSet.playerIndex = -1;
		
		for(int i = 0; i < scores.Length && i<GREE.NUM_SCORES; i++ )
		{
			var scoreListing = new ScoreListing();
			scoreListing.name = scores[i].userID;
			scoreListing.score = scores[i].formattedValue;
			scoreListing.rank = scores[i].rank.ToString();

			if(scoreListing.name != null)
			{
				if ( scoreListing.name.Length > PLAYER_NAME_MAX_LEN )
				{
					scoreListing.name = scoreListing.name.Substring( 0, PLAYER_NAME_MAX_LEN ) + "...";
				}

				scoreListing.score = scoreListing.score.Substring(0, scoreListing.score.Length-7);
				
				scoreSet.scoreListings.Add( scoreListing );
				
				if ( scores[i].userID == userID )
				{
					scoreSet.playerIndex = scoreSet.scoreListings.Count - 1;
				}
			}
		}
		if ( highScore > 0 && scoreSet.playerIndex == -1)
		{
			var scoreListing = new ScoreListing();
			scoreListing.name = userID;
			scoreListing.score = highScore.ToString();
			scoreListing.rank = "0";
			
			if(scoreListing.name != null)
			{
				if ( scoreListing.name.Length > PLAYER_NAME_MAX_LEN )
				{
					scoreListing.name = scoreListing.name.Substring( 0, PLAYER_NAME_MAX_LEN ) + "...";
				}
				
				if(scoreSet.scoreListings.Count < GREE.NUM_SCORES)
				{
					scoreSet.scoreListings.Add( scoreListing );
				}
				else
				{
					scoreSet.scoreListings[GREE.NUM_SCORES-1] = scoreListing;
				}
			}
		}

		if ( scoresAllTimeCallback != null )
		{
			scoresAllTimeCallback( scoreSet );
			scoresAllTimeCallback = null;
		}
		allTimeUserScope = UserScope.FriendsOnly;
	}
	
	public long getHighScore()
	{
		return highScore;
	}
	
	public void reportScore( int score )
	{
		// Keeps the best score under "HighScoreRetry" and reports it. onScoreReported deletes that
		// key after a successful report.
		if(score > PlayerPrefs.GetInt("HighScoreRetry"))
		{
			PlayerPrefs.SetInt("HighScoreRetry", score);
		}
		// The score passed in is reported, not the stored best; the result arrives in
		// onScoreReported.
		Gree.Leaderboard.ReportScore( LEADERBOARD_ID, score, onScoreReported );
	}
	
	private void onScoreReported( bool success )
	{
		if ( success )
		{
			PlayerPrefs.DeleteKey("HighScoreRetry");
		}
	}
	
	/// <summary>
	/// Always writes 100 locally. Returns true only if the in-memory progress was already 100, and
	/// false on the call that completes it. The server's achievement with the same ID is reported.
	/// </summary>
	public bool reportAchievementComplete( Achievements achievement )
	{
		PlayerPrefs.SetFloat(achievementIDs[(int)achievement], 100);
		
		if(achievementProgress[(int)achievement] != 100)
		{
			if(greeAchievements != null)
			{
				// Every server achievement with the matching ID is set to 100 and reported;
				// onReportedAchievementComplete ignores the outcome.
				foreach( IAchievement a in greeAchievements )
				{
					if(a.id == achievementIDs[(int)achievement])
					{
						a.percentCompleted = 100;
						a.ReportProgress(onReportedAchievementComplete);
					}
				}
			}
			achievementProgress[(int)achievement] = 100;
			return false;
		}
		else
		{
			return true;
		}
	}
	
	public void reportAchievementProgress(Achievements achievement, double progress, bool forceReport = false)
	{
		// Progress that has reached 100 is kept unless forceReport is set.
		if(forceReport || achievementProgress[(int)achievement] != 100)
		{
			// Only PlayerPrefs and memory are written here, and nothing is sent to the server; the
			// double is narrowed to float for storage.
			PlayerPrefs.SetFloat(achievementIDs[(int)achievement], (float)progress);
			achievementProgress[(int)achievement] = progress;
		}
	}
	
	private void onReportedAchievementComplete(bool success)
	{
	}
}
