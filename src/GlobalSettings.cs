/*
 * Static game-state flags and the two player names, shared across scripts.
 */
using UnityEngine;

public class GlobalSettings : MonoBehaviour{
    public static bool isGameStarted;
    public static bool isEnd;

    public static string p1 = "player name 1";
    public static string p2 = "player name 2";

}
