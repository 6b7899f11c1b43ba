/*
 * Spins the object around its Y axis at spinRate degrees per second and moves it up and down along
 * a sine of time each frame.
 */
using UnityEngine;

namespace Ellaro.Common
{
    public class SpinAndBounce : MonoBehaviour
    {
        public float spinRate;
        public float bounceAmount = 0.25f;
        public float bounceSpeed = 3;

        void Update()
        {
            transform.Rotate(0, spinRate * Time.deltaTime, 0);

            // The step is bounceAmount divided by 100 per frame, so the default 0.25 moves at most
            // 0.0025 units a frame.
            transform.Translate(0, Mathf.Sin(Time.time * bounceSpeed) * (bounceAmount / 100), 0);
        }
    }
}
