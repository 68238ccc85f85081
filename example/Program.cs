// The start: does Unity's part of loading the scene. It builds the one level in code (the art is
// blank placeholder textures), runs the stand-in engine's loop and plays it from standard input:
// "type TEXT", "click X Y", "press KEY..." and "wait SECONDS", which prints what the screen shows.
using System;
using System.Linq;
using UnityEngine;

Level.Load();
string line;
while ((line = Console.ReadLine()) != null) {
    string[] command = line.Trim().Split(' ', 2);
    string arg = command.Length > 1 ? command[1] : "";
    switch (command[0]) {
        case "type": Engine.Type(arg); break;
        case "click": float[] p = arg.Split(' ').Select(float.Parse).ToArray(); Engine.Click(p[0], p[1]); break;
        case "press": Engine.Press(arg.Split(' ').Select(Enum.Parse<KeyCode>).ToArray()); break;
        case "wait": Level.Run(float.Parse(arg)); Console.WriteLine(Level.Show()); break;
    }
}

public static class Level {
    public static void Load() {
        Engine.levels["Tunnels"] = Build;
        Application.LoadLevel("Tunnels");
        Engine.Frame();
    }

    public static void Run(float seconds) {
        for (int i = 0; i < Math.Round(seconds / Time.fixedDeltaTime); i++) Engine.Frame();
    }

    public static string Show() {
        Transform rig = CameraPlayer.inst.transform;
        string s = $"{Time.fixedTime:0.00}s | {string.Join(" | ", Engine.screen)} | info: {inGameGUI.inst.info.text?.Replace('\n', ' ')} | rig {rig.position} heading {rig.rotation.eulerAngles.y:0}";
        foreach (PlayerScript p in new[] { PlayerScript.player1, PlayerScript.player2 })
            s += $" | {p.playerNameMesh.text} {p.transform.localPosition} {p.gameObject.animation.clip}";
        return s;
    }

    // Runs along +z: a high bar at z 40, a low block in lane x 4 at z 55, a junction at z 80 whose left
    // exit ends at x -20 and whose right exit reaches a junction with one exit (left), ending at z 95.
    static void Build() {
        Transform rig = Make("Main Camera", null, 0, 0, 0).transform;
        rig.gameObject.AddComponent<CameraPlayer>();
        Box(Make("Mid", rig, 0, 4, 0), 0.2f, 1, 0.2f).AddComponent<MidCollider>();
        Player(Make("Player 1", rig, -2, 0, 0), KeyCode.A, KeyCode.D, KeyCode.W, KeyCode.S);
        Player(Make("Player 2", rig, 2, 0, 0), KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.UpArrow, KeyCode.DownArrow);

        inGameGUI gui = Make("GUI", null, 0, 0, 0).AddComponent<inGameGUI>();
        gui.info = gui.gameObject.AddComponent<TextMesh>();
        gui.map = Blank("map", 400, 300);
        gui.p1 = Style(Blank("name 1", 200, 60));
        gui.p2 = Style(Blank("name 2", 200, 60));
        gui.start = Style(Blank("start", 200, 100));
        gui.restart = Style(Blank("restart", 200, 100));

        Box(Make("High bar", null, 0, 2.25f, 40), 10, 1.5f, 0.2f).tag = "obst";
        Box(Make("Low block", null, 4, 1, 55), 1.5f, 2, 1).tag = "obst";
        Junction(0, 80, 0, Exit(KeyVote.Left, 0, -1), Exit(KeyVote.Right, 90, 1));
        Box(Make("End left", null, -20, 5, 80), 0.2f, 10, 10).tag = "GameEnd";
        Junction(20, 80, 90, Exit(KeyVote.Left, 0, -1));
        Box(Make("End right", null, 20, 5, 95), 10, 10, 0.2f).tag = "GameEnd";
    }

    // Entered along heading (0 or 90): its Switch, center1 and center2 triggers lie 3, 2 and 1 units before
    // its center, thin along the heading and 10 units across.
    static void Junction(float x, float z, float heading, params SwitchStruct[] exits) {
        Transform junction = Make("Junction", null, x, 0, z, heading).transform;
        float w = heading == 0 ? 10 : 0.2f, d = heading == 0 ? 0.2f : 10;
        Make("center", junction, 0, 0, 0);
        GameObject sw = Box(Make("Switch", junction, 0, 5, -3), w, 10, d);
        sw.tag = "Switch";
        sw.AddComponent<switchScript>().objects = exits;
        Box(Make("center1", junction, 0, 5, -2), w, 10, d);
        Box(Make("center2", junction, 0, 5, -1), w, 10, d);
    }

    static SwitchStruct Exit(KeyVote dir, float rotation, int rotMult) {
        GameObject tunnel = Make("Tunnel", null, 0, 0, 0, rotation);
        tunnel.AddComponent<Tunnel>();
        return new SwitchStruct { tunnel = tunnel, dir = dir, rotMult = rotMult };
    }

    static void Player(GameObject o, KeyCode left, KeyCode right, KeyCode forward, KeyCode down) {
        CapsuleCollider capsule = o.AddComponent<CapsuleCollider>();
        capsule.height = 2;
        capsule.center = new Vector3(0, 1, 0);
        o.AddComponent<Animation>();
        PlayerScript p = o.AddComponent<PlayerScript>();
        p.playerName = o.name;
        p.left = left;
        p.right = right;
        p.forward = forward;
        p.down = down;
        p.playerNameMesh = Make("Name", o.transform, 0, 2.5f, 0).AddComponent<TextMesh>();
    }

    static GameObject Make(string name, Transform parent, float x, float y, float z, float heading = 0) {
        GameObject o = new GameObject(name);
        o.transform.parent = parent;
        o.transform.localPosition = new Vector3(x, y, z);
        o.transform.localRotation = Quaternion.Euler(new Vector3(0, heading, 0));
        return o;
    }

    static GameObject Box(GameObject o, float width, float height, float depth) {
        o.AddComponent<BoxCollider>().size = new Vector3(width, height, depth);
        return o;
    }

    static Texture2D Blank(string name, int width, int height) => new Texture2D(width, height) { name = name };

    static GUIStyle Style(Texture2D background) {
        GUIStyle style = new GUIStyle();
        style.normal.background = background;
        return style;
    }
}
