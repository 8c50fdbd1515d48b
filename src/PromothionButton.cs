using UnityEngine;

/// <summary>
/// One game in the promotion grid: its name, its picture and its store link. A tap opens the link.
/// </summary>
public class PromothionButton : MonoBehaviour
{
	private tk2dMultiFontTextMesh nameText;
	private Transform image;

	private string appUrl;

	/// <summary>
	/// Awake, not Start: PromotionScene fills a button in the same frame that it creates it.
	/// </summary>
	void Awake()
	{
		nameText = transform.Find("name").GetComponent<tk2dMultiFontTextMesh>();
		image = transform.Find("Image");
	}

	public void SetName(string name)
	{
		nameText.text = name;
		nameText.Commit();
	}

	public void SetImage(Texture texture)
	{
		image.GetComponent<TexturePlane>().UpdateNow();
		image.renderer.material.mainTexture = texture;
	}

	public void SetAppUrl(string url)
	{
		appUrl = url;
	}

	/// <summary>
	/// Pops the button up from nothing. It is not hidden before, because PromotionScene lays the
	/// buttons out by their colliders' size right after creating them.
	/// </summary>
	public void ShowButton()
	{
		transform.localScale = Vector3.zero;
		iTweenParams tweenParams = new iTweenParams();
		tweenParams.time = 0.3f;
		tweenParams.scale = Vector3.one;
		tweenParams.easeType = iTween.EaseType.easeOutBack;
		iTween.ScaleTo(gameObject, tweenParams.ToHash());
	}

	/// <summary>
	/// Sent by PromotionSwipeContainerItem when the button is tapped rather than swiped.
	/// </summary>
	void OnSwipeContainerItemClick()
	{
		if (appUrl != null)
		{
			Application.OpenURL(appUrl);
		}
	}
}
