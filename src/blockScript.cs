/*
 * A numbered obstacle. Entering a "RangeChecker" trigger draws its number from the snake's sampled
 * ball count and tints the sprite by that number. Each accepted hit from above by the main ball
 * costs the snake its front ball and lowers the number by one, at most once per
 * BallManager.Instance.ColliderTime. At zero the block spawns effects and destroys itself, and an
 * "Appender" trigger removes it outright.
 */
using UnityEngine;
using UnityEngine.UI;

public class blockScript : MonoBehaviour
{

    int randomNumber;  //randomly generated number for the number displayed on block
    //For storing random value
    int maxRange; //the maximum range of random number
    public SpriteRenderer spriteRend; //this is the sprite of the gameObject
    public Text dispNum; //the text displayed on the block
    //These are colors to apply for the sprite at different numbers
    public Color colA;

    public Color colB;

    public Color colC;

    public Color colD;

    public Color colE;

    public Color colF;

    public Color colG;

    public Color colH;

    public Color colI;

    public Color colJ;

    public Color colK;

    public Color colL;

    public Color colM;

    public Color colN;

    public Color colO;

    public Color colP;

    public Color colQ;

    public Color colR;

    public Color colS;

    public Color colT;

    public Color colU;

    public Color colV;

    public Color colW;

    public Color colX;

    public Color colY;

    public Color colZ;
    //The particles to spawn before deleting the parent block
    public GameObject deathPart, blockDeath, blockZero, scoreInc;

    /// <summary>
    /// Earliest Time.time at which the next hit counts.
    /// </summary>
    float m_time;

    public Animator blockAnim;


    void NumberAssigner()
    { //which is used for assigning colors to the block
        // The inner call gives −2 to 5 and the integer overload excludes its maximum, so for
        // maxRange 5 the bound is 3 to 10 and the number is 1 to 9.
        randomNumber = Random.Range(1, maxRange + Random.Range(-2, 6));
        checkColor(); //checking colors and assigning to the gameObject sprite
    }

    void checkColor()
    { //to assign colors
        // checkColor runs both on assignment and on every hit, so the zoom animation restarts each
        // time.
        blockAnim.Play("zoom", -1, 0f);
        if (dispNum != null)
        {
            dispNum.text = randomNumber.ToString();
        }
        // The text was already drawn with the low value; the recursive call redraws it as 1. After
        // the final hit this clamps 0 to 1 on a block that Destroy removes at the end of the
        // frame.
        if (randomNumber < 1)
        {
            randomNumber = 1;
            checkColor();
        }
        // Colours change every two values, from 1–2 for colA up to 51–52 for colZ, and anything
        // above 52 also uses colZ.
        if (randomNumber == 1 || randomNumber == 2)
        {
            spriteRend.color = colA;
        }
        if (randomNumber == 3 || randomNumber == 4)
        {
            spriteRend.color = colB;
        }
        if (randomNumber == 5 || randomNumber == 6)
        {
            spriteRend.color = colC;
        }
        if (randomNumber == 7 || randomNumber == 8)
        {
            spriteRend.color = colD;
        }
        if (randomNumber == 9 || randomNumber == 10)
        {
            spriteRend.color = colE;
        }
        if (randomNumber == 11 || randomNumber == 12)
        {
            spriteRend.color = colF;
        }
        if (randomNumber == 13 || randomNumber == 14)
        {
            spriteRend.color = colG;
        }
        if (randomNumber == 15 || randomNumber == 16)
        {
            spriteRend.color = colH;
        }
        if (randomNumber == 17 || randomNumber == 18)
        {
            spriteRend.color = colI;
        }
        if (randomNumber == 19 || randomNumber == 20)
        {
            spriteRend.color = colJ;
        }
        if (randomNumber == 21 || randomNumber == 22)
        {
            spriteRend.color = colK;
        }
        if (randomNumber == 23 || randomNumber == 24)
        {
            spriteRend.color = colL;
        }
        if (randomNumber == 25 || randomNumber == 26)
        {
            spriteRend.color = colM;
        }
        if (randomNumber == 27 || randomNumber == 28)
        {
            spriteRend.color = colN;
        }
        if (randomNumber == 29 || randomNumber == 30)
        {
            spriteRend.color = colO;
        }
        if (randomNumber == 31 || randomNumber == 32)
        {
            spriteRend.color = colP;
        }
        if (randomNumber == 33 || randomNumber == 34)
        {
            spriteRend.color = colQ;
        }
        if (randomNumber == 35 || randomNumber == 36)
        {
            spriteRend.color = colR;
        }
        if (randomNumber == 37 || randomNumber == 38)
        {
            spriteRend.color = colS;
        }
        if (randomNumber == 39 || randomNumber == 40)
        {
            spriteRend.color = colT;
        }
        if (randomNumber == 41 || randomNumber == 42)
        {
            spriteRend.color = colU;
        }
        if (randomNumber == 43 || randomNumber == 44)
        {
            spriteRend.color = colV;
        }
        if (randomNumber == 45 || randomNumber == 46)
        {
            spriteRend.color = colW;
        }
        if (randomNumber == 47 || randomNumber == 48)
        {
            spriteRend.color = colX;
        }
        if (randomNumber == 49 || randomNumber == 50)
        {
            spriteRend.color = colY;
        }
        if (randomNumber == 51 || randomNumber == 52)
        {
            spriteRend.color = colZ;
        }
        if (randomNumber > 52)
        {
            spriteRend.color = colZ;
        }
    }

