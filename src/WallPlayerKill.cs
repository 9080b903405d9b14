using UnityEngine;

/// <summary>
/// Kills the player when both walls of a pair touch them.
/// </summary>
public class WallPlayerKill : MonoBehaviour
{
    public bool isRightWall;
    /// <summary>
    /// Shared by every wall instance, so only one crush pair can work at a time.
    /// </summary>
    static bool leftWallTouching, rightWallTouching;
    public bool leftWallIsTouching, rightWallIsTouching;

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
        }

        // Checked for any entering collider; only safe when the collider is the player.
        if(leftWallTouching && rightWallTouching && PlayerController.dead == false)
        {
            collider.GetComponent<PlayerController>().KillPlayer();
        }
    }

    /// <summary>
    /// Any collider leaving clears this wall's flag.
    /// </summary>
    void OnTriggerExit()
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
