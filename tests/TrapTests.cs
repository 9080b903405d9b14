/*
 * Exercises trap scripts by sending trigger and collision messages straight to their objects,
 * mostly with the player as the other party, then stepping 0.25 s frames and reading
 * PlayerController.dead, kinematic flags, positions and console output. Many tests check both
 * sides of a condition, such as a plain collider or a slower body leaving a trap alone while the
 * player or a faster body sets it off, and repeat the set-off to show it acts only once.
 */
using UnityEngine;
using Xunit;

public class TrapTests : SceneTest
{
    /// <summary>
    /// Returns the new body so a test can change its speed after the first check.
    /// </summary>
    static Rigidbody Moving(GameObject thing, float speed)
    {
        Rigidbody rigidbody = thing.AddComponent<Rigidbody>();
        rigidbody.velocity = new Vector3(0, 0, speed);
        return rigidbody;
    }

    // A player hit at the limit speed lives; a little above it dies.
    static void KillsOnlyAbove(float limit, GameObject hitter, Rigidbody rigidbody)
    {
        // Only the velocity changes between the two touches, so the outcome rests on speed alone;
        // the first touch must leave dead false or the second proves nothing.
        rigidbody.velocity = new Vector3(0, 0, limit);
        Touch(hitter, "OnCollisionEnter", player, Vector3.up);
        Assert.False(PlayerController.dead);
        rigidbody.velocity = new Vector3(0, 0, limit + 0.5f);
        Touch(hitter, "OnCollisionEnter", player, Vector3.up);
        Assert.True(PlayerController.dead);
    }

    [Fact]
    public void KillZoneKillsAnEnteringPlayerOnce()
    {
        Trigger(GameScene.killZone, "OnTriggerEnter", Thing());
        Assert.False(PlayerController.dead);
        Trigger(GameScene.killZone, "OnTriggerEnter", player);
        // The camera target is captured after the first death; a second entry by the dead player
        // must leave it on the same object.
        Transform watched = cam.lookAtTrans;
        Trigger(GameScene.killZone, "OnTriggerEnter", player);
        Assert.True(PlayerController.dead);
        Assert.Same(watched, cam.lookAtTrans);
    }

    [Fact]
    public void ArrowTrapShootsUntilTurnedOffAndArrowsKillOrExpire()
    {
        // The template is marked as a prefab because the tag searches below expect no Arrow while
        // it exists; forwardVector points along z, yet the shooter's 90° yaw makes shots travel
        // along +x.
        GameObject arrow = new GameObject("Arrow") { tag = "Arrow", isPrefab = true };
        Arrow flight = arrow.AddComponent<Arrow>();
        flight.forwardVector = new Vector3(0, 0, 1);
        flight.arrowSpeed = 10;
        flight.timeToDestroy = 0.6f;
        GameObject shooter = new GameObject("Shooter");
        shooter.transform.rotation = Quaternion.Euler(0, 90, 0);
        ArrowShooter arrowShooter = shooter.AddComponent<ArrowShooter>();
        arrowShooter.arrowPrefab = arrow;
        arrowShooter.ArrowSpawnTrans = Spot(1);
        ArrowShooter.shootRate = 0.5f;
        SettOffArrows on = Thing().AddComponent<SettOffArrows>(), off = Thing().AddComponent<SettOffArrows>();
        on.arrowShooters = off.arrowShooters = new[] { arrowShooter };
        on.turnOn = true;

        // With shootRate 0.5 s and 0.25 s frames, the first frame shoots nothing and the second
        // places an arrow at the spawn spot.
        Trigger(on.gameObject, "OnTriggerEnter", player);
        Frames(1);
        Assert.Null(GameObject.FindGameObjectWithTag("Arrow"));
        Frames(1);
        Transform shot = GameObject.FindGameObjectWithTag("Arrow").transform;
        Near(Vector3.up, shot.position);
        // One frame at arrowSpeed 10 moves it 10 × 0.25 = 2.5 units.
        Frames(1);
        Near(new Vector3(2.5f, 1, 0), shot.position);

        Trigger(off.gameObject, "OnTriggerEnter", player);
        // Two frames after switching off, the arrow has lived 0.75 s, past its 0.6 s
        // timeToDestroy, and an arrow fired at 1 s would still be alive, so finding none checks
        // both expiry and the stop.
        Frames(2);
        Assert.Null(GameObject.FindGameObjectWithTag("Arrow"));

        // A copy entered by the player kills and removes itself at once, with no frame.
        GameObject hit = Object.Instantiate(arrow, Vector3.up, Quaternion.Euler(0, 0, 0));
        Trigger(hit, "OnTriggerEnter", player);
        Assert.True(PlayerController.dead);
        Assert.True(hit == null);
    }

