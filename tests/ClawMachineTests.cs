/*
 * Drives a fresh claw machine through the same text lines the console host reads, and asserts on
 * positions, pivot pitch, cursor, quit flag and the caption's material. xUnit makes a new
 * test-class instance per test, so the machine field rebuilds the static scene each time. The
 * assembly attribute turns off parallel runs because the scene, input and quit flag are static and
 * would be shared between tests.
 */
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ClawMachineTests
{
    private readonly ClawMachine machine = new ClawMachine();

    private void Play(params string[] lines)
    {
        foreach (string line in lines)
        {
            this.machine.Play(line);
        }
    }

    private static void AssertNear(Vector3 expected, Vector3 actual)
    {
        // Passes when the points lie within about 0.0005, because xUnit rounds the distance to
        // three decimals before comparing it with 0.
        Assert.Equal(0.0f, (actual - expected).magnitude, 3);
    }

    private bool AtControls() => this.machine.player.GetComponent<PlayerMove>().GetInteracting();

    private float PivotAngle() => this.machine.pivots[0].transform.eulerAngles.x;

    private string Caption() => this.machine.caption.GetComponent<Renderer>().material.name;

    [Fact]
    public void RoundEndsWithTheTargetInTheChuteAndCorrect()
    {
        // The file is read from the working directory, so it must sit beside the test run.
        this.Play(File.ReadAllLines("round.txt"));
        Vector3 inChute = this.machine.prizes[0].transform.position - this.machine.detector.transform.position;
        // Only the horizontal distance counts here; the height is checked next against the prize's
        // resting y of 0.25.
        Assert.True(new Vector3(inChute.x, 0.0f, inChute.z).magnitude < 0.3f);
        Assert.Equal(0.25f, this.machine.prizes[0].transform.position.y, 3);
        Assert.Equal("Correct", Caption());
    }

    [Fact]
    public void WalkMovesAlongTheFacingOppositeKeysCancelAndThePlayerFalls()
    {
        // 25 frames of 0.02 s at moveSpeed 2 give the expected 1 unit, along +x because the mouse
        // step turned the body 90°.
        this.Play("- 1 45 0", "W 25");
        AssertNear(new Vector3(1.0f, 1.0f, -6.0f), this.machine.player.transform.position);
        this.Play("W+S 25");
        AssertNear(new Vector3(1.0f, 1.0f, -6.0f), this.machine.player.transform.position);
        // Raised 2 above the floor, the player should be partway down after 10 frames and back at
        // y 1 after 50 more.
        this.machine.player.transform.position = new Vector3(1.0f, 3.0f, -6.0f);
        this.Play("- 10");
        Assert.Equal(2.78f, this.machine.player.transform.position.y, 2);
        this.Play("- 50");
        AssertNear(new Vector3(1.0f, 1.0f, -6.0f), this.machine.player.transform.position);
    }

    [Fact]
    public void EscapeQuits()
    {
        this.Play("Escape 1");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void ControlsAreTakenOnlyInThePanelZone()
    {
        // At z -6 the player is 2.5 from the zone, beyond the 0.8 the trigger needs, so E does
        // nothing; W 60 should walk 2.4 units to about z -3.6, inside it.
        this.Play("E 1");
        Assert.False(AtControls());
        this.Play("W 60", "E 1");
        Assert.True(AtControls());
        Vector3 standing = this.machine.player.transform.position;
        this.Play("W 25");
        AssertNear(standing, this.machine.player.transform.position);
        this.Play("E 1");
        Assert.False(AtControls());
    }

    [Fact]
    public void MouseTurnsTheBodyAndTiltsTheCameraUpTo90Degrees()
    {
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        // With sensitivity 100, a mouse X of 45 held for one 0.02 s frame is expected to turn the
        // body to 90°.
        this.Play("- 1 45 0");
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.Equal(90.0f, this.machine.player.transform.eulerAngles.y, 3);
        this.Play("- 50 0 -10");
        Assert.Equal(-1.0f, Camera.main.transform.forward.y, 3);
    }

    [Fact]
    public void ClawFollowsThePanelWithinItsRangeOnlyAtTheControls()
    {
        // With the panel turned 90° about y, D is expected to move the claw along -z and W along
        // +x, so the controls follow the panel's axes; 25 frames at moveSpeed 1 give 0.5.
        GameObject.FindGameObjectWithTag("controlPanel").transform.rotation = Quaternion.Euler(0.0f, 90.0f, 0.0f);
        this.Play("W 60", "E 1", "D 25");
        AssertNear(new Vector3(0.0f, 2.0f, -0.5f), this.machine.claw.transform.position);
        this.Play("W 25");
        AssertNear(new Vector3(0.5f, 2.0f, -0.5f), this.machine.claw.transform.position);
        this.Play("W 100");
        AssertNear(new Vector3(1.0f, 2.0f, -0.5f), this.machine.claw.transform.position);
        this.Play("E 1", "D 25");
        AssertNear(new Vector3(1.0f, 2.0f, -0.5f), this.machine.claw.transform.position);
    }

    [Fact]
    public void SpaceDropsTheClawWhichGrabsAPrizeOrComesUpEmpty()
    {
        this.Play("Space 1");
        AssertNear(new Vector3(0.0f, 2.0f, 0.0f), this.machine.claw.transform.position);

        this.Play("W 60", "E 1", "Space 1", "- 90");
        // The 1.5 units down to the lowest height take 75 frames at verticalSpeed 1, so 90 frames
        // leave room to get there.
        Assert.Equal(0.5f, this.machine.claw.transform.position.y, 3);
        this.Play("- 20");
        Assert.Equal(55.0f, PivotAngle(), 1);
        Assert.True(this.machine.claw.transform.position.y > 0.5f);
        this.Play("- 100");
        Assert.Equal(2.0f, this.machine.claw.transform.position.y, 3);
        Assert.Equal(84.1f, PivotAngle(), 1);

        // W+D 25 puts the claw over the first prize at x 0.5, z 0.5, so it should stop above its
        // lowest height and lift that prize.
        this.Play("W+D 25", "Space 1", "- 80");
        Assert.InRange(this.machine.claw.transform.position.y, 0.68f, 0.75f);
        this.Play("- 20");
        Assert.Equal(55.0f, PivotAngle(), 1);
        this.Play("- 100");
        Assert.Equal(2.0f, this.machine.claw.transform.position.y, 3);
        Assert.InRange(this.machine.prizes[0].transform.position.y, 1.5f, 1.6f);
    }

    [Fact]
    public void DropPointOpensTheClawAndReleasesThePrize()
    {
        this.Play("- 1");
        Assert.Equal(2.0f, GameObject.FindGameObjectWithTag("DropPoint").transform.position.y, 3);
        // A+S 75 brings the claw 1.5 units back to x and z -1, over the drop point, where the
        // prize is expected to be let go.
        this.Play("W 60", "E 1", "W+D 25", "Space 1", "- 200", "A+S 75");
        Assert.True(this.machine.prizes[0].transform.position.y < 1.5f);
        this.Play("- 30");
        Assert.Equal(84.1f, PivotAngle(), 1);
    }

    [Fact]
    public void DetectorJudgesTheFirstPrizeButNotTheClaw()
    {
        Vector3 chute = this.machine.detector.transform.position;
        // Set on the claw, the detector's trigger overlaps the claw's own trigger, yet the caption
        // must stay Blank.
        this.machine.detector.transform.position = this.machine.claw.transform.position;
        this.Play("- 1");
        Assert.Equal("Blank", Caption());
        this.machine.detector.transform.position = chute;
        // A wrong prize dropped 1 above the chute should give Wrong, and that verdict stays after
        // the target follows.
        this.machine.prizes[1].transform.position = chute + Vector3.up;
        this.Play("- 30");
        Assert.Equal("Wrong", Caption());
        this.machine.prizes[0].transform.position = chute + Vector3.up;
        this.Play("- 30");
        Assert.Equal("Wrong", Caption());
    }

    [Fact]
    public void CaptionFacesTheCamera()
    {
        this.Play("D 40", "- 1");
        Vector3 toCamera = Camera.main.transform.position - this.machine.caption.transform.position;
        AssertNear(toCamera * (1.0f / toCamera.magnitude), this.machine.caption.transform.forward);
    }
}
