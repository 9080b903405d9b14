using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The scene "Game", built in code from the game's scripts, with blank objects where Unity has art.
/// </summary>
public static class GameScene
{
    public static GameObject checkpoint, player, ground, checkPoint, killZone;

    public static void Register()
    {
        // Must run before LoadScene("Game"), which indexes builders by name and throws
        // KeyNotFoundException for an unknown one; registering again only replaces the entry.
        SceneManager.builders["Game"] = Build;
    }

    static void Build()
    {
        checkpoint = new GameObject("Last Checkpoint") { tag = "Last Checkpoint" };
        checkpoint.AddComponent<DontDestroy>().isCheckpoint = true;

        player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<Rigidbody>();
        player.AddComponent<Collider>();
        PlayerController controller = player.AddComponent<PlayerController>();
        controller._anim = player.AddComponent<Animator>();
        controller.walkSpeed = 5;
        controller.sprintSpeed = 8;
        controller.jumpSpeed = 6;
        controller.toZeroSmooth = 0.3f;
        controller.canSprint = true;
        controller.playerModel = Child("Model", player.transform, 0).gameObject;
        controller.respawnTextObject = new GameObject("Respawn Text");
        controller.respawnTextObject.SetActive(false);
        controller.ragdoll = Ragdoll();

        // Head, Cam Holder and Camera all sit at world height 1.6, so their local offsets are
        // zero; the tests expect the camera at 1.6 plus the head bob.
        Transform camHolder = Child("Cam Holder", Child("Head", player.transform, 1.6f), 1.6f);
        GameObject camera = Child("Camera", camHolder, 1.6f).gameObject;
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        CameraController cameraController = camera.AddComponent<CameraController>();
        cameraController.sensitivity = 2;
        cameraController.minXRot = -80;
        cameraController.maxXRot = 80;
        cameraController.headBobSpeed = 10;
        cameraController.headBobRunSpeedScale = 1.5f;
        cameraController.headBobRatio = 0.1f;

        ground = new GameObject("Ground") { tag = "Temple" };
        ground.AddComponent<Collider>();
        checkPoint = Trigger("CheckPoint", 9.5f);
        checkPoint.AddComponent<CheckPoint>();
        killZone = Trigger("Kill Zone", 11);
        killZone.AddComponent<KillTrigger>();
    }

    /// <summary>
    /// Kept out of the scene; child 0/0/0/2 is the head that the camera watches.
    /// </summary>
    static GameObject Ragdoll()
    {
        // isPrefab makes inScene false for it and all its children, so frames, Camera.main and tag
        // searches skip it, and it serves only as the source for Instantiate.
        GameObject ragdoll = new GameObject("Ragdoll") { isPrefab = true };
        Transform chest = Child("Chest", Child("Spine", Child("Hips", ragdoll.transform, 1), 1.2f), 1.4f);
        Child("Left Arm", chest, 1.4f);
        Child("Right Arm", chest, 1.4f);
        Child("Head", chest, 1.7f);
        return ragdoll;
    }

    // Everything is built at the origin; height is above it.
    static Transform Child(string name, Transform parent, float height)
    {
        Transform child = new GameObject(name).transform;
        // The parent is set before the position so that the height is world height: Cam Holder at
        // 1.6 under Head at 1.6 gets a local offset of 0, not 1.6.
        child.parent = parent;
        child.position = Vector3.up * height;
        return child;
    }

    static GameObject Trigger(string name, float ahead)
    {
        GameObject trigger = new GameObject(name);
        trigger.transform.position = new Vector3(0, 0, ahead);
        trigger.AddComponent<Collider>();
        return trigger;
    }
}
