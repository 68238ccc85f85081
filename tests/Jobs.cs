/*
 * Drives the game headless: Begin resets the scripts' static flags, rebuilds the level through
 * Level.Load and enters the names through the stub GUI, then each test queues keys with
 * Engine.Press and advances time with Level.Run in whole 0.02 s frames. Presses, clicks and typed
 * text all reach the next frame, so each is followed by a Run before any assertion. Tests check
 * the rig, the players' transforms, clips and colliders, the info text and the strings the GUI
 * drew into Engine.screen.
 */
using UnityEngine;
using Xunit;

// One test for each thing a player does, through the level that the example builds. The scripts keep
// static state, so the tests stay in one class, which runs them one after another.
public class Jobs {
    static PlayerScript P1 => PlayerScript.player1;
    static PlayerScript P2 => PlayerScript.player2;
    static Transform Rig => CameraPlayer.inst.transform;

    // Loads the level afresh, types both names and clicks start.
    static void Begin() {
        // These statics outlive Level.Load, which only destroys objects and coroutines, so without
        // this reset a test left at a junction or at the end would leak into the next one.
        GlobalSettings.isGameStarted = GlobalSettings.isEnd = false;
        PlayerScript.canMove = true;
        PlayerScript.key = KeyVote.NoKey;
        Level.Load();
        // Click and text meet in the same next frame: the text field under the point takes focus
        // with its text selected, and the typed name replaces it. Run(0.02f) is round(0.02 / 0.02)
        // = 1 frame.
        Engine.Click(10, 10);
        Engine.Type("Ali");
        Level.Run(0.02f);
        Engine.Click(700, 10);
        Engine.Type("Veli");
        Level.Run(0.02f);
        Engine.Click(400, 570);
    }

    // Runs the race, sliding under the high bar, until the rig waits at the junction with two exits.
    static void ToJunction() {
        Begin();
        // Run(7.5f) is 375 frames, which stops just before the high bar at z 40; both players
        // slide, and the next 6.2 s carry the rig to the junction at z 80.
        Level.Run(7.5f);
        Engine.Press(KeyCode.S, KeyCode.DownArrow);
        Level.Run(6.2f);
    }

    [Fact]
    public void Names_and_start() {
        Begin();
        Level.Run(0.1f);
        // The map texture's entry, named in Level.Build, is on the screen while the game is not
        // yet started.
        Assert.Contains("texture map", Engine.screen);
        Assert.False(GlobalSettings.isGameStarted);
        Level.Run(3);
        Assert.True(GlobalSettings.isGameStarted);
        Assert.Equal("Ali", P1.playerNameMesh.text);
        Assert.Equal("Veli", P2.playerNameMesh.text);
        Assert.InRange(Time.fixedTime - CameraPlayer.inst.time, 0, 0.15f);
    }

    [Fact]
    public void Running() {
        Begin();
        Level.Run(2.9f);
        Assert.Equal(0, Rig.position.z);
        Level.Run(0.2f);
        float z = Rig.position.z;
        Level.Run(1);
        // At 3-digit precision, this fixes the running speed at 7.5 units a second.
        Assert.Equal(z + 7.5f, Rig.position.z, 3);
    }

    [Fact]
    public void Lanes() {
        Begin();
        Level.Run(3.1f);
        Engine.Press(KeyCode.D, KeyCode.LeftArrow);
        Level.Run(1.1f);
        Assert.Equal(new Vector3(0, 0, -0.5f), P1.transform.localPosition);
        Assert.Equal(new Vector3(0, 0, 0.5f), P2.transform.localPosition);
        Engine.Press(KeyCode.A);
        Level.Run(1.1f);
        Assert.Equal(-2, P1.transform.localPosition.x, 3);
        Assert.Equal(0, P1.transform.localPosition.z, 3);
        Assert.Equal(0, P2.transform.localPosition.z, 3);
        Engine.Press(KeyCode.A);
        Level.Run(1.1f);
        Engine.Press(KeyCode.A);
        Level.Run(0.1f);
        Assert.Equal(-4, P1.transform.localPosition.x, 3);
    }

