/*
 * Two wall triggers share static flags, and a player touching both the left and right wall at once
 * is killed. Each wall sets or clears its own side's flag on player enter and exit. The check runs
 * on entry, so whichever wall is touched second does the kill. The public fields copy the statics
 * each frame; public instance fields show in the Inspector and statics do not.
 */
using UnityEngine;

public class WallPlayerKill : MonoBehaviour
{
    public bool isRightWall;
    static bool leftWallTouching, rightWallTouching;
    public bool leftWallIsTouching, rightWallIsTouching;

    void Awake()
    {
        // Statics survive scene loads and destroyed walls get no exit message, so a reload clears them.
        leftWallTouching = false;
        rightWallTouching = false;
    }

    void Update()
    {
        leftWallIsTouching = leftWallTouching;
        rightWallIsTouching = rightWallTouching;
    }

    void OnTriggerEnter(Collider collider)
    {
        if(collider.tag == "Player")
        {
            if(isRightWall)
            {
                rightWallTouching = true;
            }
            else
            {
                leftWallTouching = true;
            }

            // Both flags must be set. For example, a player who entered the left wall and is still
            // inside is killed as they enter the right one.
            if(leftWallTouching && rightWallTouching && PlayerController.dead == false)
            {
                collider.GetComponent<PlayerController>().KillPlayer();
            }
        }
    }

    /// <summary>
    /// The player leaving clears this wall's flag.
    /// </summary>
    void OnTriggerExit(Collider collider)
    {
        if(collider.tag == "Player")
        {
            if(isRightWall)
            {
                rightWallTouching = false;
            }
            else
            {
                leftWallTouching = false;
            }
        }
    }
}
