/*
 * Checks two effect components against frame time: DeadTime removes its object once its time has
 * passed, and SM_rotateThis turns by speed times delta time.
 */
using UnityEngine;
using Xunit;

public class EffectTests
{
    [Fact]
    public void DeadTimeRemovesTheObjectAfterItsTime()
    {
        var prefab = new GameObject("fx");
        prefab.SetActive(false);
        prefab.AddComponent<DeadTime>().deadTime = 1f;
        GameObject fx = (GameObject)Object.Instantiate(prefab);
        fx.SetActive(true);
        // SM_rotateThis reaching 45 degrees at 90 per second after five frames shows each Host
        // frame is 0.1 s, so nine frames here are 0.9 s and the object must still exist after
        // them, while eleven frames are 1.1 s and it must be gone.
        Host.Frames(9);
        Assert.True(fx != null);
        Host.Frames(2);
        Assert.True(fx == null);
        Object.Destroy(prefab);
    }

    [Fact]
    public void SM_rotateThisTurnsBySpeedTimesDeltaTime()
    {
        var go = new GameObject("spinner");
        SM_rotateThis rotate = go.AddComponent<SM_rotateThis>();
        rotate.rotationSpeedX = 0;
        rotate.rotationSpeedY = 90;
        Host.Frames(5);
        Assert.Equal(45f, go.transform.eulerAngles.y, 2);
        Assert.Equal(0f, go.transform.eulerAngles.x, 2);
        // The second check uses a fresh component, so the X speed of 90 is its default.
        Assert.Equal(90f, new GameObject("default").AddComponent<SM_rotateThis>().rotationSpeedX);
        Object.Destroy(go);
    }
}
