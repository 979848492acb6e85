/*
 * Declares a three-step quality level enum on an otherwise empty component.
 */
using UnityEngine;

public class UI_OptionsMenu : MonoBehaviour {
	/// <summary>
	/// MEDIUM and HIGH count on from LOW, giving 1 and 2.
	/// </summary>
	public enum QUALITY_LEVEL { LOW = 0, MEDIUM, HIGH }
}
