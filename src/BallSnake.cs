/*
 * Keeps the player's ball chain as a singleton. balls[0] is the main ball that climbs under its
 * own movement, and LateUpdate lays the other balls, spacing apart, along a trail of recorded
 * points behind it. Hit removes the front ball when it strikes a block, promotes the next one and
 * trims the trail, then either scores or ends the game when no balls remain. Give appends balls
 * from BallFactory, and the high score and largest chain length are stored in PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class BallSnake : MonoBehaviour
{

    static BallSnake instance;
    List<Ball> balls = new List<Ball>();
    /// <summary>
    /// Trail positions with the newest first; UpdateSnake rewrites points[0] to the main ball's
    /// visual position.
    /// </summary>
    List<Vector3> points = new List<Vector3>();
    private Ball mainBall;

    public float spacing = 0.75f;
    public Text valueTextComponent;
    public Text scoreText, goScore, startHS, goHS, snakeScoreText;
    public GameObject ingameObj, overobj;

    public int score = 0, snakeScore = 0;

    public AudioClip clip, egg, gameOver;

    public Button TimeScaleButton;

    public Animator camAnimator;

    [SerializeField]
    private int startBallCount = 5;
    public float trailResolution = 0.1f;
    // Use this for initialization

    void Start()
    {
        LaunchSnake(transform.position);
        startHS.text = PlayerPrefs.GetInt("HighScore", 0).ToString();
        snakeScoreText.text = PlayerPrefs.GetInt("SnakeScore", 0).ToString();
    }

    public bool CanHit(Ball ball)
    {
        if (ball != mainBall)
        {
            return false;
        }

        return true;
    }
    void CreateBalls()
    {
        CreateBalls(startBallCount);
    }

    void CreateBalls(int ballCount)
    {
        for (int i = 0; i < ballCount; i++)
        {
            // New balls start inactive at the snake's position and go to the tail; UpdateSnake
            // places them on the next pass.
            var newBall = BallFactory.Instance.CreateBall();
            newBall.BallSnake = this;
            newBall.transform.position = this.transform.position;
            newBall.movementController.Active = false;
            balls.Add(newBall);

        }
    }



    public void Give(int ballCount)
    {
        AudioSource.PlayClipAtPoint(Instance.egg, this.transform.position);
        CreateBalls(ballCount);
    }


    public bool Hit(Ball ball)
    {
        if (!CanHit(ball))
            return false;
        // Refreshes the trail first, so it includes the front ball's latest position before that
        // ball is removed.
        UpdateSnake();
        var oldPos = Vector3.zero;
        if (balls.Count > 0)
        {
            oldPos = balls[0].movementController.Position_Visual;
            balls.RemoveAt(0);
        }
        if (balls.Count <= 0)
        {
            camAnimator.Play("camShake", -1, 0f);
            gameManager.IsGameOver = true;
            goScore.text = score.ToString();
            if (score > PlayerPrefs.GetInt("HighScore", 0))
            {
                PlayerPrefs.SetInt("HighScore", score);
            }
            goHS.text = PlayerPrefs.GetInt("HighScore", 0).ToString();
            overobj.SetActive(true);
            ingameObj.SetActive(false);
            AudioSource.PlayClipAtPoint(Instance.gameOver, this.transform.position);

        }

        else
        {
            AudioSource.PlayClipAtPoint(Instance.clip, this.transform.position);
            // This drops the trail points that still lie ahead of the new front ball, measured
            // along the direction from it back to the old front. For trail y values 5, 4.9 and 4.2
            // with the new front at 4.25, lastPointAhead becomes 1 and the loop breaks at 4.2.
            // RemoveRange(0,1) then leaves 4.9 and 4.2, and the 4.9 point is overwritten with
            // newPos below.
            var newPos = balls[0].movementController.Position_Visual;
            var direction = oldPos - newPos;
            var normalizedDir = direction.normalized;
            var lastPointAhead = 0;
            for (int i = 0; i < points.Count; i++)
            {
                if (Vector3.Dot(newPos - points[i], normalizedDir) >= 0)
                {
                    break;
                }
                lastPointAhead = i;
            }
            points.RemoveRange(0, lastPointAhead);
            // The active body is pinned to x = 0, so the head of the trail is as well.
            newPos.x = 0;
            // SetMainBall must run before the position is assigned, so that mainBall is the new
            // front ball and it is switched into its active mode.
            SetMainBall();
            mainBall.movementController.Position_Visual = newPos;
            points[0] = newPos;
            UpdateSnake();
            SetMainBall();
            score++;
            scoreText.text = score.ToString();

        }


        return true;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // After game over, the trail, the ball layout and the texts all stay frozen.
        if (gameManager.IsGameOver == true)
        {
            return;
        }
        UpdateText();
        UpdateSnake();
    }

    void LaunchSnake(Vector3 position)
    {
        points.Clear();
        balls.Clear();
        CreateBalls();
        SetMainBall();
        // The main ball is already active at this point, so Position_Visual reads its sway x
        // rather than the transform's x.
        mainBall.movementController.Position_Physical = position;
        points.Add(mainBall.movementController.Position_Visual);
        // Two identical points give the trail a zero-length first segment; UpdateSnake skips such
        // segments.
        points.Add(points[0]);


    }
    public int BallCount
    {
        get
        {
            return balls.Count;
        }
    }

    static public BallSnake Instance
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
        Application.targetFrameRate = 60;
        // A second copy destroys its own GameObject, and Instance keeps the first one.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogWarning("A singleton can only be instantiated once!");
            Destroy(gameObject);
        }
    }

    void SetMainBall()
    {
        // Requires at least one ball, or the index throws.
        mainBall = balls[0];
        BallManager.Instance.SetMainBall(mainBall);
        mainBall.movementController.Active = true;
    }

    void UpdateText()
    {
        // The count is hidden while the chain has fewer than two balls.
        if (BallCount < 2)
        {
            valueTextComponent.enabled = false;
        }
        else
        {
            valueTextComponent.enabled = true;
        }
        valueTextComponent.text = BallCount.ToString();
        // SnakeScore holds the longest chain seen and is written in any frame in which it is
        // exceeded.
        if (BallCount > PlayerPrefs.GetInt("SnakeScore", 0))
        {
            PlayerPrefs.SetInt("SnakeScore", BallCount);
        }

        if (MainBall != null)
        {
            // The snake object follows the main ball, so the sounds from Give and new balls appear
            // at the head.
            gameObject.transform.position = mainBall.transform.position;
        }
    }

    void UpdateSnake()
    {
        if (points.Count > 0)
        {
            points[0] = mainBall.movementController.Position_Visual;

            if (points.Count == 1)
            {
                points.Add(points[0]);
            }
            else if ((points[0] - points[1]).sqrMagnitude >= trailResolution * trailResolution)
            {
                points.Insert(1, points[0]);
            }

            // Starts at index 1 because balls[0] moves by physics. toDistribute is the distance
            // still needed before the next ball is placed. With spacing 0.75 and segments of 0.5
            // and then 1.0, the first segment places nothing and leaves 0.25. The second segment
            // places a ball 0.25 in, then another 0.75 further at its end.
            int nextBall = 1;
            float toDistribute = spacing;
            int pt = 0;

            for (; pt < (points.Count - 1) && nextBall < balls.Count; pt++)
            {
                Vector3 p0 = points[pt];
                Vector3 p1 = points[pt + 1];
                Vector3 segment = p1 - p0;
                float segmentLength = segment.magnitude;
                if (segmentLength > 0)
                {
                    var segmentDirection = segment.normalized;
                    var basePoint = p0;

                    for (; toDistribute <= segmentLength && nextBall < balls.Count; nextBall++, toDistribute = spacing)
                    {
                        basePoint += segmentDirection * toDistribute;
                        segmentLength -= toDistribute;
                        balls[nextBall].transform.position = basePoint;
                    }
                    toDistribute -= segmentLength;
                }
            }
            var lastpoint = points[points.Count - 1];
            // Balls that do not fit on the trail are stacked on its oldest point.
            for (var ballIndex = nextBall; ballIndex < balls.Count; ballIndex++)
            {
                balls[ballIndex].transform.position = lastpoint;
            }
            // Keeps points up to the end of the segment that holds the last placed ball and drops
            // older ones, so the trail stays only as long as the chain needs. If every segment was
            // used, pt equals Count and nothing is removed.
            pt++;
            if (pt < points.Count)
            {
                points.RemoveRange(pt, points.Count - pt);
            }

        }
    }
}
