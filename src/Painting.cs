using UnityEngine;

/// <summary>
/// Rubs out its picture: while the mouse or finger is held on this object's collider, the pixels of
/// the renderer's main texture under it, within a round brush, become transparent. It keeps how
/// many visible pixels the last frame cleared.
/// </summary>
public class Painting : MonoBehaviour
{
	/// <summary>
	/// Brush radius in texture pixels.
	/// </summary>
	private int brushRadius = 16;
	private int lastAmountClearedPixels;

	void Update()
	{
		lastAmountClearedPixels = 0;
		if (!Input.GetMouseButton(0))
		{
			return;
		}
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit) && hit.collider == collider)
		{
			lastAmountClearedPixels = ClearAt(hit.point);
		}
	}

	/// <summary>
	/// The texture spans the collider's bounds in x and y, so the bounds' lower-left corner is
	/// pixel 0,0.
	/// </summary>
	private int ClearAt(Vector3 worldPoint)
	{
		Texture2D texture = renderer.sharedMaterial.mainTexture as Texture2D;
		Bounds bounds = collider.bounds;
		int centerX = (int)((worldPoint.x - bounds.min.x) / bounds.size.x * texture.width);
		int centerY = (int)((worldPoint.y - bounds.min.y) / bounds.size.y * texture.height);
		Color clear = new Color(0f, 0f, 0f, 0f);
		int cleared = 0;
		for (int y = Mathf.Max(0, centerY - brushRadius); y <= Mathf.Min(texture.height - 1, centerY + brushRadius); y++)
		{
			for (int x = Mathf.Max(0, centerX - brushRadius); x <= Mathf.Min(texture.width - 1, centerX + brushRadius); x++)
			{
				int dx = x - centerX;
				int dy = y - centerY;
				// Only pixels that are still visible count, so rubbing a spot again clears nothing.
				if (dx * dx + dy * dy <= brushRadius * brushRadius && texture.GetPixel(x, y).a > 0f)
				{
					texture.SetPixel(x, y, clear);
					cleared++;
				}
			}
		}
		texture.Apply();
		return cleared;
	}

	/// <summary>
	/// Pixels cleared in the last frame only; it is 0 in a frame without rubbing.
	/// </summary>
	public int GetLastAmountClearedPixels()
	{
		return lastAmountClearedPixels;
	}
}