    [Fact]
    public void FallingDoorSlidesToItsTargetOnceSetOff()
    {
        GameObject trigger = Thing();
        FallingDoor fallingDoor = new GameObject("Falling Door").AddComponent<FallingDoor>();
        fallingDoor.door = Spot(3);
        fallingDoor.targetPos = Spot(0);
        fallingDoor.moveSteps = 4;
        trigger.AddComponent<SetOffDoor>().fallingDoor = fallingDoor;
        Frames(1);
        Near(new Vector3(0, 3, 0), fallingDoor.door.position);

        Trigger(trigger, "OnTriggerEnter", player);
        // The readings fit 1 unit per frame, moveSteps 4 times the 0.25 s frame: y 1 after two
        // frames, 0 after four.
        Frames(2);
        Near(new Vector3(0, 1, 0), fallingDoor.door.position);
        Frames(2);
        Near(new Vector3(0, 0, 0), fallingDoor.door.position);
        // Nudged 0.04 above the reached target, the door is not pulled back.
        fallingDoor.door.position = new Vector3(0, 0.04f, 0);
        Frames(1);
        Near(new Vector3(0, 0.04f, 0), fallingDoor.door.position);
    }

    [Fact]
    public void LavaScrollsAndWrapsOnceSetOffWhileThePoolRisesToItsTarget()
    {
        GameObject fall = new GameObject("Lava Fall");
        Renderer renderer = fall.AddComponent<Renderer>();
        LavaFall lava = fall.AddComponent<LavaFall>();
        lava.flowSpeed = 3;
        lava.lavaPool = true;
        lava.lavaRiseSteps = 2;
        lava.lavaPoolTrans = Spot(0);
        Renderer pool = lava.lavaPoolTrans.gameObject.AddComponent<Renderer>();
        lava.targetPosTrans = Spot(1);
        GameObject trigger = Thing();
        trigger.AddComponent<SetOffLava>().lavaFall = lava;
        Frames(1);
        Assert.Equal(0, renderer.material.mainTextureOffset.y);

        Trigger(trigger, "OnTriggerEnter", player);
        // After set-off the fall's y offset reads 0.75, 0.5, 0.25 over three frames, staying
        // within [0, 1), while the pool rises lavaRiseSteps 2 × 0.25 = 0.5 per frame and reaches
        // its target of 1 on the second frame.
        Frames(1);
        Assert.Equal(0.75f, renderer.material.mainTextureOffset.y, 4);
        Assert.Equal(0.75f, pool.material.mainTextureOffset.x, 4);
        Assert.Equal(0.5f, lava.lavaPoolTrans.position.y, 4);
        Frames(1);
        Assert.Equal(0.5f, renderer.material.mainTextureOffset.y, 4);
        Assert.Equal(1, lava.lavaPoolTrans.position.y, 4);
        Frames(1);
        Assert.Equal(0.25f, renderer.material.mainTextureOffset.y, 4);
        Assert.Equal(0.5f, pool.material.mainTextureOffset.y, 4);
    }

    [Fact]
    public void TrapFloorDropsPiecesAndPlayerUntilMovementIsRegained()
    {
        GameObject floor = Thing();
        Renderer renderer = floor.AddComponent<Renderer>();
        TrapFloor trapFloor = floor.AddComponent<TrapFloor>();
        Rigidbody piece = new GameObject("Piece").AddComponent<Rigidbody>();
        piece.isKinematic = true;
        trapFloor.trapDoorPieces = new[] { piece };
        // Vertical stays held at 1, so the velocity check below shows whether input moves the
        // player.
        Input.axes["Vertical"] = 1;

        Trigger(floor, "OnTriggerEnter", player);
        Assert.True(controller.addingExternalForce);
        Assert.False(renderer.enabled);
        Assert.False(piece.isKinematic);
        // After one grounded frame from zeroed velocities, the player's velocity equals the freed
        // piece's (0, -2, 0) with no z part, so held input does not drive it while the external
        // force is on.
        piece.velocity = body.velocity = new Vector3(0, 0, 0);
        Touch(player, "OnCollisionStay", GameScene.ground, Vector3.up);
        Frames(1);
        Near(new Vector3(0, -2, 0), piece.velocity);
        Near(new Vector3(0, -2, 0), body.velocity);

        // A body tagged Regain Movement entering the player clears the flag, and the floor is gone
        // one frame later.
        Trigger(player, "OnTriggerEnter", Thing("Regain Movement"));
        Assert.False(controller.addingExternalForce);
        Frames(1);
        Assert.True(floor == null);
    }

