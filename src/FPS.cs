/*
 * Shows an averaged frames-per-second readout on this object's tk2dTextMesh. Update adds
 * Time.timeScale/Time.deltaTime each frame, for example 50 for a 0.02-second frame. Every
 * frequency seconds the HUDFPS coroutine divides that sum by the frame count, prints it with
 * nbDecimal places (clamped to 0–10), tints it and resets both counters.
 */
using System.Collections;
using UnityEngine;

public class FPS : MonoBehaviour 
{
	public Rect startRect = new Rect( 10, 10, 75, 50 );
	public bool updateColor = true;
	public bool allowDrag = true;
	public float frequency = 0.5F;
	public int nbDecimal = 1;
	
	private float accum = 0;
	private int frames = 0;
	private Color color = Color.white;
	private string sFPS = string.Empty;
	private GUIStyle style;

	void Start()
	{
		StartCoroutine(HUDFPS());
	}
	
	void Update()
	{
		accum += Time.timeScale/Time.deltaTime;
		++frames;
	}
	
	private IEnumerator HUDFPS()
	{
		while (true)
		{
			float fps = accum/frames;
			sFPS = fps.ToString("f"+Mathf.Clamp(nbDecimal, 0, 10));
			
			// 30 or more is green, above 10 red, otherwise yellow.
			color = (fps >= 30) ? Color.green : ((fps > 10) ? Color.red : Color.yellow);
			
			accum = 0.0F;
			frames = 0;
			gameObject.GetComponent<tk2dTextMesh>().text = sFPS + " FPS";
			gameObject.GetComponent<tk2dTextMesh>().Commit();
			gameObject.renderer.material.SetColor("_TintColor", color);

			yield return new WaitForSeconds(frequency);
		}
	}
}
