using UnityEngine;

/// <summary>
/// The store's player profile tab.
/// </summary>
public class UIMeController : MonoBehaviour {
}
