/*
 * Kills a living player hit by this rigidbody only while it moves faster than 5 units per second,
 * so a resting or slow log does no harm.
 */
using UnityEngine;

public class SwingingLogTrap : MonoBehaviour
{
    void OnCollisionEnter(Collision collision)
    {
        if(collision.collider.tag == "Player" && PlayerController.dead == false)
        {
            if(GetComponent<Rigidbody>().velocity.magnitude > 5f)
            {   
                collision.collider.GetComponent<PlayerController>().KillPlayer();
            }
        }
    }
}
