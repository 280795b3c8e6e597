/*
 * Every physics step, moves this object to the target's position plus offset and copies the
 * target's rotation, so the view turns with the target.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform target;
    public Vector3 offset;

    private void FixedUpdate()
    {
        this.transform.position = target.position + offset;
        this.transform.rotation = target.rotation;
    }
}
