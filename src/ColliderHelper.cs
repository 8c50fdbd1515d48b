/*
 * Copies a box, sphere or capsule collider onto another GameObject by adding a new component of
 * the same type and copying its shape, physic material, enabled flag and trigger flag. The public
 * entry point picks the matching private overload by runtime type; any other collider type is not
 * copied.
 */
using UnityEngine;

public class ColliderHelper
{
	public ColliderHelper() {
		
	}
	
	public static void CopyColliderTo(Collider source, GameObject target) {
		
		if (source is BoxCollider) {
			CopyColliderTo(source as BoxCollider, target);
		} else if (source is SphereCollider) {
			CopyColliderTo(source as SphereCollider, target);
		} else if (source is CapsuleCollider) {
			CopyColliderTo(source as CapsuleCollider, target);
		}
		
	}
	
	private static void CopyColliderTo(BoxCollider collider, GameObject target) {
		BoxCollider boxCol = target.AddComponent<BoxCollider>();
		boxCol.center = collider.center;
		// Box size travels through extents, which are half the size, so a 2 by 2 by 2 source gives
		// extents of 1 per axis and the same size on the copy.
		boxCol.extents = collider.extents;
		boxCol.sharedMaterial = collider.sharedMaterial;
		boxCol.enabled = collider.enabled;
		boxCol.isTrigger = collider.isTrigger;
	}
	
	private static void CopyColliderTo(SphereCollider collider, GameObject target) {
		SphereCollider sphereCol = target.AddComponent<SphereCollider>();
		sphereCol.center = collider.center;
		sphereCol.radius = collider.radius;
		sphereCol.sharedMaterial = collider.sharedMaterial;
		sphereCol.enabled = collider.enabled;
		sphereCol.isTrigger = collider.isTrigger;
	}
	
	private static void CopyColliderTo(CapsuleCollider collider, GameObject target) {
		CapsuleCollider capsuleCol = target.AddComponent<CapsuleCollider>();
		capsuleCol.center = collider.center;
		capsuleCol.direction = collider.direction;
		capsuleCol.height = collider.height;
		capsuleCol.radius = collider.radius;
		capsuleCol.sharedMaterial = collider.sharedMaterial;
		capsuleCol.enabled = collider.enabled;
		capsuleCol.isTrigger = collider.isTrigger;
	}

}
