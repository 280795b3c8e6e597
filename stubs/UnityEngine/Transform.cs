// Stand-in for the Unity engine, written for this project from the calls in src/; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        internal float localAngle;

        public Vector3 localPosition { get; set; }

        /// <summary>
        /// Keeps localPosition, so the world position moves, whereas Unity keeps the world
        /// position.
        /// </summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Euler(0, 0, -parent.rotation.eulerAngles.z) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => Quaternion.Euler(0, 0, parent == null ? localAngle : parent.rotation.eulerAngles.z + localAngle);
            set => localAngle = value.eulerAngles.z - (parent == null ? 0 : parent.rotation.eulerAngles.z);
        }

        public Vector3 up => rotation * new Vector3(0, 1, 0);

        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }

        /// <summary>
        /// Only zAngle is applied; Unity also rotates about x and y.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localAngle += zAngle;
        }
    }
}
