/*
 * Shows a balloon above a waiting animal, with an icon animation named after the luggage type the
 * animal wants, and hides it again for reuse. Showing reparents the balloon to the animal and
 * scales it up. Hiding scales it to zero and turns the renderers off only when that tween
 * completes, while the positioned flag is cleared at once.
 */
using UnityEngine;

public class LuggageAnimalBalloon : DispatchingMonoBehaviour {

    public tk2dAnimatedSprite iconSprite;
    Transform parent;
    public bool positioned;

    public Vector3 balloonOffset; 

	void Start () {
        renderer.enabled = false;
	    parent = transform.parent;
        positioned = false;

        iconSprite = transform.Find("iconsprite").GetComponent<tk2dAnimatedSprite>();
        iconSprite.renderer.enabled = false;
        // Overwrites any inspector value, so the balloon sits 0.2 units above the head point.
        balloonOffset = new Vector3(0, 0.2f, 0);
	}

    // methods
    public void ShowBalloonAtAnimal(LuggageAnimalBalloon balloon, AirportAnimal animal) {
        // The caller passes this same balloon, so the reparented object and the one positioned
        // below are the same object.
        balloon.transform.parent = animal.transform;

        PlayShowAnimation();
        LuggageAnimal luggageAnimal = animal.GetComponent<LuggageAnimal>();
        transform.position = animal.GetHeadPoint().position + balloonOffset;
        // The clip name is the enum member's name, so each LuggageType needs a clip with exactly
        // that name.
        iconSprite.Play(luggageAnimal.desiredLuggageType.ToString());
        positioned = true;
    }

    public void Hide() {
        PlayHideAnimation();
        positioned = false;
    }

    // Animation 
    public void PlayShowAnimation() {    
        EnableRenderer();
        iTweenParams newPara = new iTweenParams();
        newPara.scale = new Vector3(1.2f, 1.2f, 1.2f);
        newPara.time = 0.5f;
        newPara.isLocal = true;
        newPara.easeType = iTween.EaseType.linear;

        iTween.ScaleTo(gameObject, newPara.ToHash());
    }

    public void PlayHideAnimation() {
        iTweenParams newPara = new iTweenParams();
        newPara.scale = new Vector3(0, 0, 0);
        newPara.time = 0.2f;
        newPara.isLocal = true;
        newPara.easeType = iTween.EaseType.linear;
        newPara.onComplete = "DisableRenderer";
        newPara.onCompleteTarget = gameObject;
        iTween.ScaleTo(gameObject, newPara.ToHash());
    }

    public void EnableRenderer() {
        renderer.enabled = true;
        iconSprite.renderer.enabled = true;
    }

    public void DisableRenderer() {
        renderer.enabled = false;
        iconSprite.renderer.enabled = false;
    }
}
