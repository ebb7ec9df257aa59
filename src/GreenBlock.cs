using UnityEngine;
using UnityEngine.UI;

public class GreenBlock : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collider)
    {
        // Unlike eggs, this checks the Snake tag and always gives exactly one.
        if (collider.tag == "Snake")
        {
            Ball temp = collider.gameObject.GetComponent<Ball>();
            if (temp != null)
            {
                temp.BallSnake.Give(1);
            }                      
        }
    }    	
}
