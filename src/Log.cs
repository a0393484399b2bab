/*
 * Moves a platform sideways each frame at a speed taken from its row. Once it passes x 1.1 or -1.1
 * on its way out, it detaches any riding Player and destroys itself. SetSink shows a broken
 * sprite, hides the log after 1.9s and plays a breaking animation. When that animation ends it
 * kills a riding player and destroys the platform.
 */
using UnityEngine;
using System.Collections;

public class Log : MonoBehaviour
{
	public bool isDead = false;
	public int direction = 0;
	public float baseSpeed;
	public float rowSpeed;
	public float yVal;
	public int row;
	
	//variables to sink
	public bool willSink;
	
	public bool isIce = false;

	public GameManager gm;
	
	public bool flipped = false;
	
	public tk2dAnimatedSprite spriteAnim;
	
	public SoundManager sm;
	
	// Use this for initialization
	void Start ()
	{
	gm = GameObject.Find("GameManager").GetComponent<GameManager>();
	sm = GameObject.Find("SoundManager").GetComponent<SoundManager>();
	baseSpeed = 0.0005f;
	
	if(spriteAnim != null)
		spriteAnim.renderer.enabled = false;
	}

	void Update ()
	{
	Vector3 newOrigin = transform.position;
		
	float rowY = this.transform.position.y;
		
		// Row speed is matched by exact y. A log at any other y keeps the rowSpeed it was given,
		// such as the value LogManager sets.
		if(rowY == 0.35f)
		{
		rowSpeed = PlatformManager.row1Speed;
		}
		else if(rowY == 0.25f)
		{
		rowSpeed = PlatformManager.row2Speed;
		}
		else if(rowY == 0.15f)
		{
		rowSpeed = PlatformManager.row3Speed;
		}
		else if(rowY == 0.05f)
		{
		rowSpeed = PlatformManager.row4Speed;
		}
		else if(rowY == -0.05f)
		{
		rowSpeed = PlatformManager.row5Speed;
		}
	
	if(gm.GetGotMolasses () == true)
	{
		if(this.gameObject.tag == "Platform" || this.gameObject.tag == "PlatformIce" || this.gameObject.tag == "Submerged")
		{
			// The step is scaled against a 0.0166s frame. For example, baseSpeed 0.0005, rowSpeed
			// 2 and direction 1 at a deltaTime of 0.0332 give 0.002 units. Under molasses, only
			// platforms tagged Platform, PlatformIce or Submerged have their step divided by the
			// molasses factor.
			newOrigin.x += baseSpeed * rowSpeed * direction * (UnityEngine.Time.deltaTime / 0.0166f) / gm.GetMolassesFactor();
		}
		else
		{
			newOrigin.x += baseSpeed * rowSpeed * direction * (UnityEngine.Time.deltaTime / 0.0166f);
		}
	}
	else
	{
		newOrigin.x += baseSpeed * rowSpeed * direction * (UnityEngine.Time.deltaTime / 0.0166f);
	}
	
		transform.position = newOrigin;
		
		// Direction 1 checks the right edge; every other direction value checks the left edge.
		if (direction == 1) {

			if (newOrigin.x > 1.1) {
				// The player is detached first because destroying a parent also destroys its
				// children.
				Player player = GetComponentInChildren<Player> ();
				
				if(player != null)
					player.transform.parent = null;
					
				Destroy (this.gameObject);	
			}
			
		} else if (newOrigin.x < -1.1) {
			
			Player player = GetComponentInChildren<Player> ();
				
				if(player != null)
					player.transform.parent = null;
					
				Destroy (this.gameObject);
		}

	}
	
	public void SetSink()
	{
		// The completion handler is set before sinking starts, so the end of the Breaking clip
		// runs AnimCompleteDelegate.
		spriteAnim.animationCompleteDelegate = AnimCompleteDelegate;
		
		tk2dSprite spr = GetComponent<tk2dSprite>();
		
		spr.spriteId = spr.GetSpriteIdByName("BrokenPlatform0002");
		
		StartCoroutine(sink());
	}
	
	void AnimCompleteDelegate(tk2dAnimatedSprite anim, int clipID)
	{
	// The tag is cleared first, so tag checks no longer match this platform while it is destroyed.
	this.gameObject.tag = "Untagged";
		Player player = GetComponentInChildren<Player> ();
				
				if(player != null)
				{
					player.transform.parent = null;
					// After detaching, the player's scale is reset to 1 before it is killed.
					player.transform.localScale = new Vector3(1, 1, 1);
					player.KillPlayer();
				}
					
				Destroy (this.gameObject);
	}
	
	IEnumerator sink()
	{
		yield return new WaitForSeconds(1.9f);
	
	//turn off log
	this.gameObject.renderer.enabled = false;
	
	spriteAnim.renderer.enabled = true;
	
	sm.PlayEffectBreaking();
	spriteAnim.Play("Breaking");
	}

}
