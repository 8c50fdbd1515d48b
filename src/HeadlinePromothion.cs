/*
 * Shows one promoted app as a card with a name, a headline and an image that opens the app's URL
 * when clicked, and grows from zero scale when ShowButton is called.
 */
using UnityEngine;


public class HeadlinePromothion : MonoBehaviour {
	private tk2dMultiFontTextMesh headlineText;
	private Transform image;
	private tk2dMultiFontTextMesh nameText;
	
	private string appUrl;

	/// <summary>
	/// The setters use the fields cached here, so calling them before Start throws.
	/// </summary>
	void Start () {
		nameText = transform.Find("name").GetComponent<tk2dMultiFontTextMesh>();
		image = transform.Find("Image");
		headlineText = transform.Find("headline").GetComponent<tk2dMultiFontTextMesh>();
				
		// The card stays hidden at zero scale until ShowButton tweens it to full size over 0.3
		// seconds with a slight overshoot.
		transform.localScale = Vector3.zero;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void SetName(string name) {
		nameText.text = name;
		nameText.Commit();
	}
	
	public void SetTitle(string title) {
		headlineText.text = title;
		headlineText.Commit();
	}
	
	public void SetImage(Texture texture) {
		image.GetComponent<TexturePlane>().UpdateNow();
		image.renderer.material.mainTexture = texture;
	}
	
	public void SetAppUrl(string url) {
		appUrl = url;
	}
	
	public void ShowButton() {
		iTweenParams tweenParams = new iTweenParams();
		tweenParams.time = 0.3f;
		tweenParams.scale = Vector3.one;
		tweenParams.easeType = iTween.EaseType.easeOutBack;
		iTween.ScaleTo(gameObject, tweenParams.ToHash());		
	}
	
	void OnSwipeContainerItemClick() {
		// Does nothing until SetAppUrl has been given a non-null URL.
		if (appUrl != null) {
			Application.OpenURL(appUrl);
		}
	}

}
