/*
 * The first time the player enters, this takes over the player's movement. Every frame it hides
 * this renderer, frees the trap pieces and pushes them and the player down at breakSpeed. The loop
 * ends when a Regain Movement trigger clears addingExternalForce in PlayerController, and then
 * this object is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrapFloor : MonoBehaviour
{
    public Rigidbody[] trapDoorPieces;
    bool startedCoroutine = false;
    PlayerController _pController;

    public float timeToBreak = 0.5f;
    public float breakSpeed = 2f;

    IEnumerator BreakFloor()
    {
        // Setting the flag stops PlayerMovement from writing velocity, so only this loop moves the
        // player.
        _pController.addingExternalForce = true;

        while(_pController.addingExternalForce == true)
        {
            GetComponent<Renderer>().enabled = false;

            for (int i = 0; i < trapDoorPieces.Length; i++)
            {
                Rigidbody rb = trapDoorPieces[i];
                rb.isKinematic = false;

                rb.velocity = Vector3.down * breakSpeed;
            }

            _pController.GetComponent<Rigidbody>().velocity = Vector3.down * breakSpeed;
            // Yielding one frame per pass reapplies the velocities every frame against gravity and
            // collisions.
            yield return null;
        }

        Destroy(this.gameObject);
    }

    void OnTriggerEnter(Collider collider)
    {
        if(collider.tag == "Player")
        {
            _pController = collider.GetComponent<PlayerController>();

            // Later entries only refresh the controller reference.
            if(startedCoroutine == false)
            {
                startedCoroutine = true;
                StartCoroutine(BreakFloor());
            }
        }
    }
}
