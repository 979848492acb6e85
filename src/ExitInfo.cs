using UnityEngine;

/// <summary>
/// Editor settings of one exit of a course piece.
/// </summary>
[System.Serializable]
public class ExitInfo {
	public Transform exit;
}
