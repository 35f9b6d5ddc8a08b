/*
 * On trigger entry, passes the touched collider's tag to a parent Zombie's Hit.
 */
using UnityEngine;

public class bullet : MonoBehaviour {

    public void OnTriggerEnter(Collider col) {
        
        if (col.gameObject.GetComponentInParent<Zombie>() != null) 
        {
            col.gameObject.GetComponentInParent<Zombie>().Hit(col.collider.tag);
        }
    }
}
