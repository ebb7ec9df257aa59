using System.Collections.Generic;
using UnityEngine;

public class BallFactory : MonoBehaviour
{
    static BallFactory instance;

    public Ball ballPrefab;

    Stack<PoolInstance> pool = new Stack<PoolInstance>();

    static public BallFactory Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// A ball handed back earlier is reused when there is one; otherwise a new copy of the prefab
    /// is made under the factory.
    /// </summary>
    public Ball CreateBall()
    {
        if (pool.Count > 0)
        {
            var ball = (Ball)pool.Pop();
            ball.gameObject.SetActive(true);
            return ball;
        }
        var newBall = Instantiate(ballPrefab, transform.position, Quaternion.identity);
        newBall.transform.SetParent(transform);
        return newBall;
    }

    public void ReturnToPool(PoolInstance poolInstance)
    {
        pool.Push(poolInstance);
    }
}
