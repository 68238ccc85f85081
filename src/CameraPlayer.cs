/*
 * Moves its object forward 0.15 units per physics tick while the game runs, players may move and
 * the end is not reached; Init and End stamp the times whose difference is the play time.
 */
using UnityEngine;

public class CameraPlayer : MonoBehaviour {
    public float time;
    public float endTime;


    public static CameraPlayer inst;
    void Awake() {
        inst = this;
    }

    public void Init() {
        time = Time.fixedTime;
    }

    public void End() {
        endTime = Time.fixedTime;
    }

    public float GetPlayTime() {
        return endTime - time;
    }

    void FixedUpdate() {
        if (!PlayerScript.canMove || !GlobalSettings.isGameStarted) {
            return;
        }
        if (GlobalSettings.isEnd) return;

        transform.Translate(Vector3.forward * 0.15f); 

    }
}
