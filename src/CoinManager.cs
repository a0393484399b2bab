/*
 * Places coins on the board by taking them from CoinPool, calling ResetCoin, moving them and then
 * calling ActivateCoin with a lifetime in seconds. Update spawns a stack of three every few
 * seconds while GAME_STATE is GAME, with the gap and coin value set by difficulty; the other
 * methods lay fixed patterns on request. Positions snap to a grid with step 0.0998 (0.3992 × 2.5 /
 * 10), measured from x = -0.3992 and y = -0.5487206.
 */
using UnityEngine;

public class CoinManager : MonoBehaviour {
	
	public GameObject coinPrefab;
	
	public GameObject coin2Prefab;
	
	public GameObject coin3Prefab;
	
	public float spawnAmountCoin;
	
	private float zVal = .8811f;
	
	private CoinPool cp;
	private GameManager gm;
	// Use this for initialization
	void Start () {
		Messenger.AddListener<bool>( "Coin: Deactivate", OnStartCoinSpawn );
		gm = GameObject.Find("GameManager").GetComponent<GameManager>();
		cp = GameObject.Find("CoinPool").GetComponent<CoinPool>();
	}
	
	/// <summary>
	/// The same "Coin: Deactivate" broadcast that clears the coins also postpones the next timed
	/// spawn by a full delay.
	/// </summary>
	void OnStartCoinSpawn( bool tf ) {
		spawnAmountCoin = Time.time + getNewCoinDelay();
	}

	public void ScatterBoard () {
		// Lays a 3 by 2 block of six coins, each living 5 seconds; PackOfCoinBottom reads neither
		// argument.
		PackOfCoinBottom(12, 5);
	}
	
	// Update is called once per frame
	//spawns coins continuously. it's based on difficulty
	void Update () {
		
		// Spawns only while GAME_STATE is GAME.
		if(gm.GAME_STATE == GameManager.GAME && Time.time > spawnAmountCoin) {
			CreateRandomCoin();
			spawnAmountCoin = Time.time + getNewCoinDelay();
		}
	}

	float getNewCoinDelay () {
		float delay;

		// A float Range includes both ends: EASY waits 7 to 8 s, MEDIUM exactly 7, HARD 6 to 7,
		// HARDER exactly 6, and any other difficulty 4.
		if(gm.difficulty == gm.EASY) {
			delay = UnityEngine.Random.Range(7f,8f);
		} else if(gm.difficulty == gm.MEDIUM) {
			delay = UnityEngine.Random.Range(7f,7f);
		} else if(gm.difficulty == gm.HARD) {
			delay = UnityEngine.Random.Range(6f,7f);
		} else if(gm.difficulty == gm.HARDER) {
			delay = UnityEngine.Random.Range(6f,6f);
		} else  {
			//Pro
			delay = UnityEngine.Random.Range(4f,4f);
		}
		return delay;
	}

	void CreateRandomCoin (){
		GameObject coin1;
		GameObject coin2;
		GameObject coin3;
		
		float ran = UnityEngine.Random.Range(0.0f, 1.0f);

		//Chance rates change to get harder as game moves on.
		if(gm.difficulty == gm.EASY || gm.difficulty == gm.MEDIUM) {
			coin1 = cp.getCoin(1);
			coin2 = cp.getCoin(1);
			coin3 = cp.getCoin(1);
		} else if(gm.difficulty == gm.HARD) {
			coin1 = cp.getCoin(2);
			coin2 = cp.getCoin(2);
			coin3 = cp.getCoin(2);
		} else {
			coin1 = cp.getCoin(3);
			coin2 = cp.getCoin(3);
			coin3 = cp.getCoin(3);
		}
		
		coin1.GetComponent<Coin>().ResetCoin();
		Vector3 temp = coin1.transform.position;
		
		// Gives column 1 to 8 and row 1 to 5. Example: column 1 gives x = -0.3992 + 0.0998 =
		// -0.2994, column 8 gives 0.3992, and row 1 gives y = -0.4489206.
		int tileSpawn = UnityEngine.Random.Range(1,9);
		float posX = -1.0f * .3992f + tileSpawn * (.3992f*2.5f)/10;
		temp.x = posX;
		
		int tileSpawn2 = UnityEngine.Random.Range(1,6);
		float posY = -1.0f * .5487206f + tileSpawn2 * (.3992f*2.5f)/10;
		temp.y = posY;
		
		temp.z = zVal;
		coin1.transform.position = temp;
		coin1.GetComponent<Coin>().ActivateCoin(12);
		
		if(coin2 != null) {
			coin2.GetComponent<Coin>().ResetCoin();
			// The second and third coins each sit one grid step above the one before, so the stack
			// is vertical.
			temp.y = temp.y + (.3992f*2.5f)/10;
			coin2.transform.position = temp;
			coin2.GetComponent<Coin>().ActivateCoin(12);
		}
		
		if(coin3 != null) {
			coin3.GetComponent<Coin>().ResetCoin();
			temp.y = temp.y + (.3992f*2.5f)/10;
			coin3.transform.position = temp;
			coin3.GetComponent<Coin>().ActivateCoin(12);
		}
	}
	
