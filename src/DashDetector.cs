/*
 * Recognises a dash gesture from successive direction samples. Stage 0 waits for input. Stage 1
 * follows a push. Stage 2 follows the input easing off in the same sign. A renewed push in the
 * original sign during stage 2 calls Dash. Stage -1 then blocks further dashes until the input
 * eases off again. Holding the input for longer than gestureTime in stage 1 also sends the
 * detector to -1.
 */
using UnityEngine;

public class DashDetector
{
    private Dasher dasher;
    private int stage;
    private float currentDirection;

    private float currentStageTime;
    private float gestureTime;

    private float lastDirection;


    public DashDetector(Dasher dasherInput, float gestureTimeInput) {
        currentDirection = 0;
        dasher = dasherInput;
        stage = 0;
        currentStageTime = Time.time;
        gestureTime = gestureTimeInput;
    }

    /// <summary>
    /// For example, samples 0.5, 1.0, 0.6, 0.2, 0.5 within gestureTime go through stage 1, stay
    /// there, enter stage 2, stay there, and the final 0.5 rises again in the same sign, so
    /// Dash(0.5) runs.
    /// </summary>
    public void insertCurrentDirection(float direction){
        // A sample that does not grow in stage 2 only waits, and after gestureTime the detector
        // falls back to stage 0.
        if (stage == 2 && Mathf.Abs(direction) <= Mathf.Abs(lastDirection))
        {
            if (Time.time - currentStageTime > gestureTime)
            {
                stage = 0;
                Debug.Log("Stage: " + stage);
            }
        }
        else if (stage == 2 && direction != 0 && sameDirection(direction, currentDirection))
        {
            stage = -1;
            dasher.Dash(direction);
            Debug.Log("Stage: " + stage);
        }
        else if (stage == 0 && direction != 0)
        {
            stage = 1;
            Debug.Log("Stage: " + stage);
            currentDirection = direction;
            currentStageTime = Time.time;
        }
        else if (stage == 1 && deaccelerating(direction))
        {
            stage = 2;
            Debug.Log("Stage: " + stage);
            currentStageTime = Time.time;
        }
        else if (stage == 1 && direction != 0 && sameDirection(direction, currentDirection))
        {
            if (Time.time - currentStageTime > gestureTime)
            {
                stage = -1;
                Debug.Log("Stage: " + stage);
            }
        }
        else if (stage == -1 && deaccelerating(direction))
        {
            stage = 0;
            Debug.Log("Stage: " + stage);
            currentStageTime = Time.time;
        }

        // Every sample becomes the baseline for the next comparison, whichever branch ran.
        lastDirection = direction;
    }

    bool sameDirection(float oneDirection, float anotherDirection) {
        return (oneDirection > 0 && anotherDirection > 0) ||
            (oneDirection < 0 && anotherDirection < 0);
    }
    
    public bool deaccelerating(float direction) {
        return sameDirection(direction, lastDirection) && 
            Mathf.Abs(direction) < Mathf.Abs(lastDirection);
    }
}
