/*
 * Feeds Animator parameters each frame from whichever movement component is on the same object. A
 * CollectorMove drives dash, walk and idle-with-item. Failing that, a ShooterController drives
 * walk, jump, double jump and idle-with-item. Awake replaces the serialized references with this
 * object's own components, so a component that is absent becomes null and selects the other
 * branch.
 */
using UnityEngine;
using DG.Tweening;

public class AnimatorController : MonoBehaviour
{
    [SerializeField] private InputBase inputPlayer;
    [SerializeField] private Rigidbody2D rb;
    [SerializeField] private Animator anim;
    [SerializeField] private CollectorMove collectorMove;
    [SerializeField] private ShooterController shooterController;
    [SerializeField] private CollectObjects collectObjects;

    [SerializeField]
    [Header("Variables")]
    private string walkId;
    [SerializeField] private string IdleObjectId;
    [SerializeField] private string dashId;
    [SerializeField] private string jumpId;
    [SerializeField] private string doublejump;
    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        collectorMove = GetComponent<CollectorMove>();
        shooterController = GetComponent<ShooterController>();
    }

    // Update is called once per frame
    void Update()
    {
        // A CollectorMove takes priority, so an object with both components never reaches the
        // shooter branch.
        if (collectorMove)
        {
            if (collectorMove.IsDashing)
            {
                anim.SetBool(dashId, true);
            }
            else
            {
                anim.SetBool(dashId, false);
                // The absolute horizontal speed is used, so walking left and walking right drive
                // the same walk value.
                anim.SetFloat(walkId, Mathf.Abs(rb.velocity.x));
                if (collectObjects.GetCurrentItem != null)
                {
                    // Idle-with-item is set only when the body is exactly still, with a velocity
                    // magnitude of 0.
                    anim.SetBool(IdleObjectId, rb.velocity.magnitude == 0);
                }
                else
                {
                    anim.SetBool(IdleObjectId, false);
                }
            }
        }
        else if (shooterController)
        {
            // Walk is updated only on the ground, so in the air it keeps its last grounded value
            // while jump is true.
            if (shooterController.InGround)
            {
                anim.SetFloat(walkId, Mathf.Abs(rb.velocity.x));
                anim.SetBool(jumpId, false);
            }
            else
            {
                anim.SetBool(jumpId, true);
            }

            anim.SetBool(doublejump, shooterController.DoubleJump);

            if (collectObjects.GetCurrentItem != null)
            {
                anim.SetBool(IdleObjectId, rb.velocity.magnitude == 0);
            }
            else
            {
                anim.SetBool(IdleObjectId, false);
            }

        }
    }
}
