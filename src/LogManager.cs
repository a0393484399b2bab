/*
 * Fills one log row at y -0.15. Start picks a random direction and lays five logs edge to edge
 * from x -0.66 or 0.66. Update then spawns one more log on the entry side every 5.85 seconds of
 * level time. Every log gets the row direction and a row speed of 2.
 */
using UnityEngine;

public class LogManager : MonoBehaviour
{
	/// <summary>
	/// The initializer 2 applies only to maxSpeed; Start sets logSpeed to 2.
	/// </summary>
	public int logSpeed, maxSpeed = 2;
	public float logY;
	public int direction;
	public float spawnAmountLog = 0;

	public GameObject logPrefab;

	// Use this for initialization
	void Start ()
	{
		logY = -0.15f;
		
		if (Random.Range (0.0f, 1.0f) < 0.5f) {
			direction = -1;	
		} else {
			direction = 1;	
		}
		
		logSpeed = 2;
		
		float width;

		for(int i = 0; i < 5; i++)
			{
			GameObject newLog = (GameObject)Instantiate (logPrefab);
				// Taking 0.0175 off the width overlaps the logs slightly. With a width of 0.3 the
				// step is 0.2825, so the logs sit at -0.66, -0.3775, -0.095, 0.1875 and 0.47.
				width = newLog.renderer.bounds.size.x - 0.0175f;
			Vector3 newLogPos = newLog.transform.position;
	
 			if (direction == 1) {
				
				newLogPos.x = -0.66f + (width)*i;
				newLogPos.y = logY;
				newLog.transform.position = newLogPos;
				
				newLog.GetComponent<Log>().direction = direction;
				newLog.GetComponent<Log>().rowSpeed = logSpeed;
			} else {
				
				newLogPos.x = 0.66f - (width)*i;
				newLogPos.y = logY;
				newLog.transform.position = newLogPos;
				
				newLog.GetComponent<Log>().direction = direction;
				newLog.GetComponent<Log>().rowSpeed = logSpeed;
			}
		}
	}

	void createLog ()
	{
		GameObject newLog = (GameObject)Instantiate (logPrefab);
	
			Vector3 newLogPos = newLog.transform.position;

			if (direction == 1) {
			
				// New logs enter at ±1.01, just inside the ±1.1 bound where Log destroys them.
				newLogPos.x = -1.01f;
				newLogPos.y = logY;
				newLog.transform.position = newLogPos;
			
				newLog.GetComponent<Log>().direction = direction;
				newLog.GetComponent<Log>().rowSpeed = logSpeed;
				newLog.GetComponent<Log>().row = 0;
		} else {
			
				newLogPos.x = 1.01f;
				newLogPos.y = logY;
				newLog.transform.position = newLogPos;
			
				newLog.GetComponent<Log>().direction = direction;
				newLog.GetComponent<Log>().rowSpeed = logSpeed;
				newLog.GetComponent<Log>().row = 0;
		}
	}

	// Update is called once per frame
	void Update () {
	
		// spawnAmountLog starts at 0, so a log spawns on the first frame, then at 5.85, 11.7 and
		// so on. At most one spawns per frame.
		if (Time.timeSinceLevelLoad > spawnAmountLog) {
			createLog();
			spawnAmountLog += 5.85f;
		}
	}
}
