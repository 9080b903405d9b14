/*
 * Kills the player on entering this trigger, unless the shared dead flag shows the player is
 * already dead.
 */
using UnityEngine;

public class KillTrigger : MonoBehaviour
{
    void OnTriggerEnter(Collider collider)
    {
        if(collider.tag == "Player" && PlayerController.dead == false)
        {
            collider.GetComponent<PlayerController>().KillPlayer();
        }
    }
}
