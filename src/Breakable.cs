/*
 * The first time a Destroyer-tagged collider enters, this makes the listed rigidbodies
 * non-kinematic so physics moves them. The broke flag makes later entries do nothing.
 */
using UnityEngine;

public class Breakable : MonoBehaviour
{
    public Rigidbody[] bodies;
    bool broke = false;

    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Destroyer" && broke == false)
        {
            broke = true;

            for (int i = 0; i < bodies.Length; i++)
            {
                bodies[i].isKinematic = false;
            }
        }
    }
}
