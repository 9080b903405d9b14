/*
 * Freezes a moving rigidbody that is caught between Destroyer colliders. It becomes kinematic when
 * it touches a second, different Destroyer. It also becomes kinematic when any collision, after a
 * Destroyer has been touched, has five or more contact points. lastCollider is never cleared.
 */
using UnityEngine;

public class WallCrushStop : MonoBehaviour
{
    Collider lastCollider;

    void OnCollisionEnter(Collision collision)
    {
        if(collision.collider.tag == "Destroyer" && !GetComponent<Rigidbody>().isKinematic)
        {
            if(lastCollider == null)
            {
                lastCollider = collision.collider;
            }
            else if (lastCollider != collision.collider)
            {
                GetComponent<Rigidbody>().isKinematic = true;
            }
        }
    }

    void OnCollisionStay(Collision collision)
    {
        if(collision.contacts.Length >= 5 && !GetComponent<Rigidbody>().isKinematic && lastCollider != null)
        {
            GetComponent<Rigidbody>().isKinematic = true;
        }
    }
}
