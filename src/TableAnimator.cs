/*
 * Setting active drives the animator's show flag and enables or disables this component and the
 * first MonoBehaviour on its first child.
 */
using UnityEngine;

public class TableAnimator : MonoBehaviour {

	public bool _active;
	Animator animator;

	public virtual bool active {
		get { return _active; }
		set {

			gameObject.GetComponent<Animator>().SetBool("show", value);
			_active = value;
			enabled = value;
			transform.GetChild(0).GetComponent<MonoBehaviour>().enabled = value;
		}
	}
}
