/*
 * A pickup. When the main ball touches it, it spawns coinInst and then moves on a curved path
 * toward coinsHolder while spinning, until it is destroyed after destroyAfter seconds. bigTScript
 * assigns coinsHolder when the coin enters its "Coin" trigger.
 */
using UnityEngine;

public class coinScript : MonoBehaviour
{

    public GameObject coinInst;
    public Transform coinsHolder;
    public float speed;
    public float destroyAfter;
    public float rotSpeed;
    bool canMove;
    Vector3 begin;
    public Animator coinAnimator;
    float m_time;

    float offset;

    void Start()
    {
        // The integer overload gives −4 to 6. This value shifts the arc centre sideways and so
        // sets how far the path bends and to which side.
        offset = Random.Range(-4, 7);
    }

    void Update()
    {
        if (canMove)
        {
            var end = new Vector3(coinsHolder.position.x, coinsHolder.position.y, 0);
            var mid = (begin + end) * 0.5f;
            // This is perpendicular to mid taken as a vector from the world origin, not to the
            // begin–end line.
            var normVector = new Vector3(mid.y, -mid.x, 0);
            mid += normVector.normalized * offset;
            var startRelCenter = begin - mid;
            var endRelCenter = end - mid;

            m_time += Time.deltaTime;
            // Slerp clamps its t to 1, so the coin arrives after one second and stays there. end
            // is recomputed every frame, so the coin follows a moving target.
            gameObject.transform.position = Vector3.Slerp(startRelCenter, endRelCenter, m_time) + mid;
            transform.Rotate(0, 0, rotSpeed);

        }
    }
    void OnTriggerEnter2D(Collider2D col)
    {

        if (col.tag == "Player")
        {
            var ball = col.gameObject.GetComponent<Ball>();
            if (ball != null)
            {
                if (ball.CanHit)
                {
                    Instantiate(coinInst, transform.position, transform.rotation);
                    canMove = true;
                    begin = this.transform.position;
                    Destroy(gameObject, destroyAfter);

                }
            }
        }
    }
}
