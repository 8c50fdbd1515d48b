/*
 * Shows the value of an assigned gate in a child text mesh and grows or shrinks the bubble with
 * half-second local-scale tweens. InitBubble and AssignGate must both run before BubbleAppear,
 * because it reads the cached text mesh and the gate's value.
 */
using UnityEngine;

public class Bubble : MonoBehaviour
{
	public GateBehavior gate ;

	tk2dTextMesh gateValueSprite ;

	void Awake()
	{

	}

	void Start ()
	{

	}

	public void InitBubble()
	{
		gateValueSprite = transform.GetComponentInChildren<tk2dTextMesh> ();
	}

	void Update ()
	{
		
	}

	public void AssignGate( GateBehavior gate )
	{
		this.gate = gate ;

	}

	public void BubbleAppear()
	{
		gateValueSprite.text = gate.GetGateValue() ;
		gateValueSprite.Commit() ;

		iTweenParams param = new iTweenParams() ;

		param.scale = new Vector3( 1.0f ,1.0f , 1.0f) ;
		param.time = 0.5f  ;
		param.isLocal = true ;
		param.easeType = iTween.EaseType.linear ;

		// Scales from whatever size the bubble has now up to 1, so it starts from wherever
		// BubbleDissappear left it.
		iTween.ScaleTo(this.gameObject , param.ToHash()) ;
	}

	public void BubbleDissappear()
	{
		iTweenParams param = new iTweenParams() ;
		
		param.scale = new Vector3( 0.0f ,0.0f , 0.0f) ;
		param.time = 0.5f  ;
		param.isLocal = true ;
		param.easeType = iTween.EaseType.linear ;
		
		iTween.ScaleTo(this.gameObject , param.ToHash()) ;
	}
}
