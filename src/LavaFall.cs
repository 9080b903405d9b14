/*
 * Once enableLava is set, this scrolls the lava texture vertically at flowSpeed per second. For a
 * pool, it also scrolls the pool's texture diagonally and raises the pool toward a target until it
 * is within 0.05 units.
 */
using UnityEngine;

public class LavaFall : MonoBehaviour
{
    Renderer _renderer;
    public float flowSpeed;
    float posY;
    public bool lavaPool;

    public Transform lavaPoolTrans, targetPosTrans;

    public bool enableLava;
    public float lavaRiseSteps = 5f;

    void Start()
    {
        _renderer = GetComponent<Renderer>();
    }

    void Update()
    {
        if(enableLava == true)
        {
            posY += flowSpeed * Time.deltaTime;

            // Wrapping keeps the offset between 0 and 1. With a repeating texture, 1.03 and 0.03
            // look the same, so there is no visible jump.
            if (posY > 1)
            {
                posY--;
            }

            _renderer.material.mainTextureOffset = new Vector2(0, posY);

            if(lavaPool == true && Vector3.Distance(lavaPoolTrans.position, targetPosTrans.position) > 0.05f)
            {
                // Once the pool reaches its target this block is skipped, so its texture stops
                // scrolling.
                lavaPoolTrans.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(posY, posY);
                lavaPoolTrans.position = Vector3.MoveTowards(lavaPoolTrans.position, targetPosTrans.position, lavaRiseSteps * Time.deltaTime);
            }
        }
    }
}
