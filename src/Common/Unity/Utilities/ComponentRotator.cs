using UnityEngine;

namespace Common.Unity.Utilities
{
    /// <summary>Turns its object around Axis by Rotation degrees each frame while enabled.</summary>
    public class ComponentRotator : MonoBehaviour
    {
        [SerializeField]
        private float rotation = 0.1f;

        [SerializeField]
        private Vector3 axis = Vector3.up;

        public float Rotation { get { return rotation; } set { rotation = value; } }
        public Vector3 Axis { get { return axis; } set { axis = value; } }

        private void Update()
        {
            // Applied per frame, in local space, so speed depends on frame rate: 0.1 at 60 fps is
            // 6 degrees per second.
            transform.Rotate(axis * rotation);
        }
    }
}
