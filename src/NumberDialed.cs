using UnityEngine;

/// <summary>
/// One phone display line; it starts at "$ 0.00" and is rewritten by PhoneManager.
/// </summary>
public class NumberDialed : MonoBehaviour
{

    private tk2dTextMesh textSprite;

    // Use this for initialization
    void Start()
    {
        textSprite = GetComponent<tk2dTextMesh>();
        SetText("$ 0.00");

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetText(string newText)
    {
        textSprite.text = newText;
        // A tk2d text mesh only shows new text after Commit.
        textSprite.Commit();
    }

    public string GetText()
    {
        return textSprite.text;
    }
}
