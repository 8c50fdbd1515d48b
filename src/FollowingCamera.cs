/*
 * Moves this object each physics step a fixed fraction of the way toward another object's
 * position. It keeps the depth offset measured when the target was assigned, and can follow only
 * one axis. Nothing moves until SetFollowObject is called.
 */
using UnityEngine;

public class FollowingCamera : MonoBehaviour {

    public enum FollowMode {
        Normal,
        XOnly,
        YOnly
    };

    private FollowMode followMode;

    private GameObject followObject;
    private float zDistance;
    public float easing = 1;
    private bool needInit = true;

	// Use this for initialization
	private void Start () {
	
	}

    public void SetFollowObject(GameObject _followObject, float _easing, FollowMode _followMode)
    {
        followMode = _followMode;
        easing = _easing;
        followObject = _followObject;
        // The offset is captured once here, so the target must be non-null when this is called.
        zDistance = transform.position.z - followObject.transform.position.z;
    }
	
	// Update is called once per frame
	void FixedUpdate () {
        FollowUpdate();
	}

    private void FollowUpdate()
    {
        if (followObject != null)
        {
            Vector3 followObjectPosition = followObject.transform.position + new Vector3(0, 0, zDistance);

            switch (followMode)
            {
                case FollowMode.XOnly:
                    followObjectPosition.y = transform.position.y;
                    break;

                case FollowMode.YOnly:
                    followObjectPosition.x = transform.position.x;
                    break;

                default:
                    break;
            }

            // Easing is the fraction of the remaining gap closed each FixedUpdate. Moving from x 0
            // toward x 10 with easing 0.1 gives 1, then 1.9; easing 1 snaps straight to the
            // target.
            transform.position += (followObjectPosition - transform.position) * easing;
        }
    }
}
