/*
 * Shows or hides a button based on network reachability, read once at Start. NotReachable hides
 * it, while carrier data and local network both show it.
 */
using UnityEngine;

public class checkNet : MonoBehaviour
{
    public GameObject starMultiButton;

    // Use this for initialization
    void Start()
    {
        switch (Application.internetReachability)
        {
            case NetworkReachability.NotReachable:
                Debug.Log("No Internet!");
                starMultiButton.SetActive(false);
                break;
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                Debug.Log("Internet!");
                starMultiButton.SetActive(true);
                break;
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                Debug.Log("Internet!");
                starMultiButton.SetActive(true);
                break;
        }
    }

}
