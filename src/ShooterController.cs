/*
 * Moves a 2D physics body from a player's input, allowing up to jumpCount jumps before it lands
 * again. Update reads input and handles jumps, while FixedUpdate applies horizontal velocity; both
 * stop while CanStartPlayer is false. Touching an object tagged Ground resets the jump counter and
 * flags.
 */
using UnityEngine;

public class ShooterController : MonoBehaviour
{
    [SerializeField] private InputBase inputPlayer;

    [SerializeField] private int jumpCount = 2;

    [SerializeField] [Header("Variables")]
    private float speed;
    [SerializeField] private float jumpForce;
    
    private Rigidbody2D rb;
    private float inputX;

    public bool IsFacingRight { get; set; }
    public bool CanStartPlayer { get; set; }
    public Rigidbody2D Rb => rb;

    private bool inGround;
    public bool InGround => inGround;


    private int currJump;

    private bool doubleJump;
    public bool DoubleJump => doubleJump;

    private void Awake()
    {
        // Replaces the Inspector input reference with the InputBase found on this object.
        inputPlayer = GetComponent<InputBase>();
        rb = GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        if (!CanStartPlayer) return;

        inputX = inputPlayer.GetXInput();

        Jump();
    }

    private void FixedUpdate()
    {
        Move();
    }

    private void Move()
    {
        if (!CanStartPlayer) return;

        // Input inside ±0.01 leaves velocity unchanged, so the body keeps its last horizontal
        // speed.
        if (inputX < -0.01f || inputX > 0.01f)
        {
            IsFacingRight = inputX >= 0;

            // Speed is scaled by fixedDeltaTime: speed 500 with a 0.02 s step and full input gives
            // 10 units per second.
            rb.velocity = new Vector2(
            inputX * speed * Time.fixedDeltaTime, rb.velocity.y);
        }


    }

    private void Jump()
    {

        if (inputPlayer.GetJumpInput()&& currJump < jumpCount)
        {
            // Vertical velocity is cleared first so each jump impulse gives the same lift whether
            // the body is falling or rising.
            rb.velocity = new Vector2(rb.velocity.x, 0);
            rb.AddForce(transform.up * jumpForce, ForceMode2D.Impulse);
            currJump++;

            inGround = false;

            // With the default jumpCount of 2, the second press before landing sets doubleJump.
            if (currJump > 1)
            {
                doubleJump = true;
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Ground")
        {
            inGround = true;
            doubleJump = false;
            currJump = 0;
        }
    }

  
}
