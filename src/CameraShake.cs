/*
 * Drives the camera's position, zoom and scale. currentX and currentY hold the resting point:
 * MoveX and MoveY tween them through updateX and updateY, and Update writes them to the transform
 * every frame, adding a random jitter while cameraShake is set. ZoomIn and ZoomOut tween the
 * orthographic size through zoomUpdate, and that size also sets the pan bounds. Down and Up name
 * each other as onComplete, so a scale cycle started by either one keeps going.
 */
using UnityEngine;
using System.Collections;

public class CameraShake : MonoBehaviour {
    public bool cameraShake;
    
	private float time;
	private float delay;
	private bool zoomed;
	
	private bool moveX;
	private bool moveY;
	
	private float currentX;
	private float currentY;
	private float futureX;
	private float futureY;
	
	private float zoomTime;
	
	// Use this for initialization
	void Start () {
		delay = 0.04f;
		zoomed = false;
		currentX = transform.position.x;
		currentY = transform.position.y;
		zoomTime = 2.4f;
	}
	
	// Update is called once per frame
	void Update () {
        if (cameraShake)
        {
            // time starts at 0, so the first shaking frame jitters at once. After that, a new
            // offset of up to ±0.009 per axis is drawn every 0.04 s, always around the resting
            // point rather than the last jittered spot, so the camera does not drift.
            if (Time.time > time)
            {
                float newX = Random.Range(-0.009f, 0.009f);
                float newY = Random.Range(-0.009f, 0.009f);
                gameObject.transform.position = new Vector3(newX + currentX, newY + currentY, transform.position.z);
                time = Time.time + delay;
            }
        }
        else
            gameObject.transform.position = new Vector3(currentX, currentY, transform.position.z);
	}

	void Down() {
		Hashtable ht = new Hashtable();
		ht.Add("x",0.8f);
		ht.Add("y",0.8f);
		// This local time is separate from the shake timer field. Each half of the scale cycle
		// lasts a random 1.4 to 2.2 seconds.
		float time = UnityEngine.Random.Range(1.4f,2.2f);
		ht.Add("time",time);
		ht.Add("easetype",iTween.EaseType.easeInOutSine);
		ht.Add("onComplete","Up");
		iTween.ScaleTo(gameObject,ht);
		
	}
	
	
	void Up() {
		Hashtable ht = new Hashtable();
		ht.Add("x",1.0f);
		ht.Add("y",1.0f);
		float time = UnityEngine.Random.Range(1.4f,2.2f);
		ht.Add("z",8);
		ht.Add("time",time);
		ht.Add("easetype",iTween.EaseType.easeInOutSine);
		ht.Add("onComplete","Down");
		iTween.ScaleTo(gameObject,ht);
	}

	public void StopShake(){
		cameraShake = false;
		gameObject.transform.position = new Vector3(currentX, currentY, transform.position.z);
	}

	public void ZoomIn() {
		// zoomed flips as soon as the tween starts, so a ZoomOut during a running ZoomIn starts
		// from the current mid-tween size.
		if(!zoomed) {
			Hashtable ht = new Hashtable();
			ht.Add("from",gameObject.camera.orthographicSize);
			ht.Add("to",0.5f);
			ht.Add("time",zoomTime);
			ht.Add("easetype",iTween.EaseType.easeInOutSine);
			ht.Add("onUpdate","zoomUpdate");
			iTween.ValueTo(gameObject, ht);
			zoomed = true;
		}
	}

	public void ZoomOut() {
		if(zoomed) {
			Hashtable ht = new Hashtable();
			ht.Add("from",gameObject.camera.orthographicSize);
			ht.Add("to",1f);
			ht.Add("time",zoomTime);
			ht.Add("easetype",iTween.EaseType.easeInOutSine);
			ht.Add("onUpdate","zoomUpdate");
			iTween.ValueTo(gameObject, ht);
			zoomed = false;
		}
	}

	public void MoveX(float pos) {

		float coef = 2f;


		// The pan range grows as the camera zooms in. Example: orthographicSize 0.5 and pos 0.3
		// give 0.5 × 0.3 × 2 = 0.3, which is clamped to the bound 0.5 × 0.3992 = 0.1996. At size 1
		// the bound is 0, so x is always 0.
		float x = (1f - camera.orthographicSize) *pos *coef;
		if(x < (1f-camera.orthographicSize)* -0.3992f)
			x = (1f-camera.orthographicSize)* -0.3992f;
		if(x > (1f-camera.orthographicSize)* 0.3992f)
			x = (1f-camera.orthographicSize)* 0.3992f;


		Hashtable ht = new Hashtable();
		ht.Add("from",currentX);
		ht.Add("to",x);
		ht.Add("time",1.2f);
		ht.Add("easeType",iTween.EaseType.easeInOutSine);
		ht.Add("onUpdate","updateX");
		iTween.ValueTo(gameObject, ht);
	}

	public void MoveY(float pos) {
		float coef = 2f;
		float y = (1f - camera.orthographicSize) *pos *coef;
		// Same scheme as MoveX, but with unequal bounds, -0.5487206 below and 0.449924 above, each
		// times (1 − size), and a 2 second tween.
		if(y < (1f-camera.orthographicSize)* -0.5487206f)
			y = (1f-camera.orthographicSize)* -0.5487206f;
		if(y > (1f-camera.orthographicSize)* 0.449924f)
			y = (1f-camera.orthographicSize)* 0.449924f;

		Hashtable ht = new Hashtable();
		ht.Add("from",currentY);
		ht.Add("to",y);
		ht.Add("time",2f);
		ht.Add("easeType",iTween.EaseType.easeInOutSine);
		ht.Add("onUpdate","updateY");
		iTween.ValueTo(gameObject, ht);
	}

	
	public void updateX(float x) {
		currentX = x;
		// Clamps again on every tween step because orthographicSize may change during a running
		// zoom, which changes the bounds the target was computed against.
		if(currentX < (1f-camera.orthographicSize)* -0.3992f)
			currentX = (1f-camera.orthographicSize)* -0.3992f;
		if(currentX > (1f-camera.orthographicSize)* 0.3992f)
			currentX = (1f-camera.orthographicSize)* 0.3992f;
	}
	public void updateY(float y) {
		currentY = y;
		if(currentY < (1f-camera.orthographicSize)* -0.5487206f)
			currentY = (1f-camera.orthographicSize)* -0.5487206f;
		if(currentY > (1f-camera.orthographicSize)* 0.449924f)
			currentY = (1f-camera.orthographicSize)* 0.449924f;
	}
	
	public void AnimateXY () {
	}

	public void zoomUpdate(float val) {
		gameObject.camera.orthographicSize = val;
	}
}
