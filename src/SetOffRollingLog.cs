/*
 * Makes the rigidbody non-kinematic when the player enters, so gravity and collisions move it from
 * then on.
 */
using UnityEngine;

public class SetOffRollingLog : MonoBehaviour
{
    public Rigidbody _rigidbody;

    void OnTriggerEnter(Collider collider)
    {
        if(collider.tag == "Player")
        {
            _rigidbody.isKinematic = false;
        }
    }
}
