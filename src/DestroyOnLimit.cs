/*
 * Destroys its object once it falls below a height of -50.
 */
using UnityEngine;

public class DestroyOnLimit : MonoBehaviour
{
    void Update()
    {
        if (transform.position.y < -50)
        {
            Destroy(this.gameObject);
        }
    }
}
