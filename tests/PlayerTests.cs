/*
 * Xunit facts that set Input, touch or trigger the player, step frames, and then check the
 * velocity, rotation and state that the scene's scripts leave. The numbers come from the tuning
 * set in GameScene: walk 5, sprint 8, jump 6, sensitivity 2, pitch limits of ±80, and a head bob
 * of speed 10, run scale 1.5 and ratio 0.1. The last fact runs the whole program and reads its
 * printed lines.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest
{
    static void Ground() => Touch(player, "OnCollisionStay", GameScene.ground, Vector3.up);

    [Fact]
    public void WalkIsTurnedByTheCameraClampedOnDiagonalsAndJumpsWhenGrounded()
    {
        // Mouse X times the sensitivity of 2 gives the yaw, so 45 turns the player 90 degrees,
        // which the next walk is turned by.
        Input.axes["Mouse X"] = 45;
        Frames(1);
        Input.axes["Mouse X"] = 0;
        Input.axes["Horizontal"] = Input.axes["Vertical"] = 1;
        body.velocity = new Vector3(0, -1, 0);
        Ground();
        Frames(1);
        // (1, 1) at speed 5 is clamped to length 5, the vertical velocity kept, then turned by the yaw of 90.
        Near(new Vector3(3.5355f, -1, -3.5355f), body.velocity);

        // Jump is a one-frame press; with the ground touched just before, the jump speed of 6
        // becomes the vertical velocity.
        Input.pressedButtons.Add("Jump");
        Ground();
        Frames(1);
        Assert.Equal(6, body.velocity.y, 3);
    }

    [Fact]
    public void SprintIsKeptInTheAirUntilReleasedAndAirMovementEases()
    {
        Input.axes["Vertical"] = 1;
        Input.heldButtons.Add("Sprint");
        Ground();
        Frames(1);
        Assert.True(controller.running);
        Assert.Equal(8, body.velocity.z, 3);

        // Leaving the ground and letting go of the hold keeps the sprint movement of 8; only the
        // one-frame release drops it to the walk's 5, while the velocity stays between the two
        // because air movement eases.
        Touch(player, "OnCollisionExit", GameScene.ground, Vector3.up);
        Input.heldButtons.Clear();
        Frames(1);
        Assert.Equal(8, controller.movement.z, 3);
        Input.releasedButtons.Add("Sprint");
        Frames(2);
        Assert.False(controller.running);
        Assert.Equal(5, controller.movement.z, 3);
        Assert.InRange(body.velocity.z, 5.01f, 7.99f);
    }

    [Fact]
    public void AWallWalkedIntoOrAnExternalForceLeavesTheVelocityAlone()
    {
        GameObject wall = Thing();
        Input.axes["Vertical"] = 1;
        Ground();
        Frames(1);
        // A contact whose normal points along the walk (+z) is not a wall, but one pointing back
        // against it (−z) is; the velocity set by hand then survives the frame.
        Touch(player, "OnCollisionStay", wall, new Vector3(0, 0, 1));
        Assert.False(controller.onWall);
        Touch(player, "OnCollisionStay", wall, new Vector3(0, 0, -1));
        Assert.True(controller.onWall);
        body.velocity = new Vector3(1, 2, 3);
        Frames(1);
        Near(new Vector3(1, 2, 3), body.velocity);

        Ground();
        Assert.False(controller.onWall);
        controller.addingExternalForce = true;
        Frames(1);
        Near(new Vector3(1, 2, 3), body.velocity);
    }

    [Fact]
    public void MouseTurnsTheRootAndPitchesTheCameraInvertedWithinLimits()
    {
        Input.axes["Mouse X"] = 10;
        Input.axes["Mouse Y"] = 5;
        Frames(1);
        Transform camera = Camera.main.transform;
        Assert.Equal(20, player.transform.eulerAngles.y, 3);
        Assert.Equal(20, camera.eulerAngles.y, 3);
        // Mouse Y 5 times 2 pitches the camera by −10, which eulerAngles reports in 0..360 as 350.
        Assert.Equal(350, camera.eulerAngles.x, 3);

        // Mouse Y −100 asks for +200 more, so −10 would become 190; the result is held at the
        // maxXRot of 80.
        Input.axes["Mouse Y"] = -100;
        Frames(1);
        Assert.Equal(80, camera.eulerAngles.x, 3);
    }

    [Fact]
    public void HeadBobSwingsAroundTheHolderFasterWhenRunningAndRestartsWhenStill()
    {
        Transform camera = Camera.main.transform;
        Input.axes["Vertical"] = 1;
        Frames(2);
        // The camera's height is the holder's 1.6 plus headBobRatio 0.1 times the sine of walking
        // time times headBobSpeed 10; these numbers take 0.25 seconds per frame, so two frames
        // give 0.5.
        Assert.Equal(1.6f + Mathf.Sin(0.5f * 10) * 0.1f, camera.position.y, 4);

        Input.axes["Vertical"] = 0;
        Frames(1);
        Input.axes["Vertical"] = 1;
        Input.heldButtons.Add("Sprint");
        Frames(1);
        // After a still frame the bob time starts again, so one sprint frame gives 0.25, and
        // sprint scales the speed by 1.5, to 15.
        Assert.Equal(1.6f + Mathf.Sin(0.25f * 15) * 0.1f, camera.position.y, 4);
    }

    [Fact]
    public void TheAnimatorFollowsTheInputAndRunsFasterWhenSprinting()
    {
        Animator animator = player.GetComponent<Animator>();
        Input.axes["Horizontal"] = 1;
        Frames(1);
        Assert.True(animator.GetBool("Moving"));
        Assert.Equal(1, animator.speed);
        Input.heldButtons.Add("Sprint");
        Frames(1);
        Assert.Equal(1.5f, animator.speed);
        Input.axes["Horizontal"] = 0;
        Frames(1);
        Assert.False(animator.GetBool("Moving"));
    }

    [Fact]
    public void DeathSwapsInTheRagdollWhichTheCameraWatchesUntilAttachedAgain()
    {
        player.transform.position = new Vector3(1, 0, 2);
        Trigger(GameScene.killZone, "OnTriggerEnter", player);
        // lookAtTrans is the head of a ragdoll copy placed where the player stood, at (1, 0, 2).
        // The model hides, the respawn text shows, and the body turns kinematic.
        Transform part = cam.lookAtTrans;
        Assert.True(PlayerController.dead);
        Assert.Equal("Head", part.gameObject.name);
        Near(new Vector3(1, 0, 2), part.root.position);
        Assert.True(part.gameObject.activeInHierarchy);
        Assert.False(controller.playerModel.activeInHierarchy);
        Assert.True(controller.respawnTextObject.activeInHierarchy);
        Assert.True(body.isKinematic);
        Assert.Null(cam.camHolder.parent);

        part.position = new Vector3(3, 0, 5);
        Frames(1);
        // After one frame the camera's forward, its rotation applied to +z, points at the moved
        // head to within 0.1 degrees.
        Assert.InRange(Vector3.Angle(cam.transform.rotation * new Vector3(0, 0, 1), part.position - cam.transform.position), 0, 0.1f);

        player.transform.rotation = Quaternion.Euler(0, 30, 0);
        // AttachCamera puts the holder back on the player's head and takes the player's yaw of 30.
        cam.AttachCamera();
        Assert.Same(cam.playerHead, cam.camHolder.parent);
        Near(cam.playerHead.position, cam.camHolder.position);
        Assert.Equal(30, cam.yRot, 3);
        Assert.False(cam.playerDying);
    }

    [Fact]
    public void JumpWhileDeadReloadsTheGameWithTheNewPlayerAtTheCheckpointReached()
    {
        GameObject kept = GameObject.FindGameObjectWithTag("Last Checkpoint");
        Trigger(GameScene.checkPoint, "OnTriggerEnter", player);
        // The checkpoint trigger moves the kept marker to its own position.
        Near(GameScene.checkPoint.transform.position, kept.transform.position);
        // The marker's 90 degree yaw shows that the respawned player takes its rotation as well as
        // its position.
        kept.transform.rotation = Quaternion.Euler(0, 90, 0);
        Trigger(GameScene.killZone, "OnTriggerEnter", player);
        GameObject deadPlayer = player;

        Input.pressedButtons.Add("Jump");
        Frames(2);
        Assert.False(PlayerController.dead);
        // The old player reads as null, since the stub's == treats destroyed objects as null. The
        // marker from before the reload survives, while the one the new build made is destroyed.
        Assert.True(deadPlayer == null);
        Assert.Same(kept, GameObject.FindGameObjectWithTag("Last Checkpoint"));
        Assert.True(GameScene.checkpoint == null);
        Near(kept.transform.position, player.transform.position);
        Assert.Equal(90, player.transform.eulerAngles.y, 3);
    }

    [Fact]
    public void ThreeNonTempleContactsAndADestroyerCrushThePlayer()
    {
        GameObject destroyer = Thing("Destroyer"), rock = Thing(), wall = Thing();
        bool DeadAfter(string message, GameObject other, GameObject staying)
        {
            Touch(player, message, other, Vector3.up);
            Touch(player, "OnCollisionStay", staying, Vector3.up);
            return PlayerController.dead;
        }
        // The destroyer and the rock are entered first, so each later call adds a third contact.
        // Entering the Temple-tagged ground does not kill, and a third contact with the rock
        // staying does not either. A wall's exit leaves two contacts, and only the wall entered
        // again while the destroyer stays kills.
        Touch(player, "OnCollisionEnter", destroyer, Vector3.up);
        Touch(player, "OnCollisionEnter", rock, Vector3.up);
        Assert.False(DeadAfter("OnCollisionEnter", GameScene.ground, destroyer));
        Assert.False(DeadAfter("OnCollisionEnter", wall, rock));
        Assert.False(DeadAfter("OnCollisionExit", wall, destroyer));
        Assert.True(DeadAfter("OnCollisionEnter", wall, destroyer));
    }

    [Fact]
    public void EscapeAsksToQuit()
    {
        Assert.False(Application.quitRequested);
        Input.pressedKeys.Add(KeyCode.Escape);
        Frames(1);
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void TheStartPlaysThroughToRespawnAndQuit()
    {
        // Reset clears the test's scene and input, so the entry point starts as the program does,
        // and its own LoadScene builds a fresh scene.
        Engine.Reset();
        string output = Printed(() => typeof(GameScene).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] }));
        // The pitch −15 is 15 turn frames of Mouse Y 0.5 times 2, inverted. The velocity is speed
        // 5 turned by the 30 degree yaw that Mouse X 1 gave over the same frames: 5·sin 30 = 2.5
        // and 5·cos 30 ≈ 4.3. The respawn lands at the checkpoint trigger's z of 9.5.
        Assert.Contains("die: velocity (2.5, 0.0, 4.3), position (1.3, 0.0, 11.2), yaw 0, pitch -15, dead True", output);
        Assert.Contains("respawn: velocity (0.0, 0.0, 0.0), position (0.0, 0.0, 9.5)", output);
        Assert.EndsWith("quit asked: True", output.Trim());
    }
}
