using UnityEngine;

/// <summary>
/// Marks the camera that shows the promotion panel, so that the panel's items can find it.
/// </summary>
public class PromotionCamera : MonoBehaviour
{
}
