using UnityEngine;

public class gameManager : MonoBehaviour
{
    // Set when the last ball is lost; the snake and the camera stop following.
    public static bool IsGameOver;
}
