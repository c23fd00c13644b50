/*
 * Slides the object right by catSpeed each frame and wraps it from +screenRadio back to
 * -screenRadio.
 */
using UnityEngine;

public class CatMovement : MonoBehaviour
{
    [SerializeField] private float screenRadio = 18;
    [SerializeField] private float catSpeed = 0.05f;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        float nextX = transform.position.x + catSpeed;
        // For example, at x 17.98 the next x is 18.03, which is past 18, so it becomes -18.
        if (nextX > screenRadio)
        {
            nextX = -screenRadio;
        }

        transform.position =
            new Vector3(nextX, transform.position.y, transform.position.z);
    }
}
