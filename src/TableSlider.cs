/*
 * Scrolls whichever of the leaderboard, achievements or highscore tables is enabled, checked in
 * that order, by vertical drag with momentum after release. It plays a bounce animation when a
 * drag pushes past either end, and turns short taps into prize clicks. Update advances the tap
 * timer and calls UpdateList every frame. The three branches there share one set of speed, drag
 * and tap state, so only one table is handled per frame. Start shows or hides the attention object
 * from the achievements data, and checkForPrizes can refresh it later.
 */
using UnityEngine;
using System.Collections;

public class TableSlider : MonoBehaviour {
		
	public HighscoreTableGenerator highscore;
	public LeaderboardTableGenerator leaderboard;
	public AchievementsTableGenerator achievements;
	
	public TableAnimator highscoreAnimator;
	public TableAnimator leaderboardAnimator;
	public TableAnimator achievementsAnimator;

	/// <summary>
	/// Static, so it outlives scene loads; Awake reads it and resets it to false.
	/// </summary>
	public static bool isMainMenu =false;
	
	/// <summary>
	/// Drag anchor: set on contact and re-based after each applied move, so each step adds only the
	/// new delta.
	/// </summary>
	Vector2 slideStartPosition;
	Vector2 slideEndedPosition;
	/// <summary>
	/// Found by name in Awake, before Start uses it, so an object named attention must exist when
	/// this wakes.
	/// </summary>
	GameObject attention;
	Animator bouncer;

	/// <summary>
	/// Selects which animator bool useBouncer pulses.
	/// </summary>
	private enum BOUNCER{
		UP,
		DOWN
	};


	/// <summary>
	/// Both branches activate the achievements animator; the only difference is that a set
	/// isMainMenu is consumed here.
	/// </summary>
	void Awake(){

		bouncer = GetComponent<Animator>();
		if (!isMainMenu) {
			achievementsAnimator.active = true;
				}else{
			achievementsAnimator.active = true;
			isMainMenu=false;
				}
			
	


			 SpeedY = lastY = 0;
			attention = GameObject.Find ("attention");

		}

	void Start(){
				
				checkForPrizes ();
		}

	/// <summary>
	/// Shows the attention marker only while the achievements data reports a prize left to obtain.
	/// </summary>
	public void checkForPrizes(){
				if (GameManagerScript.Instance.achievementsData.anyPrizeToObtain ()) {
						attention.SetActive (true);
				} else {
						attention.SetActive (false);	
				}
		}


	/// <summary>
	/// Holds the chosen animator bool true for 0.2 seconds and then clears it, so each call gives
	/// one short pulse rather than a lasting state.
	/// </summary>
	IEnumerator useBouncer(BOUNCER state){
				switch (state) {
				case BOUNCER.UP:
						bouncer.SetBool ("up", true);
						yield return new WaitForSeconds(0.2f);
						bouncer.SetBool ("up", false);
						break;
				case BOUNCER.DOWN:
						bouncer.SetBool ("down", true);
						yield return new WaitForSeconds(0.2f);
						bouncer.SetBool ("down", false);
						break;
				}
		}

	#region Swipe
	/// <summary>
	/// Vertical distance the table moved in the last tracked frame, reused as per-frame momentum
	/// after release.
	/// </summary>
	float SpeedY = 0;
	float lastY = 0;

	/// <summary>
	/// Speed is a per-frame difference, not scaled by time: lastY 1.0 and posY 1.3 give SpeedY 0.3.
	/// </summary>
	void CalculateSpeed(float posY)
	{
		float currentPosY = posY;
		
		SpeedY = currentPosY - lastY;
		lastY = currentPosY;
		
	}
	#endregion

	void Update () {

		// Seconds since the last touch began, advanced before UpdateList so its tap check sees the
		// current frame.
		tapTimer += Time.deltaTime;
		UpdateList ();

		}




