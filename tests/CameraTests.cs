/*
 * Tests for the main camera's TBDragOrbitNix component, driven by simulated input in the game
 * scene: drag panning, pinch and button zoom, two-finger orbit, double-tap reset, and the table
 * grid layout at two screen sizes. Each test starts a fresh run with Play.Start, reaches the game
 * through Play.Game or menu presses, drives input through Host, then checks the component's ideal
 * values and the camera transform. Ideal values change as soon as the input arrives, while the
 * transform catches up only as Host.Run advances time, so every position check follows a run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CameraTests
{
    [Fact]
    public void ADragPansTheCameraUntilTheBorder()
    {
        Play.Start();
        Play.Game();
        TBDragOrbitNix orbit = Camera.main.GetComponent<TBDragOrbitNix>();
        Vector3 start = orbit.IdealPanOffset;
        Host.Drag(Host.Center, Host.Center + new Vector2(-100, 0));
        // A 100-pixel drag to the left moves the ideal offset 2 units right on x, which is 0.02
        // units per pixel with the direction reversed.
        Assert.True(start + new Vector3(2, 0, 0) == orbit.IdealPanOffset);
        Host.Run(2);
        Assert.Equal(start.x + 2, Camera.main.transform.position.x, 1);
        // At 0.02 per pixel, five 400-pixel drags would add 40 units, so the offset stopping at
        // exactly 25 shows the pan border.
        for (int i = 0; i < 5; i++) Host.Drag(Host.Center, Host.Center + new Vector2(-400, 0));
        Host.Run(2);
        Assert.Equal(25, orbit.IdealPanOffset.x, 3);
        Assert.Equal(25, Camera.main.transform.position.x, 1);
    }

    [Fact]
    public void PinchAndTheZoomButtonsZoomWithinTheClamp()
    {
        Play.Start();
        Play.Game();
        TBDragOrbitNix orbit = Camera.main.GetComponent<TBDragOrbitNix>();
        float start = orbit.IdealDistance;
        Host.Pinch(5);
        // A pinch of 5 lowers the ideal distance by 10, and the unzoom and zoom buttons each move
        // it by that same 10.
        Assert.Equal(start - 10, orbit.IdealDistance, 2);
        Play.Press("unzoom");
        Assert.Equal(start, orbit.IdealDistance, 2);
        Play.Press("zoom");
        Assert.Equal(start - 10, orbit.IdealDistance, 2);
        // A pinch of 200 would pass the lower limit, so the distance stops at minDistance, which
        // the camera's y then reaches.
        Host.Pinch(200);
        Assert.Equal(orbit.minDistance, orbit.IdealDistance);
        Host.Run(3);
        Assert.Equal(orbit.minDistance, Camera.main.transform.position.y, 1);
    }

    [Fact]
    public void TwoFingersOrbitButNotRightAfterAPan()
    {
        Play.Start();
        Play.Game();
        TBDragOrbitNix orbit = Camera.main.GetComponent<TBDragOrbitNix>();
        Vector2 a = Host.Center - new Vector2(50, 0), b = Host.Center + new Vector2(50, 0), move = new Vector2(30, 0);
        Host.Drag(Host.Center, Host.Center + new Vector2(10, 0));
        // The short pan just before this blocks orbiting, so yaw stays 0; after 0.5 s the same
        // 30-pixel move turns yaw by 30 * 80 * 0.02 = 48.
        Host.Touches(new[] { a, b }, new[] { a + move, b + move }, 3);
        Assert.Equal(0, orbit.IdealYaw, 3);
        Host.Run(0.5f);
        Host.Touches(new[] { a, b }, new[] { a + move, b + move }, 3);
        Assert.Equal(30 * 80 * 0.02f, orbit.IdealYaw, 2);
    }

    [Fact]
    public void ADoubleTapRestoresTheStartView()
    {
        Play.Start();
        Play.Game();
        Vector3 start = Camera.main.transform.position;
        Host.Drag(Host.Center, Host.Center + new Vector2(150, 80));
        Host.Pinch(5);
        Play.Settle();
        Assert.NotEqual(start, Camera.main.transform.position);
        Host.DoubleTap(Host.Center);
        Play.Settle();
        Assert.True(Vector3.Distance(start, Camera.main.transform.position) < 0.05f);
    }

    [Theory]
    [InlineData(800, 480, 150f, 0.75f)]
    [InlineData(480, 800, 100f, 0.5f)]
    public void TheTableGridIsLaidOutByTheScreensCells(int width, int height, float cell, float scale)
    {
        // Landscape 800 by 480 spaces grid cells 150 apart at scale 0.75, and portrait 480 by 800
        // uses 100 and 0.5.
        Play.Start(SystemLanguage.English, width, height);
        Play.Press("play");
        Play.Press("easy");
        ItemGrid[] items = Host.TableItems().ToArray();
        Assert.Equal(new Vector3(0, 0, 0), items[0].transform.localPosition);
        Assert.Equal(new Vector3(cell, 0, 0), items[1].transform.localPosition);
        Assert.All(items, i => Assert.Equal(scale, i.transform.localScale.x));
        // Puts the screen back to 800 by 480 so later tests start in landscape.
        Screen.width = 800;
        Screen.height = 480;
    }
}
