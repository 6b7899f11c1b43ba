/*
 * Turns the object to face a camera, using the main camera when none is assigned, then applies an
 * extra Euler rotation offset. Unless alwaysLookAt is set, the component disables itself after the
 * first Update, so it faces the camera only once.
 */
using UnityEngine;

namespace Ellaro.Common
{
    public class LookAtCamera : MonoBehaviour
    {
        public Camera targetCamera;
        //是否一直面向摄像机 false 为一次
        public bool alwaysLookAt;
        public Vector3 offsetRotation;

        void Start()
        {
            if (!targetCamera)
            {
                targetCamera = Camera.main;
            }
        }

        void Update()
        {
            //朝向摄像机
            transform.LookAt(targetCamera.transform);
            transform.rotation *= Quaternion.Euler(offsetRotation);

            if (!alwaysLookAt)
            {
                enabled = false;
            }
        }
    }
}
