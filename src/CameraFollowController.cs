/*
 * Moves the camera vertically after the main ball with SmoothDamp, keeping the y gap between them
 * that existed at Start; x and z stay fixed, and following stops at game over.
 */
using UnityEngine;

public class CameraFollowController : MonoBehaviour
{
    Ball ball;

    public float smoothTime = 0.5f;

    float currentVelocity;

    float offset;

    void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step.
        UpdateFollow(Time.deltaTime);
    }

    void Start()
    {
        offset = transform.position.y - BallManager.Instance.MainBall.movementController.Position_Visual.y;
    }

    void UpdateFollow(float deltaTime)
    {
        if (BallManager.Instance.MainBall != null && gameManager.IsGameOver == false)
        {
            var targetPos = BallManager.Instance.MainBall.movementController.Position_Visual;
            var currentPos = transform.position;
            // The offset is removed before damping and added back afterwards, so the damping works
            // toward the ball's own y.
            currentPos.y = Mathf.SmoothDamp(currentPos.y - offset, targetPos.y, ref currentVelocity, smoothTime, Mathf.Infinity, deltaTime) + offset;
            transform.position = currentPos;
        }
    }
}
