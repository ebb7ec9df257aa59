using UnityEngine;

public class CircleMovement : MonoBehaviour
{
    public float DragSpeed = 50;
    public int MinHorizontalSpeed = -15;
    public int MaxHorizontalSpeed = 15;
    private bool enable = true;

    private int m_dir = 1;
    Vector2 mousePreviousPos;
    Vector2 mouseCurrentPos;

    #region Methods

    // Use this for initialization
    void Start()
    {
        // 0 or 1. With 0, drag direction is reversed for this object.
        m_dir = Random.Range(0, 2);
    }

    void Update()
    {
        if (enable == false)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            mousePreviousPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
        else if (Input.GetMouseButton(0))
        {
            // Get mouse position in screen and convert it to world
            mouseCurrentPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Turns horizontal finger travel since the last frame into a speed. Moving 0.1 units
            // right with DragSpeed 50 gives +5. The int cast turns moves under 0.02 units into 0,
            // and the result is clamped to ±15.
            float distance = Mathf.Abs(mousePreviousPos.x - mouseCurrentPos.x);
            float distanceSign = Mathf.Sign(mousePreviousPos.x - mouseCurrentPos.x);
            int amount = (int)(distance * DragSpeed * -distanceSign);

            amount = Mathf.Clamp(amount, MinHorizontalSpeed, MaxHorizontalSpeed);

            if (m_dir == 0)
            {
                amount = -amount;
            }

            // Move object towards the new mouse position
            transform.Translate(new Vector3(amount * Time.deltaTime, 0));
            mousePreviousPos = mouseCurrentPos;
        }
    }


    /// <summary>
    /// Movement stops for good; nothing here turns it back on.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "MovementStopper")
        {
            enable = false;
        }
    }

    #endregion
}
