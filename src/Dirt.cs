/*
 * On Start, gives the child cut-out sprite this dirt's texture, which lets CutOutImage build its
 * mask on its next Update; it also exposes a mask reset and an enable toggle.
 */
using UnityEngine;
public class Dirt : MonoBehaviour {

	public Texture texture;
	CutOutImage cutout;
	tk2dSprite sprite;
	public bool isBehind;
	void Start () {
	


		cutout = GetComponentInChildren<CutOutImage>();
		sprite = GetComponentInChildren<tk2dSprite>();
		cutout.renderer.sharedMaterial.mainTexture = texture;
	}

	public void ResetMask(){
		cutout.Reset();
	}


	// Update is called once per frame
	void Update () {
	}

	public void ToggleCutOut(bool toggle){
		cutout.enabled = toggle;
	}
}
