/*
 * When the player enters, this copies the trigger's position onto the player's last-checkpoint
 * transform, which is where the player is placed on load.
 */
using UnityEngine;

public class CheckPoint : MonoBehaviour
{    
    void OnTriggerEnter(Collider collider)
    {
        if(collider.tag == "Player")
        {
            collider.GetComponent<PlayerController>().lastCheckPoint.position = transform.position;
        }
    }
}