    [Fact]
    public void LogsAreSetOffByThePlayerAndSwingingOnesKillOnlyAboveSpeedFive()
    {
        GameObject rollTrigger = Thing(), swingTrigger = Thing();
        Rigidbody rolling = rollTrigger.AddComponent<SetOffRollingLog>()._rigidbody = new GameObject("Log").AddComponent<Rigidbody>();
        GameObject log = Thing();
        // SwingingLogTrap sits on the log whose body the swinging trigger frees, so the kill check
        // reads that same body's speed.
        Rigidbody swinging = swingTrigger.AddComponent<SetOffSwingingLog>().swingingDoorRB = log.AddComponent<Rigidbody>();
        rolling.isKinematic = swinging.isKinematic = true;
        log.AddComponent<SwingingLogTrap>();

        Trigger(rollTrigger, "OnTriggerEnter", player);
        Trigger(swingTrigger, "OnTriggerEnter", player);
        Assert.False(rolling.isKinematic);
        Assert.False(swinging.isKinematic);

        KillsOnlyAbove(5, log, swinging);
    }

    [Fact]
    public void RollingRockPrintsItsSpeedAndKillsOnlyAboveThree()
    {
        GameObject rock = Thing();
        Rigidbody rigidbody = rock.AddComponent<Rigidbody>();
        rock.AddComponent<RockKillPlayer>();
        // Each hit writes the rock's speed on its own line, so the two touches print 3 and 3.5;
        // the trailing newline's empty entry is dropped.
        Assert.Equal(new[] { "3", "3.5" }, Printed(() => KillsOnlyAbove(3, rock, rigidbody)).Split('\n', System.StringSplitOptions.RemoveEmptyEntries));
    }

    [Fact]
    public void BridgeLosesItsJointsWhenThePlayerEnters()
    {
        GameObject trigger = Thing();
        HingeJoint joint = new GameObject("Plank").AddComponent<HingeJoint>();
        trigger.AddComponent<SetOffBridgeTrap>().joints = new[] { joint };
        Trigger(trigger, "OnTriggerEnter", Thing());
        Assert.False(joint == null);
        Trigger(trigger, "OnTriggerEnter", player);
        Assert.True(joint == null);
        // A third entry after the joints are gone must not throw, since xUnit fails the test on
        // any exception.
        Trigger(trigger, "OnTriggerEnter", player);
    }

    [Fact]
    public void BreakablesAndLeavesAreFreedOnceByFastOrDestroyingBodies()
    {
        GameObject wall = Thing(), leaves = Thing();
        Rigidbody brick = new GameObject("Brick").AddComponent<Rigidbody>(), leaf = new GameObject("Leaf").AddComponent<Rigidbody>();
        wall.AddComponent<Breakable>().bodies = new[] { brick };
        leaves.AddComponent<LeafTrigger>().leafRB = new[] { leaf };

        // Re-arms the body before each entry, so true means that very entry freed it.
        bool Frees(GameObject trigger, GameObject other, Rigidbody held)
        {
            held.isKinematic = true;
            Trigger(trigger, "OnTriggerEnter", other);
            return !held.isKinematic;
        }
        Assert.False(Frees(wall, player, brick));
        Assert.True(Frees(wall, Thing("Destroyer"), brick));
        Assert.False(Frees(wall, Thing("Destroyer"), brick));

        // The player at speed 10 does not free the leaves, so it is excluded whatever its speed; a
        // plain body at 7.5 frees them, at 7 does not, and only once.
        Moving(player, 10);
        GameObject boulder = Thing();
        Rigidbody boulderBody = Moving(boulder, 7);
        Assert.False(Frees(leaves, player, leaf));
        Assert.False(Frees(leaves, boulder, leaf));
        boulderBody.velocity = new Vector3(0, 0, 7.5f);
        Assert.True(Frees(leaves, boulder, leaf));
        Assert.False(Frees(leaves, boulder, leaf));
    }

    [Fact]
    public void ClosingWallsKillOnlyWhenBothTouchThePlayer()
    {
        WallPlayerKill left = Thing().AddComponent<WallPlayerKill>(), right = Thing().AddComponent<WallPlayerKill>();
        right.isRightWall = true;
        Frames(1);
        // One wall's entry shows in the other wall's flag after a frame, and one wall alone does
        // not kill.
        Trigger(left.gameObject, "OnTriggerEnter", player);
        Frames(1);
        Assert.True(right.leftWallIsTouching);
        Assert.False(PlayerController.dead);
        // The exit clears the left wall's touch, so after the right entry the left wall sees only
        // the right one.
        left.gameObject.SendMessage("OnTriggerExit", player.GetComponent<Collider>());
        Trigger(right.gameObject, "OnTriggerEnter", player);
        Frames(1);
        Assert.False(left.leftWallIsTouching);
        Assert.True(left.rightWallIsTouching);
        Assert.False(PlayerController.dead);

        // With the right wall touching, a left entry kills at once, with no frame between.
        Trigger(left.gameObject, "OnTriggerEnter", player);
        Assert.True(PlayerController.dead);

        // The crushed player gets no exit message; after respawning, one wall alone must not kill.
        Input.pressedButtons.Add("Jump");
        Frames(1);
        left = Thing().AddComponent<WallPlayerKill>();
        Frames(1);
        Trigger(left.gameObject, "OnTriggerEnter", player);
        Assert.False(PlayerController.dead);
    }

