using UnityEngine;

public class camMove : MonoBehaviour
{
    public Vector3 offset;
    public float ySpeed;

    // Update is called once per frame
    void Update()
    {
        // Drifts along offset at ySpeed per second, independent of frame rate.
        transform.position += offset * ySpeed * Time.deltaTime;
    }
}
