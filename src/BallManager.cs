using UnityEngine;

public class BallManager : MonoBehaviour
{
    static BallManager instance;

    private Ball mainBall;

    // Seconds the head ball must press against a block between two hits.
    public float ColliderTime = 0.1f;

    static public BallManager Instance
    {
        get
        {
            return instance;
        }
    }

    public Ball MainBall
    {
        get
        {
            return mainBall;
        }
    }

    void Awake()
    {
        instance = this;
    }

    public void SetMainBall(Ball ball)
    {
        mainBall = ball;
    }
}
