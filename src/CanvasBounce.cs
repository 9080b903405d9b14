/*
 * Moves a canvas back and forth between two points at steps units per second. It turns around once
 * it is within 0.05 units of the point it is heading to.
 */
using UnityEngine;

public class CanvasBounce : MonoBehaviour
{
    public Transform canvasTrans, upTrans, downTrans;
    public float steps;
    bool goingDown = true;

    void Update()
    {
        if(goingDown == true)
        {
            canvasTrans.position = Vector3.MoveTowards(canvasTrans.position, downTrans.position, steps * Time.deltaTime);

            if(CloseToTarget(downTrans))
            {
                goingDown = false;
            }
        }
        else
        {
            canvasTrans.position = Vector3.MoveTowards(canvasTrans.position, upTrans.position, steps * Time.deltaTime);

            if (CloseToTarget(upTrans))
            {
                goingDown = true;
            }
        }
    }

    bool CloseToTarget(Transform target)
    {
        // This is a tolerance check, not equality. MoveTowards lands exactly on the target, so at
        // the latest the turn happens on arrival.
        return Vector3.Distance(canvasTrans.position, target.position) <= 0.05f;
    }
}
