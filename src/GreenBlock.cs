using UnityEngine;
using UnityEngine.UI;

public class GreenBlock : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collider)
    {
        // Like eggs, this checks the Player tag that every ball carries, but always gives exactly one.
        if (collider.tag == "Player")
        {
            Ball ball = collider.gameObject.GetComponent<Ball>();
            if (ball != null)
            {
                ball.BallSnake.Give(1);
            }                      
        }
    }    	
}
