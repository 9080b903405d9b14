/*
 * Runs the built scene through a fixed script of input phases. After each phase it prints the
 * player's velocity and position, the camera's yaw and pitch, whether the player is dead, and
 * where the checkpoint marker is; PlayerTests runs it and checks those lines.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

// The engine's host part: loads the scene "Game" as Unity loads the first scene, runs frames with scripted
// input, and plays physics' part: the player stands on the ground, walks into triggers and moves by its velocity.
const float frameTime = 1 / 60f;
GameScene.Register();
SceneManager.LoadScene("Game");

Run("stand", 30);
Input.axes["Vertical"] = 1;
Run("walk forward", 60);
// Sprint is both held, for GetButton, and pressed, for GetButtonDown, in the first sprint frame.
Input.heldButtons.Add("Sprint");
Input.pressedButtons.Add("Sprint");
Run("sprint", 30);
Input.heldButtons.Remove("Sprint");
Input.releasedButtons.Add("Sprint");
Input.axes["Vertical"] = 0;
Input.axes["Mouse X"] = 1;
Input.axes["Mouse Y"] = 0.5f;
Run("turn", 15);
Input.axes["Mouse X"] = Input.axes["Mouse Y"] = 0;
Input.axes["Vertical"] = 1;
Run("reach checkpoint", 10);
GameScene.checkPoint.SendMessage("OnTriggerEnter", GameScene.player.GetComponent<Collider>());
Run("walk into trap", 20);
GameScene.killZone.SendMessage("OnTriggerEnter", GameScene.player.GetComponent<Collider>());
Run("die", 1);
Input.axes["Vertical"] = 0;
Input.pressedButtons.Add("Jump");
// The Jump press while dead reloads the scene; Run looks up GameScene.player each frame, so it
// follows the new player.
Run("respawn", 2);
Input.pressedKeys.Add(KeyCode.Escape);
Run("escape", 1);
Console.WriteLine($"quit asked: {Application.quitRequested}");

static void Run(string step, int frames)
{
    for (int i = 0; i < frames && !Application.quitRequested; i++)
    {
        // Sent before each frame, with an upward normal as a floor gives, so that Update sees the
        // player touching the ground.
        GameScene.player.SendMessage("OnCollisionStay", new Collision(GameScene.ground.GetComponent<Collider>(), new ContactPoint(Vector3.up)));
        Engine.RunFrame(frameTime);
        Rigidbody body = GameScene.player.GetComponent<Rigidbody>();
        // The kill zone makes the body kinematic, so the dead player stops; otherwise the position
        // moves by velocity per frame: 5 units per second gives 5/60 ≈ 0.083 per frame.
        if (!body.isKinematic)
        {
            body.transform.position += body.velocity * frameTime;
        }
    }
    Transform camera = Camera.main.transform;
    Console.WriteLine($"{step}: velocity {Show(GameScene.player.GetComponent<Rigidbody>().velocity)}, position {Show(GameScene.player.transform.position)}, "
        + $"yaw {camera.eulerAngles.y:0}, pitch {camera.GetComponent<CameraController>().xRot:0}, dead {PlayerController.dead}, "
        + $"checkpoint at {Show(GameObject.FindGameObjectWithTag("Last Checkpoint").transform.position)}");
}

static string Show(Vector3 v) => $"({v.x:0.0}, {v.y:0.0}, {v.z:0.0})";
