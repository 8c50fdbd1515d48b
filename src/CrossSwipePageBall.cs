/*
 * Shows a page-indicator dot as selected or not by toggling the renderer of its "selectedBall"
 * child, starting unselected.
 */
using UnityEngine;


public class CrossSwipePageBall : MonoBehaviour {
	bool active;
	
	void Start() {
		SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void SetActive(bool _active) {
		this.active = _active;
		transform.Find("selectedBall").GetComponent<tk2dSprite>().renderer.enabled = active;
	}
	
}
