/*
 * Turns on the linked LavaFall's flow, and its rise if it is a pool, when the player enters.
 */
using UnityEngine;

public class SetOffLava : MonoBehaviour
{
    public LavaFall lavaFall;

    void OnTriggerEnter(Collider collider)
    {
        if(collider.tag == "Player")
        {
            lavaFall.enableLava = true;
        }
    }
}
