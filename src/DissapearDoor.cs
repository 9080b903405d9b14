/*
 * The first time the player enters, this deactivates every listed object and activates the
 * replacement. The swapped flag makes later entries do nothing.
 */
using UnityEngine;

public class DissapearDoor : MonoBehaviour
{
    public GameObject[] objectsToDissapear;
    public GameObject objectToAppear;
    bool swapped = false;

    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Player" && !swapped)
        {
            swapped = true;
            for (int i = 0; i < objectsToDissapear.Length; i++)
            {
                objectsToDissapear[i].SetActive(false);
            }
            objectToAppear.SetActive(true);

        }
    }
}