	/// <summary>
	/// Each branch repeats the same three steps for its table: momentum, dragging within x from -4
	/// to 4, and tap detection. Nothing runs while that table's firstRow is null.
	/// </summary>
	void UpdateList(){
					
					if (leaderboard.enabled) {
							LeaderboardTableGenerator thisTable = leaderboard;
							if (thisTable.firstRow != null) {
									// While a touch is down or the finger state is not ENDED, only
									// the speed is sampled; momentum is applied after release.
									if (Input.touchCount > 0 || Finger.state != Finger.State.ENDED) {
											CalculateSpeed (thisTable.transform.position.y);
									} else {
										
											// Past either end (last row above 0 or first row below
											// 0), momentum is dropped. Otherwise it shrinks by
											// 2.5% per frame, so 0.4 falls to about 0.2 after 28
											// frames.
											if (thisTable.lastRow.transform.position.y > 0 || thisTable.firstRow.transform.position.y < 0)
													SpeedY = 0;
											
											thisTable.transform.position = new Vector2 (thisTable.transform.position.x, thisTable.transform.position.y + SpeedY);
											SpeedY *= 0.975f;
									}

			if (Finger.realPosition.x > -4 && Finger.realPosition.x < 4) {
									switch (Finger.state) {
										case Finger.State.BEGAN:
											// Sets the anchor only; the table does not move on the
											// first contact frame.
											slideStartPosition = Finger.realPosition;
											break;
										case Finger.State.MOVED:
											slideEndedPosition = Finger.realPosition;		
	
											// Dragging upward while the last row is already above
											// 0, or downward while the first row is below 0, plays
											// a bounce instead of moving the table.
											if (thisTable.lastRow.transform.position.y > 0 && slideEndedPosition.y > slideStartPosition.y) {
													StartCoroutine (useBouncer (BOUNCER.UP));
											} else if (thisTable.firstRow.transform.position.y < 0 && slideEndedPosition.y < slideStartPosition.y) {
													StartCoroutine (useBouncer (BOUNCER.DOWN));
											} else {
													// Moves by the finger delta and re-bases the anchor:
													// anchor y 1.0 and finger y 1.5 move the table up
													// 0.5, and the anchor becomes 1.5.
													thisTable.transform.position = new Vector2 (thisTable.transform.position.x, thisTable.transform.position.y + slideEndedPosition.y - slideStartPosition.y);
													slideStartPosition = Finger.realPosition;	
											}
											break;
										// A held finger runs the same bounce-or-move test as a
										// moving one.
										case Finger.State.STATIONARY:
											slideEndedPosition = Finger.realPosition;
	
											if (thisTable.lastRow.transform.position.y > 0 && slideEndedPosition.y > slideStartPosition.y) {
													StartCoroutine (useBouncer (BOUNCER.UP));
											} else if (thisTable.firstRow.transform.position.y < 0 && slideEndedPosition.y < slideStartPosition.y) {
													StartCoroutine (useBouncer (BOUNCER.DOWN));
											} else {
													thisTable.transform.position = new Vector2 (thisTable.transform.position.x, thisTable.transform.position.y + slideEndedPosition.y - slideStartPosition.y);
													slideStartPosition = Finger.realPosition;	
											}
	
											break;
					}
			}

							// startPos and tapTimer are shared by all touches, so the most recent
							// Began touch is the one compared.
							for (int i=0; i<Input.touchCount; i++) {

					               if (Input.GetTouch (i).phase == TouchPhase.Began) {
							      	     tapTimer = 0;
					         	     startPos = Input.GetTouch (i).position;
					       			}
					       // A tap is an Ended touch within 2 seconds of the last Began that moved
					       // less than 1 screen pixel.
					       if (Input.GetTouch (i).phase == TouchPhase.Ended && tapTimer < 2f) {
									    if (Vector2.Distance (startPos, Input.GetTouch (i).position) < 1) {
											
											// The collider under Finger.realPosition is found by
											// matching every scene Collider2D against
											// OverlapPoint, and its GetPrize component receives
											// the click.
											colliders = FindObjectsOfType<Collider2D>();
											for (int r = 0; r < colliders.Length; r++) {
												if (colliders[r] == Physics2D.OverlapPoint(new Vector2(Finger.realPosition.x, Finger.realPosition.y))) {
													colliders [r].gameObject.GetComponent<GetPrize> ().GetPrizeClick ();
												}
											}
						
									}
					   		}
				}
								
										}
				} else if (achievements.enabled) {
				// Same steps as the leaderboard branch, applied to the achievements table.
				AchievementsTableGenerator thisTable = achievements;
				if (thisTable.firstRow != null) {
						if (Input.touchCount > 0 || Finger.state != Finger.State.ENDED) {
							CalculateSpeed (thisTable.transform.position.y);
						} else {
							
							if (thisTable.lastRow.transform.position.y > 0 || thisTable.firstRow.transform.position.y < 0)
								SpeedY = 0;

							thisTable.transform.position = new Vector2 (thisTable.transform.position.x, thisTable.transform.position.y + SpeedY);
							SpeedY *= 0.975f;
						}
						
						if (Finger.realPosition.x > -4 && Finger.realPosition.x < 4) {
							switch (Finger.state) {
							case Finger.State.BEGAN:
								slideStartPosition = Finger.realPosition;
								break;
							case Finger.State.MOVED:
								slideEndedPosition = Finger.realPosition;	

								if (thisTable.lastRow.transform.position.y > 0 && slideEndedPosition.y > slideStartPosition.y ) {
									StartCoroutine (useBouncer (BOUNCER.UP));
								} else if (thisTable.firstRow.transform.position.y < 0 && slideEndedPosition.y < slideStartPosition.y) {
									StartCoroutine (useBouncer (BOUNCER.DOWN));
								} else {
									thisTable.transform.position = new Vector2(thisTable.transform.position.x, thisTable.transform.position.y + slideEndedPosition.y - slideStartPosition.y);
									slideStartPosition = Finger.realPosition;	
								}
								break;
							case Finger.State.STATIONARY:
								slideEndedPosition = Finger.realPosition;
								
								if (thisTable.lastRow.transform.position.y > 0 && slideEndedPosition.y > slideStartPosition.y) {
									StartCoroutine (useBouncer (BOUNCER.UP));
								} else if (thisTable.firstRow.transform.position.y < 0 && slideEndedPosition.y < slideStartPosition.y) {
									StartCoroutine (useBouncer (BOUNCER.DOWN));
								} else {
									thisTable.transform.position = new Vector2(thisTable.transform.position.x, thisTable.transform.position.y + slideEndedPosition.y - slideStartPosition.y);
									slideStartPosition = Finger.realPosition;	
								}
								
								break;
							}
						}
						
					
								for (int i=0; i<Input.touchCount; i++) {
							       if (Input.GetTouch (i).phase == TouchPhase.Began) {
							       	tapTimer = 0;
							       	startPos = Input.GetTouch (i).position;
							       }
							       if (Input.GetTouch (i).phase == TouchPhase.Ended && tapTimer < 2f) {
									if (Vector2.Distance (startPos, Input.GetTouch (i).position) < 1) {
										
										colliders = FindObjectsOfType<Collider2D>();
										for (int r = 0; r < colliders.Length; r++) {
											if (colliders[r] == Physics2D.OverlapPoint(new Vector2(Finger.realPosition.x, Finger.realPosition.y))) {
												colliders [r].gameObject.GetComponent<GetPrize> ().GetPrizeClick ();
											}
										}
										
									}
							   		}
								}
				}
			} else if (highscore.enabled) {
						// Same steps again for the highscore table, reached only when the other
						// two tables are disabled.
						HighscoreTableGenerator thisTable = highscore;
						if (thisTable.firstRow != null) {
									if (Input.touchCount > 0 || Finger.state != Finger.State.ENDED) {
										CalculateSpeed (thisTable.transform.position.y);
									} else {
										
										if (thisTable.lastRow.transform.position.y > 0 || thisTable.firstRow.transform.position.y < 0)
											SpeedY = 0;

										thisTable.transform.position = new Vector2 (thisTable.transform.position.x, thisTable.transform.position.y + SpeedY);
										SpeedY *= 0.975f;
									}
			
							if (Finger.realPosition.x > -4 && Finger.realPosition.x < 4) {

									switch (Finger.state) {
										case Finger.State.BEGAN:
									
											slideStartPosition = Finger.realPosition;
											break;
										case Finger.State.MOVED:
											slideEndedPosition = Finger.realPosition;
											if (thisTable.lastRow.transform.position.y > 0 && slideEndedPosition.y > slideStartPosition.y) {
													StartCoroutine (useBouncer (BOUNCER.UP));
											} else if (thisTable.firstRow.transform.position.y < 0 && slideEndedPosition.y < slideStartPosition.y) {
													StartCoroutine (useBouncer (BOUNCER.DOWN));
											} else {
													thisTable.transform.position = new Vector2 (thisTable.transform.position.x, thisTable.transform.position.y + slideEndedPosition.y - slideStartPosition.y);
													slideStartPosition = Finger.realPosition;	
											}
											break;
										case Finger.State.STATIONARY:
											slideEndedPosition = Finger.realPosition;	
											if (thisTable.lastRow.transform.position.y > 0 && slideEndedPosition.y > slideStartPosition.y) {
													StartCoroutine (useBouncer (BOUNCER.UP));
											} else if (thisTable.firstRow.transform.position.y < 0 && slideEndedPosition.y < slideStartPosition.y) {
													StartCoroutine (useBouncer (BOUNCER.DOWN));
											} else {
													thisTable.transform.position = new Vector2 (thisTable.transform.position.x, thisTable.transform.position.y + slideEndedPosition.y - slideStartPosition.y);
													slideStartPosition = Finger.realPosition;	
											}
											break;
										}
							}

								for (int i=0; i<Input.touchCount; i++) {

										if (Input.GetTouch(i).phase == TouchPhase.Began) {
									     	tapTimer = 0;
								       		startPos = Input.GetTouch(i).position;
										}
										if (Input.GetTouch(i).phase == TouchPhase.Ended && tapTimer < 2f) {
											if (Vector2.Distance(startPos, Input.GetTouch(i).position) < 1) {
											
												colliders = FindObjectsOfType<Collider2D>();
													for (int r = 0; r < colliders.Length; r++) {
														if (colliders[r] == Physics2D.OverlapPoint(new Vector2(Finger.realPosition.x, Finger.realPosition.y))) {
															colliders [r].gameObject.GetComponent<GetPrize> ().GetPrizeClick ();
														}
													}
											}
							   		}
								}
			
		    }
	    }
	}



	/// <summary>
	/// Reset to 0 on each Began touch and advanced by Time.deltaTime in Update.
	/// </summary>
	private float tapTimer;
	/// <summary>
	/// Screen position of the most recent Began touch, compared with the Ended position.
	/// </summary>
	private Vector2 startPos;
	/// <summary>
	/// Refilled with every Collider2D in the scene on each detected tap.
	/// </summary>
	private Collider2D[] colliders;

}
