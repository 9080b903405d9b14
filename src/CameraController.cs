/*
 * Turns raw mouse input into first-person look: yaw turns the root player object and pitch tilts
 * the camera. While the player is dying, the camera instead looks at a target each frame.
 * DeatachCamera unparents the camera holder and switches to that mode. AttachCamera puts the
 * holder back on the head and syncs yaw to the head. HeadBob is called from outside each frame
 * with the movement magnitude and moves the camera up and down.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public float sensitivity;
    public float xRot, yRot;
    public float minXRot, maxXRot;
    public float headBobSpeed;
    public float headBobRunSpeedScale;
    float _headBobSpeedFinal;
    public float headBobRatio;
    float _timer;
    public bool playerDying;
    public Transform camHolder, playerHead, lookAtTrans;

    void Start()
    {
        // Starting yaw from the root's current heading keeps the first Update from snapping the
        // player to 0.
        yRot = transform.root.eulerAngles.y;
        camHolder = transform.parent;
        playerHead = camHolder.parent;
    }

    void Update()
    {
        if(playerDying == false)
        {
            xRot -= Input.GetAxisRaw("Mouse Y") * sensitivity;
            yRot += Input.GetAxisRaw("Mouse X") * sensitivity;
            xRot = Mathf.Clamp(xRot, minXRot, maxXRot); //Clamps x so you are limited to how much you can look up and down
            transform.root.rotation = Quaternion.Euler(0, yRot, 0); //Rotates the player on Y axis
            // Keeps the world yaw the camera already inherits from the rotated root and replaces
            // only pitch.
            transform.rotation = Quaternion.Euler(xRot, transform.eulerAngles.y, 0); //Rotates camera on X and Y axis.
        }
        else
        {
            transform.LookAt(lookAtTrans);
        }
    }

    public void DeatachCamera(Transform transToLookAt)
    {
        lookAtTrans = transToLookAt;
        camHolder.parent = null;
        playerDying = true;
    }

    public void AttachCamera()
    {
        camHolder.parent = playerHead;
        camHolder.position = playerHead.position;
        playerDying = false;
        transform.rotation = playerHead.rotation;
        // Yaw is read back from the head so the next Update continues from it instead of the angle
        // held before death.
        yRot = transform.eulerAngles.y;
    }

    public void HeadBob(float movementMag, bool running)
    {
        // With no movement the phase resets, so the next bob starts at the sine's zero point.
        if (movementMag == 0)
        {
            _timer = 0;
        }
        else
        {         
            _timer += Time.deltaTime;

            _headBobSpeedFinal = headBobSpeed;
            if (running)
            {
                _headBobSpeedFinal *= headBobRunSpeedScale;
            }      

            // The bob is measured from the holder's height. For example, ratio 0.05 gives a swing
            // of up to ±0.05. Running multiplies the bob's frequency, not its size.
            float waveSlice = camHolder.position.y + Mathf.Sin(_timer * _headBobSpeedFinal) * headBobRatio;
            transform.position = new Vector3(transform.position.x, waveSlice, transform.position.z);
        }
    }
}
