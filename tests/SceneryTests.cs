/*
 * Checks scenery scripts on the shared test scene, one 0.25 s frame at a time: fire blend shapes
 * and light, a canvas moving between two spots, and an object removed once it has fallen low
 * enough.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SceneryTests : SceneTest
{
    [Fact]
    public void FireDrivesItsShapesUpAndDownAlternatingBetweenOneAndTwo()
    {
        GameObject flame = new GameObject("Fire");
        SkinnedMeshRenderer shapes = flame.AddComponent<SkinnedMeshRenderer>();
        Fire fire = flame.AddComponent<Fire>();
        fire.speed = 100;
        fire._light = flame.AddComponent<Light>();
        fire._light.intensity = 0;
        List<int> driven = new List<int>();
        // Each cycle reads after four frames which of shapes 1 and 2 sits at 100, then checks four
        // frames later that it is back at 0; a 0 entry would mean neither shape was driven.
        for (int cycle = 0; cycle < 4; cycle++)
        {
            Frames(4);
            driven.Add(shapes.GetBlendShapeWeight(1) == 100 ? 1 : shapes.GetBlendShapeWeight(2) == 100 ? 2 : 0);
            Frames(4);
            Assert.Equal(0, shapes.GetBlendShapeWeight(driven[cycle]));
        }
        Assert.InRange(fire._light.intensity, 1, 2);
        Assert.DoesNotContain(0, driven);
        Assert.True(driven[0] != driven[1] && driven[1] != driven[2] && driven[2] != driven[3], string.Join(", ", driven));
    }

    [Fact]
    public void CanvasBouncesBetweenDownAndUp()
    {
        CanvasBounce bounce = new GameObject("Canvas").AddComponent<CanvasBounce>();
        bounce.canvasTrans = bounce.transform;
        bounce.upTrans = Spot(1);
        bounce.downTrans = Spot(0);
        bounce.canvasTrans.position = Vector3.up;
        bounce.steps = 2;
        // Starting at the up spot with steps 2, the canvas covers half the 1-unit gap each frame
        // and turns at each end, giving 0.5, 0, 0.5, 1, 0.5.
        List<float> heights = new List<float>();
        for (int i = 0; i < 5; i++)
        {
            Frames(1);
            heights.Add(bounce.canvasTrans.position.y);
        }
        Assert.Equal(new[] { 0.5f, 0, 0.5f, 1, 0.5f }, heights);
    }

    [Fact]
    public void FallenObjectsAreDestroyedOnlyBelowFifty()
    {
        GameObject fallen = new GameObject("Fallen");
        fallen.AddComponent<DestroyOnLimit>();
        fallen.transform.position = new Vector3(0, -50, 0);
        Frames(1);
        Assert.False(fallen == null);
        // A height of exactly -50 survives its frame; only going past it removes the object.
        fallen.transform.position = new Vector3(0, -50.5f, 0);
        Frames(1);
        Assert.True(fallen == null);
    }
}
