/*
 * A door that open marks as opened, shows through the "door" animator bool, and tags with a spawn
 * point. FixedUpdate closes it after openTime seconds, and closing disables the item at that spawn
 * point.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    [SerializeField] public bool isOpen;
    [SerializeField] public float openTime = 3;

    [SerializeField] private Animator animator;

    float openedTime;

    SpawnPoint currentSpawnPoint;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void FixedUpdate()
    {
        if(isOpen && Time.time - openedTime > openTime)
        {
            close();
        }
    }

    public void open(SpawnPoint spawnPoint)
    {
        isOpen = true;
        if (animator)
        {
           animator.SetBool("door", true);
        }
        openedTime = Time.time;

        currentSpawnPoint = spawnPoint;
    }

    public void close()
    {
        isOpen = false;
        if (animator)
        {
            animator.SetBool("door", false);
        }

        // Close needs an earlier open, which stores the spawn point.
        currentSpawnPoint.DisableItem();
    }
}
