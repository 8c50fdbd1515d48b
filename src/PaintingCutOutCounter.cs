/*
 * Counts the pixels with nonzero alpha in the renderer's texture once at start, then each frame
 * subtracts the pixels the sibling Painting reports cleared, exposing the remaining count and its
 * fraction of that start total.
 */
using UnityEngine;

[RequireComponent(typeof(Painting))]
public class PaintingCutOutCounter : MonoBehaviour {
	private Painting painting;
	
	private int remainingPixels;

	private int totalPixels;
	// Use this for initialization
	void Start () {
		painting = GetComponent<Painting>();
		
		Texture2D tex = renderer.sharedMaterial.mainTexture as Texture2D;
		int h=tex.height;
		int w=tex.width;
		Color[] cols;
		for (int i=0; i<h; i++) {
			// Reads one row at a time, so a 64x64 texture takes 64 calls.
			cols = tex.GetPixels(0, i, w, 1);
			foreach (Color c in cols) {
				if (c.a > 0f) {
					remainingPixels++;
				}
			}
		}
		totalPixels = remainingPixels;
	}
	
	public int GetRemainingPixels () {
		return remainingPixels;
	}
	
	public float GetRemainingPercentage () {
		return (float) remainingPixels / totalPixels;
	}
	
	void Update () {
		int cleared = painting.GetLastAmountClearedPixels();
		remainingPixels -= cleared;
	}
}