    public void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "RangeChecker")
        {
            // The count is a sample that checkBallSize takes every five seconds, so blocks grow as
            // the chain grows.
            maxRange = col.GetComponent<checkBallSize>().ballsCount;
            NumberAssigner();
        }

        if (col.gameObject.tag == "Appender")
        {
            Destroy(gameObject);
        }

    }
    public void OnCollisionEnter2D(Collision2D col)
    {
        if (col.collider.tag == "Player")
        {
            var ball = col.gameObject.GetComponent<Ball>();
            if (ball != null)
            {
                if (ball.CanHit)
                {

                    // First contact arms the cooldown, so the first hit counts only after
                    // ColliderTime of touching.
                    m_time = Time.time + BallManager.Instance.ColliderTime;
                }
            }

        }
    }

    public void OnCollisionStay2D(Collision2D col)
    {
        UpdateCollision(col);
    }


    void UpdateCollision(Collision2D col)
    {
        // Only the first contact point is used. Its normal must point more up than sideways, so
        // (0.6, 0.8) counts and (0.8, 0.6) does not.
        Vector3 normal = col.contacts[0].normal;
        if (normal.y > 0)
        {
            if (Mathf.Abs(normal.x) < Mathf.Abs(normal.y) && col.collider.tag == "Player")
            {
                if (Time.time > m_time)
                {
                    // The button is shown only while the chain has more than five balls at the
                    // moment of a hit.
                    if (BallSnake.Instance.BallCount > 5)
                    {
                        BallSnake.Instance.TimeScaleButton.gameObject.SetActive(true);
                    }
                    else
                    {
                        BallSnake.Instance.TimeScaleButton.gameObject.SetActive(false);
                    }
                    var ball = col.gameObject.GetComponent<Ball>();
                    if (ball != null)
                    {
                        if (ball.CanHit)
                        {
                            ball.Hit();
                            // Rearming during steady contact limits scoring to one hit per
                            // ColliderTime.
                            m_time = Time.time + BallManager.Instance.ColliderTime;
                            randomNumber -= 1;

                            if (randomNumber <= 0)
                            {
                                destroyBlock();
                                BallSnake.Instance.TimeScaleButton.gameObject.SetActive(false);
                            }
                            checkColor();
                        }
                    }
                }
            }
        }
    }
    public void destroyBlock()
    {
        GameObject newscore = Instantiate(blockZero, transform.position, transform.rotation);
        GameObject newdeathPart = Instantiate(blockDeath, transform.position, transform.rotation);
        // The effect objects are removed after two seconds on their own timers, independent of the
        // block.
        Destroy(newdeathPart, 2);
        Destroy(newscore, 2);
        Destroy(gameObject);
    }
}
