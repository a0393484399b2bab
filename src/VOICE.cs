/*
 * Plays the game's voice lines and sound effects as one-shots on this object's AudioSource, so
 * overlapping calls mix instead of cutting each other off. The clips are assigned in the
 * inspector, and SoundManager forwards its calls here one for one. Most voice methods first draw a
 * random group and then a random clip within it. UnityEngine.Random.Range on integers excludes its
 * upper bound, so each group, and each clip within a group, is equally likely. The effect methods
 * play a fixed clip with no randomness.
 */
using System;
using UnityEngine;

//Scripts to play voice artist soundtrack
public class VOICE : MonoBehaviour {
	//literal gaspard name
	public AudioClip LG1;
	public AudioClip LG2;
	public AudioClip LG3;

	//argh sounds..
	public AudioClip ARR1;
	public AudioClip ARR2;
	public AudioClip ARR3;
	public AudioClip ARR4;
	public AudioClip ARR5;

	//haha sounds..
	public AudioClip HAHA1;
	public AudioClip HAHA2;
	public AudioClip HAHA3;

	//lost sounds..
	public AudioClip LOST1;
	public AudioClip LOST2;
	public AudioClip WHERE1;
	public AudioClip WHERE2;
	public AudioClip RUM1;
	public AudioClip RUM2;
	public AudioClip OHMANDEATH1;

	//oh sounds
	public AudioClip OHMAN1;
	public AudioClip OHNO1;

	//ice sounds
	public AudioClip METUM1;
	public AudioClip METUM2;
	public AudioClip METUM3;
	public AudioClip METUM4;

	//shiver sounds
	public AudioClip SHIVER1;
	public AudioClip SHIVER2;
	public AudioClip SHIVER3;

	//thank you sounds
	public AudioClip THANKYE1;
	public AudioClip THANKYE2;
	public AudioClip THANKYE3;
	
	public AudioClip YIPEE1;
	public AudioClip ALRIGHTDELIVERY1;

	//yoho sounds..
	public AudioClip YOHO1;
	public AudioClip YOHO2;
	public AudioClip YOHO3;
	public AudioClip YOHO4;

	//song (thank you song)
	public AudioClip SONG1;
	public AudioClip SONG2;

	//coins sounds..
	public AudioClip COINS1;
	public AudioClip COINS2;

	//timing sounds..
	public AudioClip TIMING1;
	public AudioClip TIMING2;

	//ice sounds..
	public AudioClip ICE1;
	public AudioClip ICE2;
	public AudioClip ICE3;

	//celebration..
	public AudioClip ALRIGHTCEL1;
	public AudioClip ALRIGHTCEL2;
	public AudioClip ALRIGHTCEL3;
	public AudioClip WOHO1;
	public AudioClip WOHO2;
	public AudioClip WOHO3;

	//confetti SFX
	public AudioClip CONFETTI1;

	//breaking
	public AudioClip BREAKING1;

	//bonus sound
	public AudioClip BONUS1;
	public AudioClip BONUS2;
	public AudioClip BONUS3;

	//cheer-ons
	public AudioClip Cheer1;
	public AudioClip Cheer2;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void PlayVOStartGame(){
		// Range(1, 4) yields 1, 2 or 3, so each of the three name clips plays a third of the time.
		int i = UnityEngine.Random.Range (1, 4);
		if(i == 1){
			this.audio.PlayOneShot(LG1);
		}else if(i == 2){
			this.audio.PlayOneShot(LG2);
		}else if(i == 3){
			this.audio.PlayOneShot(LG3);
		}else{
			this.audio.PlayOneShot(LG3);
		}

	}

