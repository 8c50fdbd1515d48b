using UnityEngine;

public class FindItemPlace : MonoBehaviour
{

    public FindItemType allowedType;

    // Use this for initialization
    void Start()
    {
        var cube = transform.Find("Cube").gameObject;
        // The cube stays in the scene but is not drawn.
        if (cube)
        {
            cube.renderer.enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
