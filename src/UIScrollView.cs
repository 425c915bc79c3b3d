/*
 * A vertical scrolling list. Items are added as children and laid out top-down from zeroPosition,
 * and a BoxCollider2D is sized to their total height. A finger over that collider drags the list.
 * With no finger over it, the list eases back toward zeroPosition or the bottom limit ended.
 * Removing an item calls loadAction(true), waits until the item is really destroyed, rebuilds the
 * layout and calls loadAction(false).
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class UIScrollView<T> : MonoBehaviour {
	private List<GameObject> _items = new List<GameObject>();
	public List<GameObject> items { get { return _items; } }

	public Vector2 zeroPosition = new Vector2(-5.55f, 2.05f);
	private Vector2 _startPosition, _endPosition;
	public Vector2 startPosition { get { return _startPosition; } }
	public Vector2 endPosition { get { return _endPosition; } }

	private Vector2 lastItemBounds;

	private float listLenght = 0, scrollSpeed;
	public float listUpLimit = 1.33f, MaximumScrollSpeed = 8.0f;
	private float boxColliderHeight, boxColliderOffset;
	public float smoothTime = 1.2f;
	float yVelocity = 0.0F;
	/// <summary>
	/// Stays -1 until createScrollCollider sets the bottom limit.
	/// </summary>
	float ended = -1f;

	public event System.Action<bool> loadAction;

	public Vector2 margin = new Vector2(0f, -1f);

	float _startTime, _endTime, _timeDifference;
	float startFingerPosition, endFingerPosition, _positionDifference;
	float _lastMovePosition;
	bool moveList = false;
	float speedScroll = 0;
	bool moveUp = false, moveDown = false;

	/// <summary>
	/// Re-schedules itself every frame while moveList is true, shifting the list by the last
	/// recorded finger delta each time.
	/// </summary>
	IEnumerator moveListCor()
	{
		yield return new WaitForSeconds(0);
		if (moveList)
		{
			transform.position = new Vector2(transform.position.x, transform.position.y + _endPosition.y - _startPosition.y);
			_endPosition.y = _endPosition.y++;
			StartCoroutine(moveListCor());
		}
	}

	// Update is called once per frame
	protected void Update() {

		// Input is handled only while the finger is over this list's own collider.
		if (this.collider2D == Physics2D.OverlapPoint(Finger.realPosition))
		{
			if (Finger.state == Finger.State.BEGAN)
			{
				// A new press clears the previous gesture and stops any running motion coroutines.
				speedScroll = 0;
				_timeDifference = 0;
				_startPosition = Finger.realPosition;
				startFingerPosition = _startPosition.y;
				_startTime = Time.time;
				StopAllCoroutines();
			}
			if (Finger.state == Finger.State.MOVED || Finger.state == Finger.State.STATIONARY)
			{
				_endPosition = Finger.realPosition;
				// The drag is incremental: the list moves by the finger's change since the last
				// frame, and the start point is then reset. For example, moving from y 1.0 to 1.2
				// lifts the list by 0.2.
				transform.position = new Vector2(transform.position.x, transform.position.y + _endPosition.y - _startPosition.y);
				scrollSpeed = _endPosition.y - _startPosition.y;
				_startPosition = Finger.realPosition;
				endFingerPosition = _endPosition.y;
			}
			// Having no touches at all also ends the gesture, which covers mouse input where
			// touchCount stays at 0.
			if (Finger.state == Finger.State.CANCELED || Finger.state == Finger.State.ENDED || Input.touchCount < 1)
			{
				_endTime = Time.time;
				_timeDifference = _endTime - _startTime;
				_positionDifference = getPositionDifference(startFingerPosition, endFingerPosition);
				if (isMove(startFingerPosition, endFingerPosition, _startTime, _endTime))
				{
					moveList = true;
				}
			}
		}
		else
		{
			// Keeping the start point in step with the finger prevents a jump when the finger
			// comes back over the list.
			_startPosition = Finger.realPosition;
			// When the list sits no more than 0.01 above zeroPosition.y, including anywhere below
			// it, it eases toward zeroPosition.y with SmoothDamp over about smoothTime seconds.
			if (transform.localPosition.y - zeroPosition.y <= 0.01)
			{
				float newPosition = Mathf.SmoothDamp(transform.localPosition.y, zeroPosition.y, ref yVelocity, smoothTime);
				transform.localPosition = new Vector3(transform.localPosition.x, newPosition, transform.localPosition.z);
			}
			else
			{
				if (gameObject.GetComponent<BoxCollider2D>())
				{
					// Otherwise, once a collider exists, a list pulled past the bottom limit eases
					// back down to ended.
					if (transform.localPosition.y - ended >= 0.01f)
					{
						Debug.Log("asd");
						float newPosition = Mathf.SmoothDamp(transform.localPosition.y, ended, ref yVelocity, smoothTime);
						transform.localPosition = new Vector3(transform.localPosition.x, newPosition, transform.localPosition.z);
					}
				}

			}
		}
	}

	public void removeItemFromList(GameObject item)
	{
		// Without a listener, the item is removed and destroyed, but no rebuild follows, so the
		// remaining items keep their positions.
		if (loadAction == null)
		{
			_items.Remove(item);
			Destroy(item);
			Debug.LogWarning("Brak loadAction");
		}
		else
		{
			loadAction(true);
			_items.Remove(item);
			Destroy(item);
			// Destroy takes effect at the end of the frame, so the item still tests as alive here;
			// the coroutine checks every 2 s until it is gone and then rebuilds.
			StartCoroutine(waitForDestroy(item));
		}
	}

	IEnumerator waitForDestroy(GameObject item)
	{
		yield return new WaitForSeconds(2f);
		if (item)
		{
			StartCoroutine(waitForDestroy(item));
		}
		else
			rebuildList();
	}

	void rebuildList()
	{
		// Each item after the first is placed below the previous one at prev.y − prevHeight/2 −
		// height/2 − margin.y. For example, with a zero margin, an item 2 tall after one 1 tall at
		// 2.05 lands at 2.05 − 0.5 − 1 = 0.55.
		Vector2 itemPosition = new Vector2(zeroPosition.x, zeroPosition.y);
		lastItemBounds = new Vector2(0, 0);
		Debug.Log("liczba: " + _items.Count);

		// The collider height is summed again from scratch over the current items.
		boxColliderHeight = 0;
		int licznik = 0;
		foreach (var g in _items)
		{
			if (licznik > 0)
			{
				GameObject previousItem = _items[licznik - 1];
				float itemY = previousItem.transform.localPosition.y - lastItemBounds.y / 2 - g.renderer.bounds.size.y / 2;
				Debug.Log("y:" + itemY);
				itemPosition = new Vector2(zeroPosition.x + margin.x, itemY - margin.y);
			}

			lastItemBounds = g.renderer.bounds.size;
			boxColliderHeight += lastItemBounds.y + margin.y;
			boxColliderOffset += margin.y;
			listLenght += lastItemBounds.y;
			g.gameObject.transform.parent = gameObject.transform;
			g.transform.localPosition = itemPosition;

			licznik++;
		}
		createScrollCollider();
		// A rebuild is only started from removeItemFromList after it has found a listener.
		loadAction(false);
	}

	public void addItemToList(GameObject item)
	{
		Vector2 itemPosition = new Vector2(zeroPosition.x, zeroPosition.y);
		// Placement uses the last child transform and the size recorded by the previous add, so
		// items are expected to be appended in order.
		if (gameObject.transform.childCount > 0)
		{
			Transform lastChild = gameObject.transform.GetChild(gameObject.transform.childCount - 1);
			float itemY = lastChild.localPosition.y - lastItemBounds.y / 2 - item.renderer.bounds.size.y / 2;
			itemPosition = new Vector2(zeroPosition.x + margin.x, itemY - margin.y);
		}

		// This size is remembered so the next added item can be placed below this one.
		lastItemBounds = item.renderer.bounds.size;
		boxColliderHeight += lastItemBounds.y + margin.y;
		boxColliderOffset += margin.y;
		listLenght += lastItemBounds.y;
		item.gameObject.transform.parent = gameObject.transform;
		item.transform.localPosition = itemPosition;
		_items.Add(item);
	}

	/// <summary>
	/// Sizes the collider 8 wide and as tall as the list, with its top at local y 3. ended is set
	/// to the height minus the camera's orthographic size; for example, a height of 20 with size 5
	/// gives a span from 3 down to −17 and ended = 15.
	/// </summary>
	protected void createScrollCollider()
	{
		float boxLenght = boxColliderHeight;
		if (!gameObject.GetComponent<BoxCollider2D>())
			gameObject.AddComponent<BoxCollider2D>();
		gameObject.GetComponent<BoxCollider2D>().size = new Vector2(8f, boxLenght);
		gameObject.GetComponent<BoxCollider2D>().center = new Vector2(0f, -(boxLenght / 2) + 3f);
		ended = boxLenght - Camera.main.orthographicSize;
	}

	/// <summary>
	/// A flick means the finger travelled more than 0.3 units at over 4 units per second; for
	/// example, 0.5 in 0.1 s gives 5, which returns true.
	/// </summary>
	private bool isMove(float startPosition, float endPosition, float startTime, float endTime)
	{
		float positionDifference = getPositionDifference(startPosition, endPosition);

		float speed = positionDifference / (endTime - startTime);
		if (getPositionDifference(startPosition, endPosition) > 0.3f && speed > 4)
			return true;
		return false;
	}


	/// <summary>
	/// Every branch returns |start − end|; for example, start −1 and end 2 give |−1 + (−2)| = 3.
	/// </summary>
	private float getPositionDifference(float startPosition, float endPosition)
	{
		float a, b;
		if (startPosition < 0 && endPosition > 0)
		{
			a = startPosition;
			b = endPosition * -1;
			return Math.Abs(a + b);
		}
		if (startPosition > 0 && endPosition < 0)
		{
			b = endPosition;
			a = startPosition * -1;
			return Math.Abs(a + b);
		}
		a = startPosition;
		b = endPosition;
		return Math.Abs(a - b);
	}
}