    [Fact]
    public void Slide() {
        Begin();
        Level.Run(7.5f);
        Engine.Press(KeyCode.S, KeyCode.DownArrow);
        Level.Run(0.5f);
        Assert.Equal("slide", P1.gameObject.animation.clip);
        Assert.Equal(1, P1.gameObject.GetComponent<CapsuleCollider>().height);
        Engine.Press(KeyCode.S);
        Level.Run(0.7f);
        Assert.Equal(2, P1.gameObject.GetComponent<CapsuleCollider>().height);
        Assert.Equal("run", P1.gameObject.animation.clip);
        // The rig is past the high bar at z 40 and the game is still running, unlike in Obstacle,
        // where nobody slides.
        Assert.True(Rig.position.z > 41);
        Assert.True(GlobalSettings.isGameStarted);
    }

    [Fact]
    public void Vote() {
        ToJunction();
        Assert.False(PlayerScript.canMove);
        Assert.Equal("Yönü seçin!", inGameGUI.inst.info.text);
        Assert.Equal("idle", P1.gameObject.animation.clip);
        float z = Rig.position.z;
        Engine.Press(KeyCode.A);
        Level.Run(0.1f);
        Assert.Equal("Yönü seçin!", inGameGUI.inst.info.text);
        Engine.Press(KeyCode.RightArrow);
        Level.Run(0.1f);
        Assert.StartsWith("Aynı tarafa gitmelisiniz", inGameGUI.inst.info.text);
        Engine.Press(KeyCode.D);
        Level.Run(2.5f);
        Assert.False(P1.hasVoted || P2.hasVoted);
        Engine.Press(KeyCode.W, KeyCode.UpArrow);
        Level.Run(1);
        Assert.Equal(0, Rig.rotation.eulerAngles.y);
        Assert.Equal(z, Rig.position.z);
        Engine.Press(KeyCode.D, KeyCode.RightArrow);
        Level.Run(1.2f);
        Assert.Equal(90, Rig.rotation.eulerAngles.y);
    }

    [Fact]
    public void Turn() {
        ToJunction();
        Engine.Press(KeyCode.A, KeyCode.LeftArrow);
        Level.Run(1.5f);
        // eulerAngles wraps headings into 0 to 360, so a quarter turn left reads 270, e.g. -90
        // gives (-90 % 360 + 360) % 360 = 270.
        Assert.Equal(270, Rig.rotation.eulerAngles.y);
        Assert.Equal(80, Rig.position.z, 3);
        Assert.InRange(Rig.position.x, -5, -1);
        Assert.True(PlayerScript.canMove);
    }

    [Fact]
    public void Single_exit() {
        ToJunction();
        Engine.Press(KeyCode.D, KeyCode.RightArrow);
        Level.Run(4.8f);
        // The right exit leads to the junction at x 20, whose only exit turns the rig back to
        // heading 0.
        Assert.Equal(0, Rig.rotation.eulerAngles.y);
        Assert.Equal(20, Rig.position.x, 3);
        Assert.True(PlayerScript.canMove);
    }

    [Fact]
    public void Obstacle() {
        Begin();
        PlayerScript old = P1;
        Level.Run(9);
        // The reload marked the old player destroyed, and the stub's == treats a destroyed object
        // as null.
        Assert.True(old == null);
        Assert.NotSame(old, P1);
        Assert.False(GlobalSettings.isGameStarted);
        Assert.Contains("field Ali", Engine.screen);
        Assert.Contains("field Veli", Engine.screen);
        Engine.Click(400, 570);
        Level.Run(3.1f);
        Assert.True(GlobalSettings.isGameStarted);
        Assert.Equal("Veli", P2.playerNameMesh.text);
    }

    [Fact]
    public void Finish() {
        ToJunction();
        Engine.Press(KeyCode.A, KeyCode.LeftArrow);
        Level.Run(4);
        Assert.True(GlobalSettings.isEnd);
        Vector3 end = Rig.position;
        Level.Run(1);
        Assert.Equal(end, Rig.position);
        Assert.InRange(CameraPlayer.inst.GetPlayTime(), 14, 15);
        Assert.Equal(CameraPlayer.inst.GetPlayTime() + " Saniyede Kazandın!", inGameGUI.inst.info.text);
        Engine.Click(400, 480);
        Level.Run(0.1f);
        Assert.False(GlobalSettings.isEnd);
        // "button start" is Button's empty text plus the background named start.
        Assert.Contains("button start", Engine.screen);
    }
}
