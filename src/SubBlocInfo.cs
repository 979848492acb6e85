/*
 * Settings placed on a segment's object. GetFixedForward rotates the object's forward vector by
 * the negated rotationCorrection angles and returns a unit vector.
 */
using UnityEngine;

public class SubBlocInfo : MonoBehaviour
{
    public ExitInfo[] exits;
    public bool isStarting;
    public Vector3 rotationCorrection;
    public float depthDistance = 8.0f;

    public Vector3 GetFixedForward()
    {
        return (Quaternion.Euler(-rotationCorrection) * transform.forward).normalized;
    }
}