	public void PlayVODead(){
                // Picks one of five reaction groups, each with chance 1/5; i is then reused for
                // the clip choice inside the group.
                int i = UnityEngine.Random.Range (1, 6);
                if(i == 1){
                        //*haha
                        i = UnityEngine.Random.Range(1, 4);
                        // A given haha clip plays with overall chance 1/5 × 1/3 = 1/15.
                        if(i == 1){
				this.audio.PlayOneShot(HAHA1);
                        }else if(i == 2){
				this.audio.PlayOneShot(HAHA2);
                        }else if(i == 3){
				this.audio.PlayOneShot(HAHA3);
                        }else{
				this.audio.PlayOneShot(HAHA3);
                        }
                }else if(i == 2){
                        //*argh
                        i = UnityEngine.Random.Range(1, 6);
                        // Each of the five argh clips has overall chance 1/5 × 1/5 = 1/25.
                        if(i == 1){
				this.audio.PlayOneShot(ARR1);
                        }else if(i == 2){
				this.audio.PlayOneShot(ARR2);
                        }else if(i == 3){
				this.audio.PlayOneShot(ARR3);
                        }else if(i == 4){
				this.audio.PlayOneShot(ARR4);
                        }else if(i == 5){
				this.audio.PlayOneShot(ARR5);
                        }else{
				this.audio.PlayOneShot(ARR5);
                        }
                }else if(i == 3){
                        //*rum
                        i = UnityEngine.Random.Range(1, 3);
                        // The rum group splits evenly between its two clips, 1/10 each overall.
                        if(i == 1){
				this.audio.PlayOneShot(RUM1);
                        }else if(i == 2){
				this.audio.PlayOneShot(RUM2);
                        }else{
				this.audio.PlayOneShot(RUM2);
                        }
                }else if(i == 4){
                        //*lost/where
                        i = UnityEngine.Random.Range(1, 5);
                        // The LOST and WHERE clips share one four-way group, so each plays 1/20 of
                        // the time.
                        if(i == 1){
				this.audio.PlayOneShot(LOST1);
                        }else if(i == 2){
				this.audio.PlayOneShot(LOST2);
                        }else if(i == 3){
				this.audio.PlayOneShot(WHERE1);
                        }else if(i == 4){
				this.audio.PlayOneShot(WHERE2);
                        }else{
				this.audio.PlayOneShot(LOST2);
                        }
                }else if(i == 5){
                        //*oh man
                        i = UnityEngine.Random.Range(1, 2);
                        // Range(1, 2) can only return 1, so this group plays OHMANDEATH1, which
                        // covers 1/5 of all deaths.
                        if(i == 1){
				this.audio.PlayOneShot(OHMANDEATH1);
                        }else{
				this.audio.PlayOneShot(OHMANDEATH1);
                        }
                }
	}

	public void PlayVODelivery(bool CoinsFlag){
                // Six delivery reaction groups, each chosen 1/6 of the time; only the sixth
                // depends on CoinsFlag.
                int i = UnityEngine.Random.Range (1, 7);
                if(i == 1){
                        //*ice+
                        i = UnityEngine.Random.Range(1, 5);
                        // Four ice-themed clips, each 1/24 overall.
                        if(i == 1){
				this.audio.PlayOneShot(METUM1);
                        }else if(i == 2){
				this.audio.PlayOneShot(METUM2);
                        }else if(i == 3){
				this.audio.PlayOneShot(METUM3);
                        }else if(i == 4){
				this.audio.PlayOneShot(METUM4);
                        }else{
				this.audio.PlayOneShot(METUM4);
                        }
                }else if(i == 2){
                        //*shiver
                        i = UnityEngine.Random.Range(1, 5);
                        // Here the fourth draw plays the first song clip instead of a shiver, so
                        // SONG1 and each shiver clip get 1/24.
                        if(i == 1){
				this.audio.PlayOneShot(SHIVER1);
                        }else if(i == 2){
				this.audio.PlayOneShot(SHIVER2);
                        }else if(i == 3){
				this.audio.PlayOneShot(SHIVER3);
                        }else if(i == 4){
				this.audio.PlayOneShot(SONG1);
                        }else{
				this.audio.PlayOneShot(SHIVER3);
                        }
                }else if(i == 3){
                        //*oh, thankyou/goodness*
                        i = UnityEngine.Random.Range(1, 5);
                        // Likewise, the fourth draw in this group plays SONG2.
                        if(i == 1){
				this.audio.PlayOneShot(THANKYE1);
                        }else if(i == 2){
				this.audio.PlayOneShot(THANKYE2);
                        }else if(i == 3){
				this.audio.PlayOneShot(THANKYE3);			
			}else if(i == 4){
                                this.audio.PlayOneShot(SONG2);
                        }else{
				this.audio.PlayOneShot(THANKYE3);
                        }
                }else if(i == 4){
                        //*yippe/alright
                        i = UnityEngine.Random.Range(1, 3);
                        // Even choice between the yippee line and the delivery alright line, 1/12
                        // each overall.
                        if(i == 1){
				this.audio.PlayOneShot(YIPEE1);
			}else{
				this.audio.PlayOneShot(ALRIGHTDELIVERY1);
		}	
                }else if(i == 5){
                        //*yo+
                        i = UnityEngine.Random.Range(1, 5);
                        // Four yo-ho clips, each 1/24 overall.
                        if(i == 1){
				this.audio.PlayOneShot(YOHO1);
                        }else if(i == 2){
				this.audio.PlayOneShot(YOHO2);
                        }else if(i == 3){
				this.audio.PlayOneShot(YOHO3);
                        }else if(i == 4){
				this.audio.PlayOneShot(YOHO4);
                        }else{
				this.audio.PlayOneShot(YOHO2);
                        }
                }else if(i == 6){
                        //*timing/coins*
                        i = UnityEngine.Random.Range(1, 3);
			// CoinsFlag picks the coin lines when true and the timing lines when false. The
			// earlier draw then chooses one clip of that pair, each 1/12 of deliveries.
			if(CoinsFlag){
	                        if(i == 1){
					this.audio.PlayOneShot(COINS1);
	                        }else if(i == 2){
					this.audio.PlayOneShot(COINS2);
	                        }else{
					this.audio.PlayOneShot(COINS2);
	                        }
			}else{
	                        if(i == 1){
					this.audio.PlayOneShot(TIMING1);
	                        }else if(i == 2){
					this.audio.PlayOneShot(TIMING2);
	                        }else{
					this.audio.PlayOneShot(TIMING2);
	                        }
			}
                }
	}

