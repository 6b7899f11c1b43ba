/*
 * Empty MonoBehaviour; its Start and Update do nothing.
 */
using UnityEngine;

public class Floor : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
