/*
 * When the player enters, this destroys every listed hinge joint, so the bodies they held are no
 * longer held by them.
 */
using UnityEngine;

public class SetOffBridgeTrap : MonoBehaviour
{
    public HingeJoint[] joints;

    void OnTriggerEnter(Collider collider)
    {
        if(collider.tag == "Player")
        {
            for(int i  = 0; i<joints.Length; i++)
            {
                Destroy(joints[i]);
            }
        }
    }
}
