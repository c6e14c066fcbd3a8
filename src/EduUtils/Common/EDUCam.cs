/*
 * Stores the last awakened instance in the static Instance and caches the Camera on the same
 * object.
 */
using UnityEngine;

namespace EduUtils.Common
{
    public class EDUCam : MonoBehaviour
    {
        public static EDUCam Instance { get; private set; }

        public Camera attachedCamera;

        private void Awake()
        {
            Instance = this;
            attachedCamera = GetComponent<Camera>();
        }
    }
}
