/*
 * Moves a ball in two modes. While Active, FixedUpdate pins the body to x = 0 and drives it upward
 * at VerticalSpeed, while a private x sways between about ±HorizontalBorder that only
 * Position_Visual reports. PopOut leaves that mode, turns the collider into a trigger and throws
 * the body to a random side under gravity.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BallMovement : MonoBehaviour
{
    public Rigidbody2D m_Rigidbody;
    bool bActive;

    public CircleCollider2D SphereCollider;

    /// <summary>
    /// Visual sway offset; it never moves the body and is read only by Position_Visual.
    /// </summary>
    private float x;

    public float MaxPopOutSpeed_x = 4;
    public float MinPopOutSpeed_x = 2;

    public float MaxPopOutSpeed_y = 6;
    public float MinPopOutSpeed_y = 3;

    public int MinHorizontalSpeed = -15;
    public int MaxHorizontalSpeed = 15;

    public int VerticalSpeed = 5;

    public float HorizontalOffset = 0.1f;

    public float HorizontalBorder = 0.5f;

    private int dir = 1;

    public bool Active
    {
        get
        {
            return bActive;
        }
        set
        {
            // Deactivating only disables the collider and leaves isTrigger as it was, while
            // activating also makes the collider solid again.
            bActive = value;
            SphereCollider.enabled = bActive;
            if (bActive)
            {
                SphereCollider.isTrigger = false;
            }

        }
    }

    void FixedUpdate()
    {
        if (bActive)
        {
            transform.position = new Vector3(0, transform.position.y, transform.position.z);
            m_Rigidbody.velocity = new Vector3(0, VerticalSpeed);

            // The direction flips only after x has crossed the border, so x overshoots by up to
            // one step; with HorizontalOffset 0.1 and a 0.02 s step, each step moves 0.002.
            if (x > HorizontalBorder || x < -HorizontalBorder)
            {
                dir = -dir;
            }
            x += HorizontalOffset * dir * Time.fixedDeltaTime;
        }
    }

    public Vector3 Position_Visual
    {
        get
        {
            if (Active)
            {
                return new Vector3(x, transform.position.y, transform.position.z);
            }
            else
            {
                return transform.position;
            }
        }
        set
        {
            transform.position = value;
        }
    }

    public Vector3 Position_Physical
    {
        get
        {
            return m_Rigidbody.position;
        }
        set
        {
            m_Rigidbody.position = value;
            transform.position = value;
        }
    }


    public void PopOut()
    {
        // Setting Active to false disables the collider, so it is re-enabled here as a trigger,
        // which lets the falling ball pass through solid colliders.
        Active = false;
        SphereCollider.enabled = true;
        SphereCollider.isTrigger = true;
        var velocity_x = UnityEngine.Random.Range(MinPopOutSpeed_x, MaxPopOutSpeed_x);
        var velocity_y = UnityEngine.Random.Range(MinPopOutSpeed_y, MaxPopOutSpeed_y);
        // The integer overload of Random.Range excludes its maximum, so it returns 0 or 1 and each
        // side is picked half the time.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            m_Rigidbody.velocity = new Vector2(velocity_x, velocity_y);
        }
        else
        {
            m_Rigidbody.velocity = new Vector2(-velocity_x, velocity_y);
        }
        m_Rigidbody.gravityScale = 1;
    }

}
