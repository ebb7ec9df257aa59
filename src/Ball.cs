/*
 * A pooled segment of the player's ball chain. A hit is passed to its owning BallSnake and then to
 * its own movement controller; touching a trigger tagged "Appender" calls DestroyPoolInstance.
 */
using System;
using UnityEngine;

public class Ball : PoolInstance
{
    private BallSnake ballSnake;

    public BallMovement movementController;

    public Action onFall;

    public CircleCollider2D sphereCollider;

    public void Hit()
    {
        // The snake drops this ball from its list first, and only then does the ball switch to its
        // falling pop-out motion.
        ballSnake.Hit(this);
        movementController.PopOut();
    }

    public BallSnake BallSnake
    {
        get
        {
            return ballSnake;
        }
        set
        {
            ballSnake = value;
        }
    }

    private bool IfBallCanHit()
    {
        return true;
    }

    /// <summary>
    /// True only for the snake's current main ball.
    /// </summary>
    public bool CanHit
    {
        get
        {
            return ballSnake.CanHit(this);
        }
    }

    public float Radius
    {
        get
        {
            return sphereCollider.radius;
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.tag == "Appender")
        {
            DestroyPoolInstance();
        }
    }
}
