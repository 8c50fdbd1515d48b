using UnityEngine;
using Common.Extensions;

/// <summary>
/// Has no behaviour; the component only marks an object.
/// </summary>
public class ForbiddenItemPoint : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}
}
