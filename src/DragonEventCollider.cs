/*
 * Marks a dragon hit zone: the dragon it belongs to and whether hits there count as critical.
 */
using UnityEngine;

public class DragonEventCollider : MonoBehaviour {

	public bool isCritical;
	public Dragon dragon;
}
