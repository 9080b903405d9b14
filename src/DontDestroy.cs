/*
 * Keeps its object across scene loads. The first checkpoint object is stored in the static field,
 * and a later checkpoint copy, such as one rebuilt by a reload, destroys itself.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour
{
    public static GameObject checkpoint;
    public bool isCheckpoint = false;

    // Start is called before the first frame update
    void Start()
    {
        if(isCheckpoint)
        {
            if(checkpoint == null)
            {
                checkpoint = this.gameObject;
            }
            else if (checkpoint != this)
            {
                Destroy(this.gameObject);
            }
        }

        DontDestroyOnLoad(this.gameObject);
    }
}
