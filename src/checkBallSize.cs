/*
 * Copies the snake's ball count 3 s after Start and every 5 s after that, so readers see a lagging
 * value.
 */
using UnityEngine;

public class checkBallSize : MonoBehaviour
{

    public int ballsCount;
    public BallSnake ballsnakeholder;
    // Use this for initialization
    void Start()
    {
        InvokeRepeating("CountOnce", 3f, 5f);
    }
    void CountOnce()
    {
        ballsCount = ballsnakeholder.BallCount;
    }
}
