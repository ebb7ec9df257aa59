/*
 * Keeps the visible world width at width units for any aspect ratio and places a one-unit-thick
 * wall just outside each side edge. For a 1080×1920 screen and width 10.8, the height is 19.2 and
 * orthographicSize is 9.6.
 */
using UnityEngine;

public class CameraAdaptSizeToKeepSameWidth : MonoBehaviour
{
    public Camera cameraComponent;
    public BoxCollider2D LeftBoxCollider;
    public BoxCollider2D RightBoxCollider;

    public float width = 10.8f;


    // Use this for initialization
    void Start()
    {
        var height = Screen.height * width / Screen.width;

        LeftBoxCollider.size = new Vector2(1, height);
        RightBoxCollider.size = new Vector2(1, height);
        // The wall heights are set once here, while the orthographic size is recomputed every
        // frame.
        LeftBoxCollider.transform.localPosition = new Vector3(-(width / 2f) - (LeftBoxCollider.size.x / 2f), 0, -transform.position.z);
        RightBoxCollider.transform.localPosition = new Vector3((width / 2f) + (LeftBoxCollider.size.x / 2f), 0, -transform.position.z);

    }


    // Update is called once per frame
    void LateUpdate()
    {
        int screenWidth = Screen.width;
        int screenHeight = Screen.height;
        if (screenWidth != 0)
        {
            cameraComponent.orthographicSize = 0.5f * width * screenHeight / screenWidth;
        }
    }
}
