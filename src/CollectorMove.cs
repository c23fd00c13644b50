/*
 * Moves the collector horizontally with a dash. Update reads input while the player is allowed to
 * start and feeds each sample to a DashDetector. The detector calls back through the Dasher
 * interface, and a jump press also dashes directly. FixedUpdate then sets the horizontal velocity
 * from the input, or from the dash direction at triple speed for dashingTime seconds. While
 * CanStartPlayer is false, the velocity is zeroed every frame.
 */
using UnityEngine;
using XboxCtrlrInput;

public class CollectorMove : MonoBehaviour, Dasher
{
    [SerializeField] private InputBase inputPlayer;
    private Rigidbody2D rb;

    [SerializeField]
    [Header("-- VARIABLES")]
    private float speed = 450f;
    [SerializeField] private float gestureTime = 0.3f;
    [SerializeField] private float dashingTime = 0.2f;
    private float speedMultiplier = 1f;

    public bool IsDashing => dashing;
    public bool CanStartPlayer { get; set; }

    public Rigidbody2D Rb => rb;

    private float inputX;

    // DASH
    private DashDetector dashDetector;
    private float startDashing;
    private bool dashing = false;
    private float dashDirection;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        // The detector receives this object as its Dasher, so a recognised gesture calls Dash
        // below.
        dashDetector = new DashDetector(this, gestureTime);
    }
    void Update()
    {
        if (CanStartPlayer)
        {
            inputX = inputPlayer.GetXInput();
            dashDetector.insertCurrentDirection(inputX);

            // A jump press dashes at once, but only when no dash is already running.
            if (!dashing && inputPlayer.GetJumpInput())
            {
                Dash(inputX);
            }
        }
        else
        {
            rb.velocity = Vector2.zero;
        }

    }

    public void Dash(float direction)
    {
        dashing = true;
        // Any direction that is not positive, including 0, dashes left.
        if (direction > 0)
        {
            dashDirection = 1;
        }
        else
        {
            dashDirection = -1;
        }
        startDashing = Time.time;

        speedMultiplier = 3f;

        Debug.Log("Dash!" + startDashing.ToString());
        SoundManager.Instance.PlayDash();
    }

    private void FixedUpdate()
    {
        if (CanStartPlayer)
        {

            // When the dash time has passed, the multiplier resets and one normal-speed velocity
            // is applied from the current input.
            if (dashing && Time.time - startDashing > dashingTime)
            {
                dashing = false;
                speedMultiplier = 1f;
                Debug.Log("End dashing " + Time.time);
                rb.velocity = new Vector2(inputX * speed *
                                         speedMultiplier * Time.fixedDeltaTime, rb.velocity.y);
                return;
            }

            if (dashing)
            {
                // With speed 450 and a fixedDeltaTime of 0.02, a dash gives 1 × 450 × 3 × 0.02 =
                // 27 units/s. Full input without a dash gives 9.
                rb.velocity = new Vector2(dashDirection * speed *
                                         speedMultiplier * Time.fixedDeltaTime, rb.velocity.y);
                return;
            }

            // Inside the ±0.01 dead zone the horizontal velocity is not written, so the body keeps
            // its previous x velocity.
            if (inputX > 0.01f || inputX < -0.01f)
            {
                rb.velocity = new Vector2(inputX * speed *
                                          speedMultiplier * Time.fixedDeltaTime, rb.velocity.y);
            }
        }
    }
}
