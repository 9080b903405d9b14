/*
 * Once another script sets dropDoor, this slides the door toward its target at moveSteps units per
 * second and stops within 0.05 units.
 */
using UnityEngine;

public class FallingDoor : MonoBehaviour
{
    public bool dropDoor;
    public float moveSteps;
    public Transform door, targetPos;

    void Start()
    {

    }

    void Update()
    {
        if(dropDoor == true && Vector3.Distance(door.position, targetPos.position) > 0.05f)
        {
            door.position = Vector3.MoveTowards(door.position, targetPos.position, moveSteps * Time.deltaTime);
        }
    }
}
