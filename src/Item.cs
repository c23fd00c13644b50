/*
 * An item that can be held, thrown and broken. While it is unparented with a positive acceleration
 * it spins; otherwise it stays upright. Any collision stops the spin and lowers its sorting order.
 * Hitting an object tagged "Ground" plays the break sound, adds its noise through GameManager,
 * disables its physics, plays the break animation and destroys it after timeDestroy seconds.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    [SerializeField] private Rigidbody2D rb;
    [SerializeField] private CircleCollider2D collider2;
    [SerializeField] private SpawnPoint spawnPoint;

    [SerializeField][Header("VARIABLES")] private float timeDestroy = 1.0f;
    [SerializeField] private int itemPoint = 1;
    [SerializeField] private int itemSoundAmount = 1;
    [SerializeField] public Animator anim;
    [SerializeField] private string broke;
    [SerializeField] private AudioClip _breakEffect;
    public float sizeX = 1f;
    public float sizeY = 1f;

    public bool IsCookie;

    /// <summary>
    /// Aimer sets this value at launch. It is the spin in degrees about z applied each frame.
    /// </summary>
    public float acceleration;

    public int ItemSoundAmount => itemSoundAmount;
    public int ItemPoint => itemPoint;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        collider2 = GetComponent<CircleCollider2D>();
    }

    private void Update()
    {
        // A parented item, such as one that is being held, is kept at identity rotation.
        if (acceleration > 0 && transform.parent == null)
        {
            transform.Rotate(Vector3.forward * acceleration);
        }
        else
        {
            transform.rotation = Quaternion.identity;
        }
    }

    public void SetSpawn(SpawnPoint _point)
    {
        spawnPoint = _point;
    }
    public void RemoveSpawn()
    {
        spawnPoint.RemoveItem();
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        // Every collision, not just the ground, stops the spin and undoes the sorting order 10
        // that Aimer sets at launch.
        acceleration = 0;
        anim.GetComponent<SpriteRenderer>().sortingOrder = 3;

        if (other.gameObject.tag == "Ground")
        {
            SoundManager.Instance.PlayEffect(_breakEffect);
            GameManager.Instance.OnItemBroken(itemSoundAmount);

            // Turning off simulation and the collider before the delayed destroy keeps further
            // contacts from adding noise again.
            rb.simulated = false;
            collider2.enabled = false;
            anim.SetBool(broke, true);
            Destroy(gameObject, timeDestroy);
        }
    }

    public void Removeme() 
    {
        Destroy(this.gameObject, 0f);
    }
}
