/*
 * Destroys any object entering its trigger, with no tag check.
 */
using UnityEngine;
using UnityEngine.UI;

public class garbageCollector : MonoBehaviour {


    public void OnTriggerEnter2D(Collider2D col)
    {


        Destroy(col.gameObject);

    }


}
