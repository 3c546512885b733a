/*
 * Moves the object each frame at constant speed along the normalized direction, and draws a red
 * gizmo of the direction scaled by speed.
 */
using UnityEngine;

public class ConstMover : MonoBehaviour
{
    [SerializeField]
    private Vector3 direction;
    [SerializeField]
    private float speed;

    void Update()
    {
        transform.Translate(direction.normalized * speed * Time.deltaTime);
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawLine(transform.position, transform.position + direction * speed);
    }
}
