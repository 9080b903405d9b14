/*
 * Shows a prompt while the player is inside the trigger. Pressing Interact there hides the
 * treasure and starts the rock holder turning every frame. activatedTrap is never cleared, so the
 * rock keeps turning.
 */
using UnityEngine;

public class GrabTreasureTrap : MonoBehaviour
{
    public GameObject grabTreasureText;
    public GameObject treasure;
    public Transform rockHolder;
    bool activatedTrap = false;
    public float rotSpeed = 10f;

    void OnTriggerEnter(Collider collider)
    {
        if(collider.tag == "Player")
        {
            grabTreasureText.SetActive(true);
        }
    }

    void OnTriggerStay(Collider collider)
    {
        if(collider.tag == "Player")
        {
            // Checking that the treasure is still active means it can only be taken once.
            if(Input.GetButtonDown("Interact") && treasure.activeInHierarchy)
            {
                treasure.SetActive(false);
                activatedTrap = true;

                print("Do Trap");
            }
        }
    }

    /// <summary>
    /// Only the player leaving hides the prompt.
    /// </summary>
    void OnTriggerExit(Collider collider)
    {
        if(collider.tag == "Player")
        {
            grabTreasureText.SetActive(false);
        }
    }

    void Update()
    {
        if(activatedTrap == true)
        {
            // rotSpeed is in degrees per second, so the default 10 makes one full turn in 36
            // seconds.
            rockHolder.Rotate(Vector3.down * Time.deltaTime * rotSpeed, Space.Self);
        }
    }
}
