/*
 * ShootArrows spawns one arrow at the spawn point, rotated like the shooter, every shootRate
 * seconds until the coroutine is stopped. shootRate is static, so one value sets the rate for all
 * shooters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArrowShooter : MonoBehaviour
{
    public GameObject arrowPrefab;
    public Transform ArrowSpawnTrans;
    public static float shootRate = 0.8f;

    void Update()
    {

    }

    public IEnumerator ShootArrows()
    {
        while (true)
        {
            yield return new WaitForSeconds(shootRate);
            Instantiate(arrowPrefab, ArrowSpawnTrans.position, transform.rotation);
        }
    }
}
