using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The scripts keep static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty engine with the start's scene "Game" loaded and woken, as the start joins the scripts.
/// </summary>
public abstract class SceneTest
{
    protected static GameObject player => GameScene.player;
    protected static PlayerController controller => GameScene.player.GetComponent<PlayerController>();
    protected static Rigidbody body => GameScene.player.GetComponent<Rigidbody>();
    protected static CameraController cam => Camera.main.GetComponent<CameraController>();

    protected SceneTest()
    {
        Engine.Reset();
        PlayerController.dead = false;
        GameScene.Register();
        SceneManager.LoadScene("Game");
        Frames(1);
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.RunFrame(0.25f);
        }
    }

    // An object with a collider, for a trigger or a body that physics would bring into contact.
    protected static GameObject Thing(string tag = "Untagged")
    {
        GameObject thing = new GameObject(tag) { tag = tag };
        thing.AddComponent<Collider>();
        return thing;
    }

    protected static Transform Spot(float height)
    {
        Transform spot = new GameObject("Spot").transform;
        spot.position = Vector3.up * height;
        return spot;
    }

    protected static void Trigger(GameObject target, string message, GameObject other)
    {
        target.SendMessage(message, other.GetComponent<Collider>());
    }

    protected static void Touch(GameObject target, string message, GameObject other, Vector3 normal)
    {
        target.SendMessage(message, new Collision(other.GetComponent<Collider>(), new ContactPoint(normal)));
    }

    protected static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 0.001f, $"expected ({expected.x}, {expected.y}, {expected.z}), got ({actual.x}, {actual.y}, {actual.z})");
    }

    protected static string Printed(Action action)
    {
        TextWriter before = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        action();
        Console.SetOut(before);
        return output.ToString();
    }
}