	public void PlayVOGameOver(){
                // Even choice between the oh-no and the oh-man game-over lines.
                int i = UnityEngine.Random.Range (1, 3);
		if(i == 1){
                        //*oh no
                        this.audio.PlayOneShot(OHNO1);
                }else if(i == 2){
                        //oh m+
                        this.audio.PlayOneShot(OHMAN1);
                }else{
                        this.audio.PlayOneShot(OHMAN1);
                }
	}

	public void PlayVOIce(){
                // Three ice announcements, each a third of the time.
                int i = UnityEngine.Random.Range (1, 4);
		if(i == 1){
                        //*ice ice baby*
                        this.audio.PlayOneShot(ICE1);
                }else if(i == 2){
                        //*cold ice*
                        this.audio.PlayOneShot(ICE2);
                }else{
                        //*ice*
                        this.audio.PlayOneShot(ICE3);
                }
	}

	public void PlayVOCelebration(){
                // Six celebration clips, three alright and three woo, each chosen 1/6 of the time.
                int i = UnityEngine.Random.Range (1, 7);
		if(i == 1){
                        //*alright+
                        this.audio.PlayOneShot(ALRIGHTCEL1);
                }else if(i == 2){
                        //*alright+
                        this.audio.PlayOneShot(ALRIGHTCEL2);
                }else if(i == 3){
                        //alright+
                        this.audio.PlayOneShot(ALRIGHTCEL3);
                }else if(i == 4){
                        //woo++
                        this.audio.PlayOneShot(WOHO1);
                }else if(i == 5){
                        //woo++
                        this.audio.PlayOneShot(WOHO2);
                }else{
                        //woo++
                        this.audio.PlayOneShot(WOHO3);
                }
	}

	/// <summary>
	/// Plays its single clip on every call, as the breaking and bonus effects below do.
	/// </summary>
	public void PlayEffectConfetti(){
		this.audio.PlayOneShot(CONFETTI1);
	}
	
	public void PlayEffectBreaking(){
		this.audio.PlayOneShot(BREAKING1);
	}
	
	/// <summary>
	/// Each bonus clip has its own method, so the caller chooses the clip by which method it calls.
	/// </summary>
	public void PlayEffectBonus1(){
		this.audio.PlayOneShot(BONUS1);
	}
	
	public void PlayEffectBonus2(){
		this.audio.PlayOneShot(BONUS2);
	}

	public void PlayEffectBonus3(){
		this.audio.PlayOneShot(BONUS3);
	}

	public void RandomCheer(){
		// Even choice between the two cheer clips.
		int i = UnityEngine.Random.Range (1, 3);
		if (i == 1) {
			this.audio.PlayOneShot(Cheer1);
		} else if (i == 2) {
			this.audio.PlayOneShot(Cheer2);
		} else {
			this.audio.PlayOneShot(Cheer1);
		}
	}
}