    [Fact]
    public void CrushingWallStopsBetweenTwoDestroyersOrWhenStuck()
    {
        GameObject wall = Thing(), stuckWall = Thing(), pillar = Thing("Destroyer"), otherPillar = Thing("Destroyer");
        Rigidbody wallBody = wall.AddComponent<Rigidbody>(), stuckBody = stuckWall.AddComponent<Rigidbody>();
        wall.AddComponent<WallCrushStop>();
        stuckWall.AddComponent<WallCrushStop>();
        // Two contacts with the same Destroyer leave the wall moving; a second, distinct Destroyer
        // stops it.
        Touch(wall, "OnCollisionEnter", pillar, Vector3.up);
        Touch(wall, "OnCollisionEnter", pillar, Vector3.up);
        Assert.False(wallBody.isKinematic);
        Touch(wall, "OnCollisionEnter", otherPillar, Vector3.up);
        Assert.True(wallBody.isKinematic);

        // Five player contact points alone do not stop the wall; after one Destroyer contact, four
        // points still do not, but five do.
        Collision pressed = new Collision(player.GetComponent<Collider>(), new ContactPoint[5]);
        stuckWall.SendMessage("OnCollisionStay", pressed);
        Assert.False(stuckBody.isKinematic);
        Touch(stuckWall, "OnCollisionEnter", pillar, Vector3.up);
        stuckWall.SendMessage("OnCollisionStay", new Collision(player.GetComponent<Collider>(), new ContactPoint[4]));
        Assert.False(stuckBody.isKinematic);
        stuckWall.SendMessage("OnCollisionStay", pressed);
        Assert.True(stuckBody.isKinematic);
    }

    [Fact]
    public void GrabbingTheTreasureSetsOffTheRockOnce()
    {
        GameObject trap = Thing();
        GrabTreasureTrap grab = trap.AddComponent<GrabTreasureTrap>();
        grab.grabTreasureText = new GameObject("Grab Text");
        grab.grabTreasureText.SetActive(false);
        grab.treasure = new GameObject("Treasure");
        grab.rockHolder = Spot(0);

        Trigger(trap, "OnTriggerEnter", player);
        Assert.True(grab.grabTreasureText.activeInHierarchy);
        Trigger(trap, "OnTriggerStay", player);
        Assert.True(grab.treasure.activeInHierarchy);

        // Interact while staying prints Do Trap and hides the treasure; a frame later the rock
        // holder's yaw is 357.5, a turn of -2.5 degrees in 0.25 s.
        Input.pressedButtons.Add("Interact");
        Assert.Equal("Do Trap", Printed(() => Trigger(trap, "OnTriggerStay", player)).Trim());
        Assert.False(grab.treasure.activeInHierarchy);
        Frames(1);
        Assert.Equal(357.5f, grab.rockHolder.eulerAngles.y, 3);
        // A second Interact prints nothing, so the trap goes off once.
        Input.pressedButtons.Add("Interact");
        Assert.Equal("", Printed(() => Trigger(trap, "OnTriggerStay", player)));

        trap.SendMessage("OnTriggerExit", player.GetComponent<Collider>());
        Assert.False(grab.grabTreasureText.activeInHierarchy);
    }

    [Fact]
    public void DisappearingDoorSwapsItsObjectsTheFirstTimeOnly()
    {
        GameObject trigger = Thing(), wall = new GameObject("Wall"), opening = new GameObject("Opening");
        opening.SetActive(false);
        DissapearDoor door = trigger.AddComponent<DissapearDoor>();
        door.objectsToDissapear = new[] { wall };
        door.objectToAppear = opening;
        Trigger(trigger, "OnTriggerEnter", Thing());
        Assert.True(wall.activeInHierarchy);

        // The player hides the wall and shows the opening; a wall shown again stays shown on a
        // later entry.
        Trigger(trigger, "OnTriggerEnter", player);
        Assert.False(wall.activeInHierarchy);
        Assert.True(opening.activeInHierarchy);
        wall.SetActive(true);
        Trigger(trigger, "OnTriggerEnter", player);
        Assert.True(wall.activeInHierarchy);
    }
}
