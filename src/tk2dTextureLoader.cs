using UnityEngine;

/// <summary>
/// Loads the atlas textures of a scene's sprite collections from Resources, one per frame so that
/// the loader overlay keeps moving, and puts each on its material. Loader waits until every
/// texture loader in the new scene is done.
/// </summary>
public class tk2dTextureLoader : MonoBehaviour
{
	/// <summary>
	/// The atlas materials, and at the same index the Resources path of each one's texture.
	/// </summary>
	public Material[] materials = new Material[0];
	public string[] textureNames = new string[0];

	private int loadedCount;

	void Update()
	{
		if (loadedCount < materials.Length)
		{
			materials[loadedCount].mainTexture = Resources.Load(textureNames[loadedCount]) as Texture2D;
			loadedCount++;
		}
	}

	public bool isDoneLoading()
	{
		return loadedCount >= materials.Length;
	}
}
