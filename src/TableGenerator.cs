/*
 * Base for the table builders, holding the row prefab and the layout values. After rows are
 * parented, assingChild records the first and last children as the first and last rows.
 */
using UnityEngine;

public class TableGenerator<T> : MonoBehaviour {

	public LoadingIndicator indicator;

	protected GameObject _firstRow;
	protected GameObject _lastRow;
	protected T rowPrefab;
	public float zeroPosition = 3.5f;
	public float distance = 2.5f;

	public GameObject firstRow {
		get { return _firstRow; }
	}

	public GameObject lastRow {
		get { return _lastRow; }
	}
	
	protected virtual void tableGenerator() {

	}

	protected void assingChild() {
		int childCount = transform.childCount;
		switch (childCount) {
		case 0:
			// With no children, the first and last rows keep their previous values.
			break;
		case 1:
			_firstRow = transform.GetChild(0).gameObject;
			_lastRow = _firstRow;
			break;
		default:
			_firstRow = transform.GetChild(0).gameObject;
			_lastRow = transform.GetChild(childCount - 1).gameObject;
			break;
		}
	}
}
