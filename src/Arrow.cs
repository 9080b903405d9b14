/*
 * Moves a spawned arrow along its own axes every frame and removes it after timeToDestroy seconds.
 * If it reaches a player who is not already dead, it kills that player and removes itself.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
    public Vector3 forwardVector;
    public float arrowSpeed;
    float _timer = 0;
    public float timeToDestroy = 5f;

    void Update()
    {
        // Space.Self makes forwardVector relative to the rotation the arrow was given at spawn.
        transform.Translate(forwardVector * arrowSpeed * Time.deltaTime, Space.Self);
        _timer += Time.deltaTime;

        if (_timer >= timeToDestroy)
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        if(collider.tag == "Player" && PlayerController.dead == false)
        {
            collider.GetComponent<PlayerController>().KillPlayer();
            Destroy(gameObject);
        }
    }
}
