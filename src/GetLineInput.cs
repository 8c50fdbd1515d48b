using UnityEngine;

/// <summary>
/// Gives the point that a line drawer adds to its line next.
/// </summary>
public delegate Vector3 GetLineInput();
