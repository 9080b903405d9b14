/*
 * Flickers a flame by ramping one blend shape of the skinned mesh to weight 100 and back to 0,
 * then switching shape and randomizing the light intensity.
 */
using UnityEngine;

public class Fire : MonoBehaviour {

    public SkinnedMeshRenderer smRenderer;
    int index;
    int lastIndex;
    public float speed = 10;
    bool switchIndex;
    bool reachedGoal;
    float timer;
    void Start () {
        smRenderer = GetComponent<SkinnedMeshRenderer>();
        switchIndex = true;
    }

    public Light _light;
    void Update () {
        if (switchIndex)
        {
            switchIndex = false;
            index = GetRandomInt();
            lastIndex = index;
            timer = 0;
            _light.intensity = Random.Range(1f, 2f);
        }
        if(!reachedGoal)
        {
            // At the default speed of 10, the weight rises 10 per second.
            timer += Time.deltaTime * speed;
        }
        else
        {
            timer -= Time.deltaTime * speed;
        }
        
        smRenderer.SetBlendShapeWeight(index, timer);
        if (timer >= 100)
        {
            reachedGoal = true;
        }
        // Back at zero, the next frame picks a new shape.
        if(timer <= 0)
        {
            switchIndex = true;
            reachedGoal = false;
        }
	}
    int GetRandomInt()
    {
        int rInt = lastIndex;
        // Integer Random.Range excludes 3, so shapes 1 and 2 strictly alternate after the first
        // pick.
        while (rInt == lastIndex)
        {
            rInt = Random.Range(1, 3);
        }
        return rInt;
    }
}
