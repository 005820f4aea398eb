/*
 * Builds a claw-machine scene and plays it from text commands, one per line. The constructor
 * resets the shared scene. It then creates the player, the control panel and its zone, the claw
 * with three pivoted arms, a drop point, two prizes, a caption and a detector, and hands them to
 * the scripts that take them as fields. Main passes each standard-input line to Play, which holds
 * the given keys and mouse axes for that many 0.02-second frames and returns a numbered report.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class ClawMachine
{
    public readonly GameObject player;
    public readonly GameObject claw;
    public readonly GameObject[] pivots = new GameObject[3];
    public readonly GameObject[] prizes;
    public readonly GameObject detector;
    public readonly GameObject caption;

    private int step;

    public ClawMachine()
    {
        // Must run before any object is made: it empties the global object list and resets input,
        // cursor and the quit flag, so objects of an earlier machine (each test makes one) are
        // gone.
        PlayerLoop.LoadScene();

        this.player = Make("Player", null, 0.0f, 1.0f, -6.0f, "Player");
        this.player.AddComponent<PlayerMove>().moveSpeed = 2.0f;
        this.player.AddComponent<CharacterController>().radius = 0.3f;
        GameObject camera = Make("Main Camera", this.player, 0.0f, 0.6f, 0.0f, "MainCamera");
        camera.AddComponent<Camera>();
        MouseLook mouseLook = camera.AddComponent<MouseLook>();
        mouseLook.mouseSensitivity = 100.0f;
        mouseLook.playerBody = this.player.transform;

        Make("ControlPanel", null, 0.0f, 1.0f, -2.0f, "controlPanel");
        // Trigger of radius 0.5 at z -3.5; with the controller's radius 0.3, the player overlaps
        // it once within 0.8 of its centre.
        Sphere(Make("PanelActiveZone", null, 0.0f, 1.0f, -3.5f, "PanelActiveZone"), 0.5f, true);

        this.claw = Make("ClawMoveRef", null, 0.0f, 2.0f, 0.0f);
        Sphere(this.claw, 0.2f, true);
        GameObject[] arms = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            float yaw = 120.0f * i;
            // Spaces the pivots 120° apart, 0.3 from the claw's centre: for i 1, (0, 0, -0.3)
            // turns to about (-0.26, 0, 0.15).
            Vector3 place = Quaternion.Euler(0.0f, yaw, 0.0f) * new Vector3(0.0f, 0.0f, -0.3f);
            this.pivots[i] = Make("ClawPivot" + (i + 1), this.claw, place.x, place.y, place.z);
            // Pitch 84.1° points local forward nearly straight down, so each arm at local z 0.5
            // hangs about 0.497 below its pivot and 0.05 in toward the centre.
            this.pivots[i].transform.localRotation = Quaternion.Euler(84.1f, yaw, 0.0f);
            arms[i] = Make("Arm" + (i + 1), this.pivots[i], 0.0f, 0.0f, 0.5f);
            arms[i].AddComponent<ArmCollider>();
            // Arms share the claw's root, so the stub frame loop never pairs them with the claw's
            // own sphere.
            Sphere(arms[i], 0.05f, true);
        }
        GameObject dropPoint = Make("DropPoint", null, -1.0f, 1.0f, -1.0f, "DropPoint");
        Sphere(dropPoint, 0.05f, false);

        ClawControlTest control = this.claw.AddComponent<ClawControlTest>();
        control.ClawPivot1 = this.pivots[0];
        control.ClawPivot2 = this.pivots[1];
        control.ClawPivot3 = this.pivots[2];
        control.Arm1Collider = arms[0];
        control.Arm2Collider = arms[1];
        control.Arm3Collider = arms[2];
        control.movingMechanism = Make("MovingMechanism", this.claw, 0.0f, 0.31f, 0.0f);
        control.dropPoints = new[] { dropPoint };
        control.rotateSpeed = 60.0f;
        control.moveSpeed = 1.0f;
        control.moveRangeMinX = -1.0f;
        control.moveRangeMaxX = 1.0f;
        control.moveRangeMinZ = -1.0f;
        control.moveRangeMaxZ = 1.0f;
        control.verticalSpeed = 1.0f;
        control.lowestHeight = 0.5f;
        control.highestHeight = 2.0f;
        control.mechanismMoveSpeed = 0.5f;
        control.dropPointDistThreshold = 0.25f;

        // Both prizes start with their centre at y 0.25, their own radius, which is the floor the
        // stub frame loop gives a falling body, so they rest where they are made.
        this.prizes = new[] { Prize("Prize1", 0.5f, 0.5f), Prize("Prize2", -0.5f, 0.5f) };

        this.caption = Make("Caption", null, 0.0f, 3.0f, 0.0f);
        this.caption.AddComponent<Renderer>().material = new Material { name = "Blank" };
        this.caption.AddComponent<FaceCameraScript>();

        this.detector = Make("ItemDetector", null, -1.0f, 0.5f, -1.0f);
        Sphere(this.detector, 0.15f, true);
        ItemDetectorScript judge = this.detector.AddComponent<ItemDetectorScript>();
        // Only the first prize is the target; the material names are what Play and the tests read
        // to tell the verdict.
        judge.targetObj = this.prizes[0];
        judge.caption = this.caption;
        judge.correct = new Material { name = "Correct" };
        judge.wrong = new Material { name = "Wrong" };
    }

    public static void Main()
    {
        ClawMachine machine = new ClawMachine();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(machine.Play(line));
            if (Application.quitRequested)
            {
                Console.WriteLine("Escape: the game quits.");
                return;
            }
        }
        Console.WriteLine("End of input.");
    }

    /// <summary>
    /// Reads keys, a frame count and optional mouse X and Y: "W+D 25" holds W and D for 25 frames,
    /// and "- 1 45 0" holds no key for one frame with mouse X 45. A blank line, a missing count or
    /// an unknown key name throws.
    /// </summary>
    public string Play(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The appended zeros supply any axis left out; the invariant culture parses "0.5" alike in
        // every locale.
        float[] mouse = words.Skip(2).Select(word => float.Parse(word, CultureInfo.InvariantCulture)).Concat(new[] { 0.0f, 0.0f }).ToArray();
        Input.Set(words[0] == "-" ? new KeyCode[0] : words[0].Split('+').Select(Enum.Parse<KeyCode>), mouse[0], mouse[1]);
        int frames = int.Parse(words[1]);
        // At 0.02 s a frame, 50 frames make one second; a quit request skips the frames that are
        // left.
        for (int frame = 0; frame < frames && !Application.quitRequested; frame++)
        {
            PlayerLoop.RunFrame(0.02f);
        }

        string atControls = this.player.GetComponent<PlayerMove>().GetInteracting() ? "at the controls" : "walking";
        string prizes = string.Join(", ", this.prizes.Select(prize => prize.name + " " + prize.transform.position));
        return FormattableString.Invariant($"{++this.step}: player {this.player.transform.position} {atControls}; claw {this.claw.transform.position} pivot {this.pivots[0].transform.eulerAngles.x:F1}; {prizes}; caption {this.caption.GetComponent<Renderer>().material.name}");
    }

    private static GameObject Make(string name, GameObject parent, float x, float y, float z, string tag = "Untagged")
    {
        GameObject made = new GameObject(name) { tag = tag };
        made.transform.parent = parent?.transform;
        made.transform.localPosition = new Vector3(x, y, z);
        return made;
    }

    private static void Sphere(GameObject owner, float radius, bool isTrigger)
    {
        SphereCollider sphere = owner.AddComponent<SphereCollider>();
        sphere.radius = radius;
        sphere.isTrigger = isTrigger;
    }

    private static GameObject Prize(string name, float x, float z)
    {
        GameObject prize = Make(name, null, x, 0.25f, z);
        prize.AddComponent<Rigidbody>();
        Sphere(prize, 0.25f, false);
        return prize;
    }
}
