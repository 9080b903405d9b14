/*
 * Releases the leaf rigidbodies to physics the first time a collider other than the player enters
 * while moving faster than 7 units per second.
 */
using UnityEngine;

public class LeafTrigger : MonoBehaviour
{
    public Rigidbody[] leafRB;
    bool triggerd = false;


    void OnTriggerEnter(Collider collider)
    {
        // The player is excluded, so only other moving bodies set it off.
        if (collider.tag != "Player")
        {
            if (collider.attachedRigidbody.velocity.magnitude > 7 && triggerd == false)
            {
                triggerd = true;

                for (int i = 0; i < leafRB.Length; i++)
                {
                    leafRB[i].isKinematic = false;
                }
            }
        }
    }
}
