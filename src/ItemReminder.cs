/*
 * Shows which item an animal wants: SetSprite picks a tk2d sprite by the item type's enum name,
 * and Hide and Unhide tween this object's scale to zero in 0.5 s or back to one in 1 s.
 */
using UnityEngine;

public class ItemReminder : MonoBehaviour
{
	[SerializeField]
	tk2dSprite itemSprite;
	#region Unity events
	void Start()
	{
		
	}
	
	void Update()
	{
		
	}
	#endregion
	public void SetSprite(Item.ItemType itemType)
	{
		// Needs a sprite whose name matches the enum value exactly.
		itemSprite.spriteId = itemSprite.GetSpriteIdByName(itemType.ToString());
	}
	
	public void Hide()
	{
		iTweenParams tweenparams = new iTweenParams();
		tweenparams.scale = Vector3.zero;
		tweenparams.time = 0.5f;
		tweenparams.easeType = iTween.EaseType.easeOutBack;
		iTween.ScaleTo(gameObject, tweenparams.ToHash());
	}
	
	public void Unhide()
	{
		iTweenParams tweenparams = new iTweenParams();
		tweenparams.scale = new Vector3(1, 1, 1);
		tweenparams.time = 1f;
		tweenparams.easeType = iTween.EaseType.easeOutBack;
		iTween.ScaleTo(gameObject, tweenparams.ToHash());
	}
}