	void PackOfCoinBottom (int amt, int life) {
		GameObject coin;
		
		int tileSpawn = UnityEngine.Random.Range(1,9);
		float minX = -1.0f * .3992f + tileSpawn * (.3992f*2.5f)/10;
		
		tileSpawn = UnityEngine.Random.Range(3,5);
		float minY = -1.0f * .5487206f + tileSpawn * (.3992f*2.5f)/10;
		
		
		for(int i=0; i<3; i++) { 
			for(int j=0; j<2; j++) {
			
				// Each coin picks its value on its own: under 0.13 gives value 1 (13%), under 0.36
				// gives value 2 (23%), and anything else gives value 3 (64%).
				float calc = UnityEngine.Random.Range(0.0f, 1.0f);
				//Pro, Harder values
				if(calc < 0.13f)
					coin = cp.getCoin(1);
				else if(calc < 0.36f)
					coin = cp.getCoin(2);
				else
					coin = cp.getCoin(3);
				
				coin.GetComponent<Coin>().ResetCoin();
				Vector3 temp = coin.transform.position;
				
				temp.x = minX + i * (.3992f*2.5f)/10;		
				// i steps right and j steps down from the corner, giving three columns and two
				// rows.
				temp.y = minY - j * (.3992f*2.5f)/10;
				temp.z = zVal;
				
				coin.transform.position = temp;
				coin.GetComponent<Coin>().ActivateCoin(5);
				// Set after ResetCoin, which clears it; this flag makes the coin vanish when the
				// player dies.
				coin.GetComponent<Coin>().molassesCoin = true;
			}
		}
	}

	public void  StartPackOfCoinBottom (int amt, int life) {
		GameObject coin;
		
		int tileSpawn = UnityEngine.Random.Range(1,3);
		float minX = -1.0f * .3992f + tileSpawn * (.3992f*2.5f)/10;
		
		// An upper bound of 5 leaves only 4, so the block's top row is always at -0.5487206 + 4 ×
		// 0.0998 = -0.1495206. The column is 1 or 2.
		tileSpawn = UnityEngine.Random.Range(4,5);
		float minY = -1.0f * .5487206f + tileSpawn * (.3992f*2.5f)/10;
		
		
		for(int i=0; i<3; i++) { 
			for(int j=0; j<2; j++) {
				
				float calc = UnityEngine.Random.Range(0.0f, 1.0f);
				if(calc < 1)
					coin = cp.getCoin(1);
				else if(calc < 0.66f)
					coin = cp.getCoin(2);
				else
					coin = cp.getCoin(3);
				
				coin.GetComponent<Coin>().ResetCoin();
				Vector3 temp = coin.transform.position;
				
				temp.x = minX + i * (.3992f*2.5f)/10;		
				temp.y = minY - j * (.3992f*2.5f)/10;
				temp.z = zVal;
				
				coin.transform.position = temp;
				coin.GetComponent<Coin>().ActivateCoin(life);
				coin.GetComponent<Coin>().molassesCoin = true;
					
					
			}
		}
	}

	public void BalloonCoins (float x, float y) {
		for(int i=-1; i<2; i++) { 
			GameObject coin;
			float calc = UnityEngine.Random.Range(0.0f, 1.0f);
			
			//Pro, Harder values
			if(calc < -.15f)
				coin = cp.getCoin(1);
			else if(calc < -0.5f)
				coin = cp.getCoin(2);
			else
				coin = cp.getCoin(3);
			
			coin.GetComponent<Coin>().ResetCoin();
			Vector3 temp = coin.transform.position;
			
			// Places three coins in a row 0.1 apart, centred on (x, y), each living 8 seconds.
			temp.x = x + i * 0.1f;		
			temp.y = y;
			temp.z = zVal;
			
			coin.transform.position = temp;
			coin.GetComponent<Coin>().ActivateCoin(8);
		}
	}

	public void CreateCoinLeft () {
		float offset = -0.4489206f;
		// Six value-3 coins climb one 0.0998 step each, from y = -0.4489206 to 0.0500794, along
		// the left edge at x = -0.3992; CreateCoinRight mirrors this at 0.3992.
		for(int i=0; i<6; i++) {
			GameObject coin = cp.getCoin(3);
			coin.GetComponent<Coin>().ResetCoin();
			Vector3 temp = coin.transform.position;
		
			temp.x = -0.3992f;		
			temp.y = offset;
			temp.z = zVal;

			coin.transform.position = temp;
			coin.GetComponent<Coin>().ActivateCoin(8);

			offset = offset + 0.0998f;
		}
	}
	
	public void CreateCoinRight () {
		float offset = -0.4489206f;
		for(int i=0; i<6; i++) {
			GameObject coin = cp.getCoin(3);
			coin.GetComponent<Coin>().ResetCoin();
			Vector3 temp = coin.transform.position;
			
			temp.x = 0.3992f;		
			temp.y = offset;
			temp.z = zVal;
			
			coin.transform.position = temp;
			coin.GetComponent<Coin>().ActivateCoin(8);
			offset = offset + 0.0998f;
		}
	}
}
