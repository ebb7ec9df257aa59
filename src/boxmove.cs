/*
 * Classifies a mouse or touch drag as a swipe. It stores the screen position on press and on
 * release, normalizes the difference and logs a direction.
 */
using UnityEngine;

public class boxmove : MonoBehaviour
{
    private Vector2 firstPressPos;
    private Vector2 secondPressPos;
    private Vector2 currentSwipe;

    public void Update()
    {
        //Check if beginning of Swipe
        if (Input.GetMouseButtonDown(0))
        {
            //Save began swipe position
            firstPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }
        //Check if end of swipe
        if (Input.GetMouseButtonUp(0))
        {
            //Save ended swipe
            secondPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

            //Create swipe vector
            currentSwipe = new Vector2(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);

            //Normalize
            currentSwipe.Normalize();

            #region Swipe Up
            // For a unit vector, |x| < 0.5 means within 30° of vertical, so (0.4, 0.92) logs up.
            // Diagonals such as (0.71, 0.71) match none of the four tests, and neither does a zero
            // drag, which normalizes to zero.
            if (currentSwipe.y > 0 & currentSwipe.x > -0.5f & currentSwipe.x < 0.5f)
            {
                Debug.Log("up swipe");
            }
            #endregion

            #region Swipe Down
            if (currentSwipe.y < 0 & currentSwipe.x > -0.5f & currentSwipe.x < 0.5f)
            {
                Debug.Log("down swipe");
            }
            #endregion

            #region Swipe Left
            if (currentSwipe.x < 0 & currentSwipe.y > -0.5f & currentSwipe.y < 0.5f)
            {
                Debug.Log("left swipe");
            }
            #endregion

            #region Swipe Right
            if (currentSwipe.x > 0 & currentSwipe.y > -0.5f & currentSwipe.y < 0.5f)
            {
                Debug.Log("right swipe");
            }
            #endregion
        }

    }
}
