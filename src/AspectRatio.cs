using UnityEngine;

/*
 * FOR MOBILE GAMES IN ORTHOGRAPHIC VIEW
 * area visible is basically the screen's width
 * Attach this to the Main Camera
 */
public class AspectRatio : MonoBehaviour {

	public GameObject Top; //for 2D touch controll panel
	public GameObject Bottom; //for 2D status bar panel

	public GameObject Left;
	public GameObject Right;

	public bool isGUI;
	
	void Start()
	{
		
		// Target width-to-height ratio of the play area; the viewport is cropped so this ratio
		// always shows in full.
		float targetaspect = 0.695f; //our map

		
		float windowaspect = (float)Screen.width / (float)Screen.height; //pc, ipad, iphone, 
		
		// Below 1 the screen is narrower than the target, so the view is letterboxed top and
		// bottom; otherwise it is pillarboxed left and right.
		float scaleheight = windowaspect / targetaspect;
		
		Camera camera = GetComponent<Camera>();

		if (scaleheight  < 1.0f) //for most (non-ipad) phones 16:9 is < 1.0f, for tablets and pc 16:9 is > 1.0f
		{  
			Rect rect =  camera.rect;
			rect.width = 1.0f; //keep width as original for most phones
			rect.height = scaleheight;
			rect.x = 0;
			// Centres the letterbox, e.g. scaleheight 0.8 leaves 0.1 of the screen empty above and
			// below.
			rect.y = (1.0f - scaleheight) / 2.0f;
			
			camera.rect = rect;
			if(!isGUI)
			{
				// Panels are placed using the viewport height fraction as a world y coordinate, so
				// they move in when the view is letterboxed.
				Top.transform.position = new Vector3(Top.transform.position.x, camera.rect.height, 0);
				Bottom.transform.position = new Vector3(Bottom.transform.position.x, -1*camera.rect.height, 0);
			}
		}
		else
		{ // add pillarbox to enforce narrowest possible area
			float scalewidth = 1.0f / scaleheight; //For tablets and pc, screen width is wider
			Rect rect = camera.rect;
			rect.width = scalewidth;
			rect.height = 1.0f; //keep height as original
			// Centres the pillarbox, e.g. scalewidth 0.9 leaves 0.05 empty on each side.
			rect.x = (1.0f - scalewidth) / 2.0f;
			rect.y = 0;
			
			camera.rect = rect;

			if(!isGUI)
			{
				// Viewport x 0 and 1 map to the left and right edges of the cropped rect, so the
				// side panels follow the pillarbox.
				Vector3 leftTopCorner = camera.ViewportToWorldPoint(new Vector3(0, 0, camera.nearClipPlane));

				Vector3 rightTopCorner = camera.ViewportToWorldPoint(new Vector3(1, 0, camera.nearClipPlane));

				Left.transform.position = new Vector3(leftTopCorner.x, Left.transform.position.y, 0);
				Right.transform.position = new Vector3(rightTopCorner.x, Right.transform.position.y, 0);
			}

		}
	}
}
