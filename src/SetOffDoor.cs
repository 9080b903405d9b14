/*
 * Tells the linked FallingDoor to start dropping when the player enters.
 */
using UnityEngine;

public class SetOffDoor : MonoBehaviour
{
    public FallingDoor fallingDoor;

    void OnTriggerEnter(Collider collider)
    {
        if(collider.tag == "Player")
        {
            fallingDoor.dropDoor = true;
        }
    }
}
