/*
 * Caches the object's attached Rigidbody2D in a private field on Awake.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    private Rigidbody2D _rb;


    private void Awake()
    {
        _rb = GetComponent<Rigidbody2D>(); 
    }

}
