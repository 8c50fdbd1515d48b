using System.Collections;
using UnityEngine;

/// <summary>
/// Typed arguments for an iTween call. ToHash puts each member that was set into an iTween hashtable
/// under iTween's key; members never set are left out, so iTween uses its own defaults for them.
/// </summary>
public class iTweenParams
{
	public string name;
	public string onComplete;
	public GameObject onCompleteTarget;
	public string onUpdate;
	public GameObject onUpdateTarget;

	// Value members keep whether they were set in a nullable; reading one that was never set gives
	// the type's default.
	private Vector3? positionValue;
	private Vector3? rotationValue;
	private Vector3? scaleValue;
	private Vector3? amountValue;
	private float? timeValue;
	private float? speedValue;
	private float? delayValue;
	private float? fromValue;
	private float? toValue;
	private bool? isLocalValue;
	private iTween.EaseType? easeTypeValue;
	private iTween.LoopType? loopTypeValue;

	public Vector3 position
	{
		get { return positionValue.GetValueOrDefault(); }
		set { positionValue = value; }
	}

	public Vector3 rotation
	{
		get { return rotationValue.GetValueOrDefault(); }
		set { rotationValue = value; }
	}

	public Vector3 scale
	{
		get { return scaleValue.GetValueOrDefault(); }
		set { scaleValue = value; }
	}

	public Vector3 amount
	{
		get { return amountValue.GetValueOrDefault(); }
		set { amountValue = value; }
	}

	public float time
	{
		get { return timeValue.GetValueOrDefault(); }
		set { timeValue = value; }
	}

	public float speed
	{
		get { return speedValue.GetValueOrDefault(); }
		set { speedValue = value; }
	}

	public float delay
	{
		get { return delayValue.GetValueOrDefault(); }
		set { delayValue = value; }
	}

	/// <summary>
	/// Start value of a ValueTo tween.
	/// </summary>
	public float from
	{
		get { return fromValue.GetValueOrDefault(); }
		set { fromValue = value; }
	}

	/// <summary>
	/// End value of a ValueTo tween.
	/// </summary>
	public float to
	{
		get { return toValue.GetValueOrDefault(); }
		set { toValue = value; }
	}

	public bool isLocal
	{
		get { return isLocalValue.GetValueOrDefault(); }
		set { isLocalValue = value; }
	}

	public iTween.EaseType easeType
	{
		get { return easeTypeValue.GetValueOrDefault(); }
		set { easeTypeValue = value; }
	}

	public iTween.LoopType loopType
	{
		get { return loopTypeValue.GetValueOrDefault(); }
		set { loopTypeValue = value; }
	}

	/// <summary>
	/// A new hashtable on each call, so a caller may add further keys (such as "oncompleteparams")
	/// to it.
	/// </summary>
	public Hashtable ToHash()
	{
		Hashtable hash = new Hashtable();
		if (name != null)
		{
			hash.Add("name", name);
		}
		if (positionValue.HasValue)
		{
			hash.Add("position", positionValue.Value);
		}
		if (rotationValue.HasValue)
		{
			hash.Add("rotation", rotationValue.Value);
		}
		if (scaleValue.HasValue)
		{
			hash.Add("scale", scaleValue.Value);
		}
		if (amountValue.HasValue)
		{
			hash.Add("amount", amountValue.Value);
		}
		if (fromValue.HasValue)
		{
			hash.Add("from", fromValue.Value);
		}
		if (toValue.HasValue)
		{
			hash.Add("to", toValue.Value);
		}
		if (timeValue.HasValue)
		{
			hash.Add("time", timeValue.Value);
		}
		if (speedValue.HasValue)
		{
			hash.Add("speed", speedValue.Value);
		}
		if (delayValue.HasValue)
		{
			hash.Add("delay", delayValue.Value);
		}
		if (isLocalValue.HasValue)
		{
			hash.Add("islocal", isLocalValue.Value);
		}
		if (easeTypeValue.HasValue)
		{
			hash.Add("easetype", easeTypeValue.Value);
		}
		if (loopTypeValue.HasValue)
		{
			hash.Add("looptype", loopTypeValue.Value);
		}
		if (onComplete != null)
		{
			hash.Add("oncomplete", onComplete);
		}
		if (onCompleteTarget != null)
		{
			hash.Add("oncompletetarget", onCompleteTarget);
		}
		if (onUpdate != null)
		{
			hash.Add("onupdate", onUpdate);
		}
		if (onUpdateTarget != null)
		{
			hash.Add("onupdatetarget", onUpdateTarget);
		}
		return hash;
	}
}
