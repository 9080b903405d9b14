/*
 * Makes the rigidbody non-kinematic when the player enters, so gravity and collisions move it from
 * then on.
 */
using UnityEngine;

public class SetOffSwingingLog : MonoBehaviour
{
    public Rigidbody swingingDoorRB;

    void OnTriggerEnter(Collider collider)
    {
        if(collider.tag == "Player")
        {
            swingingDoorRB.isKinematic = false;
        }
    }
}
