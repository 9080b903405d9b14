/*
 * When the player enters, this starts the ShootArrows coroutine on every listed shooter if turnOn
 * is set, and stops it otherwise. Stopping by name works because the coroutines are started by
 * name.
 */
using UnityEngine;

public class SettOffArrows : MonoBehaviour
{
    public ArrowShooter[] arrowShooters;
    public bool turnOn;

    void OnTriggerEnter(Collider collider)
    {
        if(collider.tag == "Player")
        {
            if(turnOn == true)
            {
                for (int i = 0; i < arrowShooters.Length; i++)
                {
                    // Each entry starts one more copy on each shooter. StopCoroutine by name ends
                    // all of them.
                    arrowShooters[i].StartCoroutine("ShootArrows");
                }
            }
            else
            {
                for (int i = 0; i < arrowShooters.Length; i++)
                {
                    arrowShooters[i].StopCoroutine("ShootArrows");
                }
            }
        }
    }
}
