using UnityEngine;

/// <summary>
/// One text shown through several tk2dTextMesh, one per font, on this object and its children:
/// Commit hands the text to each of them and commits it.
/// </summary>
public class tk2dMultiFontTextMesh : MonoBehaviour
{
	public string text = "";

	public void Commit()
	{
		foreach (tk2dTextMesh textMesh in GetComponentsInChildren<tk2dTextMesh>())
		{
			textMesh.text = text;
			textMesh.Commit();
		}
	}
}
