/*
 * Keeps one FIFO queue of prebuilt coin objects per value. Awake instantiates 20 of value 1, 20 of
 * value 2 and 30 of value 3. getCoin takes from the front and AddToPool appends at the back, so
 * returned coins are reused last.
 */
using UnityEngine;
using System.Collections;

public class CoinPool : MonoBehaviour {

	public GameObject coinPrefab;
	public GameObject coin2Prefab;
	public GameObject coin3Prefab;

	private Queue coin;
	private Queue coin2;
	private Queue coin3;
	private Queue c1;
	
	void Awake() {
		coin = new Queue();
		coin2 = new Queue();
		coin3 = new Queue();
		
		int amt = 20;
		for(int i=0; i<amt; i++) {
			coin.Enqueue(generateCoins(1));
		}
		
		for(int j=0; j<amt; j++) {
			coin2.Enqueue(generateCoins(2));

		}
		
		amt = 30;
		for(int k=0; k<amt; k++) {
			coin3.Enqueue(generateCoins(3));
		}
	}
	
	// Use this for initialization
	void Start () {
		
		int amt = 20;
		
		if(coin == null) {
			coin = new Queue();
			for(int i=0; i<amt; i++) {
				coin.Enqueue(generateCoins(1));
			}
		}

		if(coin2 == null) {
			coin2 = new Queue();
			for(int j=0; j<amt; j++) {
				coin2.Enqueue(generateCoins(2));
				
			}
		}
		
		if(coin3 == null) {
			amt = 30;
			coin3 = new Queue();
			for(int k=0; k<amt; k++) {
				coin3.Enqueue(generateCoins(3));
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Any index other than 1 or 2 reads the value-3 queue. Queue.Dequeue throws
	/// InvalidOperationException when that queue is empty, since nothing new is instantiated here.
	/// </summary>
	public GameObject getCoin (int index) {
		if(index == 1)
			return (GameObject)coin.Dequeue ();
		else if(index == 2)
			return (GameObject)coin2.Dequeue ();
		else
			return (GameObject)coin3.Dequeue ();
	}

	GameObject generateCoins (int index) {
		if(index == 1)
			return (GameObject)Instantiate(coinPrefab);
		else if(index == 2)
			return (GameObject)Instantiate(coin2Prefab);
		else
			return (GameObject)Instantiate(coin3Prefab);
	}
	
	public void AddToPool (int index, GameObject go)
	{
		// An index outside 1 to 3 is not stored in any queue.
		if(index == 1)
			coin.Enqueue(go);
		else if(index == 2)
			coin2.Enqueue(go);
		else if(index == 3)
			coin3.Enqueue(go);


	}
}
