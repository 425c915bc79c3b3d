/*
 * Handles dragging and tapping for the cave store list held in actualListOn. Each frame it reads
 * the finger position. A touch that starts on this object's collider highlights the buy button
 * under it, and dragging moves the list vertically. On release, the list either glides with
 * momentum, if the finger travelled at least 0.2 units, or the tap is routed to the row's info,
 * meat or money button depending on the container's name. firstRowY and lastRowY are refreshed
 * every frame, and the glide and bounce coroutines stop based on them.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using DinoRunner;

public class ScrollController : MonoBehaviour {
	private Vector2 slideStartPosition;
	private Vector2 slideEndedPosition;
	public GameObject actualListOn;
	
	private GameObject buyMeat;
	private GameObject buyMoney;
	private GameObject infoButton;

	private SpriteRenderer lastPickedButton;
	
	GUICave guiCave;

	private Vector3 startPos;
	private float startTime;
	
	private float moveSpeed = 0;
	
	private float startY;

	private float lastY;
	private float lastX;
	private bool canMove = true;
	private bool moved = false;
	private bool wasTouched = false;

	/// <summary>
	/// World-space top edge of the first child and bottom edge of the last child. They are updated
	/// in Update and read by MoveList and bounce.
	/// </summary>
	private Vector3 firstRowY;
	private Vector3 lastRowY;

	private int childCounts;

	public Sprite	OnBuySprite;
	public Sprite 	offBuySprite;
	
	public Sprite	OnBuyMeatSprite;
	public Sprite 	offBuyMeatSprite;
	
	private SpriteRenderer buyMeatRenderer;
	private SpriteRenderer buyRenderer;
	private Vector3 vectorMin;
	private Vector3 vectorMax;
	private Vector3 vectorMinShow;
	private Vector3 vectorMaxShow;
	private Vector3 vectorMinBuy;
	private Vector3 vectorMaxBuy;
	private Vector3 vectorMinBuyMeat;
	private Vector3 vectorMaxBuyMeat;
		
	private Vector3 vectorMaxShowInfo;
	private Vector3 vectorMinShowInfo;
	private Vector3 vectorMinBuyMoney;
	private Vector3 vectorMaxBuyMoney;
	private GameObject row;
	private GameObject table;
	void Awake() {
		guiCave = GameObject.Find ("GUICave").gameObject.GetComponent<GUICave> ();
	}
	// Update is called once per frame
	void Update () {
		// Reassigned from actualListOn every frame, so switching lists takes effect on the next
		// frame.
		table = actualListOn;
		if(table != null) {
			childCounts = table.transform.childCount;
			if (childCounts > 0) {
				firstRowY = table.transform.GetChild (0).renderer.bounds.max;
				lastRowY = table.transform.GetChild (childCounts -1).renderer.bounds.min;
				
				slideEndedPosition = Finger.realPosition;
				lastY = Finger.realPosition.y;
				lastX = Finger.realPosition.x;
				
				// Input only counts when this object's collider is the one found under the finger.
				if(collider2D == Physics2D.OverlapPoint(new Vector2(lastX, lastY))) {
					if (Finger.state == Finger.State.BEGAN) {
						wasTouched = true;
						slideStartPosition = Finger.realPosition;
						// Stops any glide or bounce still running so the new drag controls the
						// list position alone.
						StopAllCoroutines ();
						
						startY = Finger.realPosition.y;
						moved = false;
						canMove = true;						
						
						startPos = Finger.realPosition;
						startTime = Time.time;					
						
		
						
						// Child 0 is skipped here, matching the 1-based index later passed to
						// showInfo.
						for (int i = 1; i < actualListOn.transform.childCount; i++) {

							vectorMin = actualListOn.transform.GetChild (i).renderer.bounds.min;
							vectorMax = actualListOn.transform.GetChild (i).renderer.bounds.max;

							if (startPos.y >= vectorMin.y && startPos.y <= vectorMax.y) {
								row = actualListOn.transform.GetChild (i).gameObject;

								buyMeat = row.transform.Find ("buyMeat").gameObject;
								buyMoney = row.transform.Find ("buyMoney").gameObject;
								infoButton = row.transform.Find ("showInfo").gameObject;

								vectorMinShow = buyMeat.renderer.bounds.min;
								vectorMaxShow = buyMeat.renderer.bounds.max;
								
								vectorMinBuy = buyMoney.renderer.bounds.min;
								vectorMaxBuy = buyMoney.renderer.bounds.max;

								// The meat button is checked first; the money button is
								// highlighted only when the press is outside the meat button's
								// bounds.
								if(startPos.y >= vectorMinShow.y && startPos.y <= vectorMaxShow.y && startPos.x >= vectorMinShow.x && startPos.x <= vectorMaxShow.x) {
									buyMeatRenderer = buyMeat.GetComponent<SpriteRenderer> ();
									buyMeatRenderer.sprite = OnBuyMeatSprite;
									buyMeat.transform.localScale = new Vector3(0.9f,0.9f);
									lastPickedButton = buyMeat.GetComponent<SpriteRenderer> ();
								} else if(startPos.y >= vectorMinBuy.y && startPos.y <= vectorMaxBuy.y && startPos.x >= vectorMinBuy.x && startPos.x <= vectorMaxBuy.x) {
									buyRenderer = buyMoney.GetComponent<SpriteRenderer> ();
									buyRenderer.sprite = OnBuySprite;
									buyMoney.transform.localScale = new Vector3(0.9f,0.9f);
									lastPickedButton = buyMoney.GetComponent<SpriteRenderer> ();
								} 
							}
						}
					}
					
					if ((Finger.state == Finger.State.MOVED || Finger.state == Finger.State.STATIONARY) && wasTouched) {
						
						slideEndedPosition = Finger.realPosition;
						lastY = Finger.realPosition.y;
						lastX = Finger.realPosition.x;
						
						float deltaY = startPos.y - lastY;
						float deltaX = startPos.x - lastX;
		
						// A move of 0.2 world units on either axis counts as a drag and clears the
						// highlight. For example, a finger going from y=1.0 to y=1.25 gives
						// deltaY=-0.25, so moved becomes true.
						if(Mathf.Abs(deltaY) >= 0.2f || Mathf.Abs(deltaX) >= 0.2f) {
							moved = true;
							turnOffButton();
						}		
						
						// Once the first row's top drops below 0 or the last row's bottom rises
						// above 0, the release glide is turned off. canMove is set back to true at
						// each new touch.
						if(firstRowY.y < 0 || lastRowY.y > 0) {
							canMove = false;
						}				
						
						// The list follows the finger by the distance moved since the last frame,
						// and only while both edges stay within ±8. Resetting slideStartPosition
						// keeps each step incremental.
						if(firstRowY.y > -8 && lastRowY.y < 8) {
							table.transform.position = new Vector2(table.transform.position.x, table.transform.position.y + slideEndedPosition.y-slideStartPosition.y);
							slideStartPosition = Finger.realPosition;
						}	
					}
				
					if(Finger.state == Finger.State.ENDED && wasTouched) {
						StopAllCoroutines();
				
						Vector3 endPos = Finger.realPosition;
						float endTime = Time.time;
						float deltaTime = Mathf.Abs (startTime - endTime);
						float deltaPos = startPos.y - endPos.y;
				
						// A positive speed means the finger moved down. For example, a release at
						// y=-1 half a second after pressing at y=2 gives 3/0.5 = 6.
						moveSpeed = deltaPos/deltaTime;
				
						if (moved) {
							StartCoroutine(MoveList(canMove));
						} else {
						
							for (int i = 1; i < actualListOn.transform.childCount; i++) {

								vectorMin = actualListOn.transform.GetChild (i).renderer.bounds.min;
								vectorMax = actualListOn.transform.GetChild (i).renderer.bounds.max;

								if (endPos.y >= vectorMin.y && endPos.y <= vectorMax.y) {
									row = actualListOn.transform.GetChild (i).gameObject;

									// The info hit area is grown by 0.7 on every side. The meat
									// and money buttons use their exact bounds and are checked
									// first, so they win where the areas overlap.
									vectorMinShowInfo = infoButton.renderer.bounds.min;
									vectorMaxShowInfo = infoButton.renderer.bounds.max;

									vectorMinBuyMeat = buyMeat.renderer.bounds.min;
									vectorMinShowInfo.y -= 0.7f;
									vectorMinShowInfo.x -= 0.7f;

									vectorMaxBuyMeat = buyMeat.renderer.bounds.max;
									vectorMaxShowInfo.y += 0.7f;
									vectorMaxShowInfo.x += 0.7f;

									vectorMinBuyMoney = buyMoney.renderer.bounds.min;
									vectorMaxBuyMoney = buyMoney.renderer.bounds.max;

									bool goToInfo = false;
									bool goToBuyButtonMeat = false;
									bool goToBuyButtonMoney = false;

									if (endPos.y >= vectorMinBuyMeat.y && endPos.y <= vectorMaxBuyMeat.y && endPos.x >= vectorMinBuyMeat.x && endPos.x <= vectorMaxBuyMeat.x) {
										GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
											goToBuyButtonMeat = true;
											buyMeatRenderer = buyMeat.GetComponent<SpriteRenderer> ();
											buyMeatRenderer.sprite = offBuyMeatSprite;
											buyMeat.transform.localScale = Vector3.one;									
									} else if(endPos.y >= vectorMinBuyMoney.y &&  endPos.y <= vectorMaxBuyMoney.y && endPos.x >= vectorMinBuyMoney.x && endPos.x <= vectorMaxBuyMoney.x) {
										GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
											goToBuyButtonMoney = true;
											buyRenderer = buyMoney.GetComponent<SpriteRenderer> ();
											buyRenderer.sprite = offBuySprite;
											buyMoney.transform.localScale = Vector3.one;
									} else if(endPos.y >= vectorMinShowInfo.y && endPos.y <= vectorMaxShowInfo.y && endPos.x >= vectorMinShowInfo.x && endPos.x <= vectorMaxShowInfo.x) {
										GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
										goToInfo = true;
										guiCave.infoDialogOn = true;
									}
									// The container's name chooses which row component receives
									// the tap; any other name does nothing.
									switch (actualListOn.name)
									{
										case "ListContainerAbilities":
											RowScrollViewAbilities abilitiesRow = row.GetComponent<RowScrollViewAbilities>();
											if(goToInfo == true){
												abilitiesRow.showInfo(i);
											} else if(goToBuyButtonMeat) {
												abilitiesRow.startBuyingForMeats();
											} else if(goToBuyButtonMoney) {
												abilitiesRow.startBuyingForMoney();
											}
											break;
										
										case "ListContainerPowerups":
											RowScrollViewPowerups powerupsRow = row.GetComponent<RowScrollViewPowerups>();
											if(goToInfo == true){
												powerupsRow.showInfo(i);
											} else if(goToBuyButtonMeat) {
												powerupsRow.startBuyingForMeats();
											} else if(goToBuyButtonMoney) {
												powerupsRow.startBuyingForMoney();
											}
											break;
												
										case "ListContainerItems":
											RowScrollViewItems itemsRow = row.GetComponent<RowScrollViewItems>();
											if(goToInfo == true){
												itemsRow.showInfo(i);
											} else if(goToBuyButtonMeat) {
												itemsRow.startBuyingForMeats();
											} else if(goToBuyButtonMoney) {
												itemsRow.startBuyingForMoney();
											} 
											break;
									}
									// Stops at the first row whose vertical span contains the
									// release point.
									break;
								}
							}
						}
						wasTouched = false;
					}
				} else if (Finger.state == Finger.State.ENDED && actualListOn != null && wasTouched){
				StartCoroutine(bounce());
				wasTouched = false;
				}
			}
		}
	}
	
	/// <summary>
	/// The button is identified by its GameObject name, so anything not named "buyMeat" gets the
	/// money button's off sprite.
	/// </summary>
	void turnOffButton() {
		if (lastPickedButton != null) {
			if (lastPickedButton.name.Equals("buyMeat")) {
				lastPickedButton.sprite = offBuyMeatSprite;
				lastPickedButton.transform.localScale = Vector3.one;
			} else {
				lastPickedButton.sprite = offBuySprite;
				lastPickedButton.transform.localScale = Vector3.one;
			}
			
		}
	}
	
	/// <summary>
	/// Each frame the list moves by speed × 0.01, then the speed decays by 1%, or by 10% while past
	/// an edge. The loop ends once |speed| ≤ 1. For example, at speed 6 the first step is 0.06
	/// units and the next speed is 5.94.
	/// </summary>
	IEnumerator MoveList(bool move) {
		while(Mathf.Abs(moveSpeed) > 1 && move) {
			
			float distance = moveSpeed*0.01f;
			Vector3 curPosition = new Vector3(0,0,0);
			
			if(distance!=0) {
				curPosition = new Vector3(actualListOn.transform.position.x, actualListOn.transform.position.y-distance, 0);
			}
			actualListOn.transform.position = curPosition;
			
			if(lastRowY.y > 0 || firstRowY.y < 0) {
				moveSpeed *= 0.9f;
			} else {
				moveSpeed *= 0.99f;
			}
			
			yield return 0;
		}
		
		// If the glide stops past an edge, bounce takes over to pull the list back.
		if(firstRowY.y < 0 || lastRowY.y > 0) {
			StartCoroutine(bounce());
		}
	}
	
	/// <summary>
	/// Waits one frame, then takes a single SmoothDamp step toward y=0, starting from zero velocity
	/// with a smooth time of 0.08. It restarts itself while an edge is still out of range, reading
	/// the bounds that Update refreshes.
	/// </summary>
	IEnumerator bounce() {
		yield return 0;

		float yVelocity = 0f;
		float newPosition = Mathf.SmoothDamp(actualListOn.transform.position.y, 0, ref yVelocity, 0.08f);
		actualListOn.transform.position = new Vector2(actualListOn.transform.position.x, newPosition);
			
		if(firstRowY.y < 0 || lastRowY.y > 0) {
			StartCoroutine(bounce());
		}
	}
	}
