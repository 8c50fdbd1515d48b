/*
 * Snaps a wall to one edge of the given camera's viewport, moving it only along the axis that edge
 * is measured on.
 */
using UnityEngine;

public class InvisibleWall : MonoBehaviour {

	/// <summary>
	/// Chooses which viewport edge AutoPosition snaps to.
	/// </summary>
	public side this_side;

	public enum side {
		LEFT,
		RIGHT,
		TOP,
		BOTTOM
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void AutoPosition(Camera maincamera){

		Vector3 worldposition = Vector3.zero;
		Vector3 relativeToParentPosition = Vector3.zero;

		switch(this_side){
		
			case side.BOTTOM:
				// The camera's z position is passed as the depth of the viewport point; the result
				// is converted into the parent's space so that only local y changes and local x
				// and z are kept.
				worldposition = maincamera.ViewportToWorldPoint(new Vector3(0, maincamera.rect.yMin, maincamera.transform.position.z));
				relativeToParentPosition = transform.parent.InverseTransformPoint(worldposition);
				transform.localPosition = Vector3Helper.ModifyY(transform.localPosition, relativeToParentPosition.y);
				break;

			case side.TOP:
				worldposition = maincamera.ViewportToWorldPoint(new Vector3(0, maincamera.rect.yMax, maincamera.transform.position.z));
				relativeToParentPosition = transform.parent.InverseTransformPoint(worldposition);
				transform.localPosition = Vector3Helper.ModifyY(transform.localPosition, relativeToParentPosition.y);
				break;

			case side.LEFT:
				// LEFT and RIGHT work like the vertical cases, using the rect's xMin or xMax and
				// changing only local x.
				worldposition = maincamera.ViewportToWorldPoint(new Vector3(maincamera.rect.xMin, 0, maincamera.transform.position.z));
				relativeToParentPosition = transform.parent.InverseTransformPoint(worldposition);
				transform.localPosition = Vector3Helper.ModifyX(transform.localPosition, relativeToParentPosition.x);
				break;

			case side.RIGHT:
				worldposition = maincamera.ViewportToWorldPoint(new Vector3(maincamera.rect.xMax, 0, maincamera.transform.position.z));
				relativeToParentPosition = transform.parent.InverseTransformPoint(worldposition);
				transform.localPosition = Vector3Helper.ModifyX(transform.localPosition, relativeToParentPosition.x);
				break;

		}

	}
}
