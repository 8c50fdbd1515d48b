/*
 * On a tap on its child "Cross", it turns off image loading on the scene's PromotionScene and
 * slides that scene out.
 */
using UnityEngine;

public class CrossPromotionBanner : MonoBehaviour {
	private MainScreenOverlay overlay;
	private PromotionScene promotionScene;
	private bool canPress = true;
	
	void Start () {
		transform.Find("Cross")
			.GetComponent<UnityInputDetectorBehaviour>()
			.addExternalListener(gameObject);
		overlay = (MainScreenOverlay)FindObjectOfType(typeof(MainScreenOverlay));
		promotionScene = (PromotionScene)FindObjectOfType(typeof(PromotionScene));
	}
	
	void Update () {
	}
	
	void OnTouch(UnityInputDetectorTouch touch) {
		promotionScene.DisableLoadImage();
		promotionScene.SlideOut();
	}
}
