using UnityEngine;

//Only attach on objects that are Rigidbodies and not Kinematic or exhists WallCrushStop script, else this will not work well or may need some modifications
public class RockKillPlayer : MonoBehaviour
{
    /// <summary>
    /// Kills the player only if the rock is moving faster than 3, so a resting rock is harmless.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if(collision.collider.tag == "Player")
        {
            print(GetComponent<Rigidbody>().velocity.magnitude);
        }
        if(collision.collider.tag == "Player" && PlayerController.dead == false)
        {
            if(GetComponent<Rigidbody>().velocity.magnitude > 3f)
            {              
                collision.collider.GetComponent<PlayerController>().KillPlayer();
            }
        }
    }
}
