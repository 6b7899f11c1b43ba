/*
 * Destroys its own object once the ParticleSystem on it reports stopped, checked every frame.
 */
using UnityEngine;

namespace Ellaro.Common
{
    //摧毁当前物体 脚本作用于粒子
    public class DestroyParticleSystem : MonoBehaviour
    {
        void Update()
        {
            if (gameObject.GetComponent<ParticleSystem>().isStopped)
            {
                Destroy(gameObject);
            }
        }
    }
}
