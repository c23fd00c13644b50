/*
 * Flips a player's art horizontally to face the direction of its horizontal input, but only while
 * that player's movement script allows it to act.
 */
using UnityEngine;

public class RotateArt : MonoBehaviour
{
    [SerializeField] private InputBase inputPlayer;
    [SerializeField] private Transform rotArt;

    [SerializeField] private CollectorMove collectorMove;
    [SerializeField] private ShooterController shooterController;

    private void Awake()
    {
        // Overwrites any Inspector references with components on this same object. A missing one
        // becomes null and is skipped in Update.
        collectorMove = GetComponent<CollectorMove>();
        shooterController = GetComponent<ShooterController>();
    }

    private void Update()
    {
        if(collectorMove != null)
        {
            if (collectorMove.CanStartPlayer)
                Rotate();
        }

        if(shooterController != null)
        {
            if (shooterController.CanStartPlayer)
                Rotate();
        }
        
    }

    private void Rotate()
    {
        // Negative input keeps normal scale and positive input mirrors it on x. Zero input leaves
        // the last facing.
        if (inputPlayer.GetXInput() < 0)
        {
            rotArt.localScale = new Vector2(1, 1);
        }

        if (inputPlayer.GetXInput() > 0)
        {
            rotArt.localScale = new Vector2(-1, 1);
        }
    }
}
