/*
 * Tells the player controller which rotation trigger it is inside: entering or staying sets this
 * transform and the inside flag, leaving clears both. Any collider counts, since other is not
 * checked.
 */
using UnityEngine;

public class TriggerRotate : MonoBehaviour 
{
    void OnTriggerEnter(Collider other)
    {
        Game.Instance.playerController.currentTriggerRotate = this.transform;
        Game.Instance.playerController.isInsideRotatationTrigger = true;
    }

    void OnTriggerStay(Collider other)
    {
        Game.Instance.playerController.currentTriggerRotate = this.transform;
        Game.Instance.playerController.isInsideRotatationTrigger = true;
    }

    /// <summary>
    /// Leaving one trigger clears both values even while inside another; that trigger's next
    /// OnTriggerStay sets them again.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        Game.Instance.playerController.currentTriggerRotate = null;
        Game.Instance.playerController.isInsideRotatationTrigger = false;
    }
}
