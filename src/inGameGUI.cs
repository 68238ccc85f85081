/*
 * Draws the immediate-mode menus. Before start it shows two name fields and a start button, then a
 * centered map while loading; after the end it shows a restart button that reloads the scene.
 * Sizes come from each style's background texture, and the static inst exposes the info text.
 */
using UnityEngine;
using System.Collections;

public class inGameGUI : MonoBehaviour {
    public static inGameGUI inst;

    public Texture map;
    public GUIStyle restart,start,p1,p2;

    public TextMesh info;

    void Awake() {
        inst = this;
    }

    void OnGUI() {
        if (!GlobalSettings.isGameStarted) {
            if (!isLoading) {
                // The name fields use 70% of the texture size and sit in the top-left and
                // top-right corners.
                float w = p1.normal.background.width * 0.7f;
                float h = p1.normal.background.height * 0.7f;
                GlobalSettings.p1 = GUI.TextField(new Rect(0f,0f, w, h), GlobalSettings.p1, p1);
                GlobalSettings.p2 = GUI.TextField(new Rect(Screen.width - w, 0f, w, h), GlobalSettings.p2, p2);

                w = start.normal.background.width * 0.5f;
                h = start.normal.background.height * 0.5f;
                

                // The start button is half its texture size, centered along the bottom edge.
                if (GUI.Button(new Rect(Screen.width *0.5f - w/2, Screen.height - h,w,h), string.Empty ,start)) {
                    StartCoroutine(showMap());
                }
            }
            else {
                GUI.DrawTexture(new Rect(Screen.width / 2f - map.width / 2f, Screen.height / 2f - map.height / 2f, map.width, map.height), map);
            }
        }
        if (GlobalSettings.isEnd) {
            float w = restart.normal.background.width;
            float h = restart.normal.background.height;

            if (GUI.Button(new Rect(Screen.width * 0.5f - w / 2,Screen.height * 0.8f  - h/2, w , h), string.Empty, restart)) {
                Application.LoadLevel(Application.loadedLevelName);
                GlobalSettings.isGameStarted = false;
                GlobalSettings.isEnd = false;
            }
        }   
    }

    /// <summary>
    /// After three seconds of map display, starts the game, copies the typed names into the players
    /// before their Init refreshes the name text, and starts the play timer.
    /// </summary>
    IEnumerator showMap() {
        isLoading = true;
        yield return new WaitForSeconds(3);
        GlobalSettings.isGameStarted = true;
        PlayerScript.player1.playerName = GlobalSettings.p1;
        PlayerScript.player2.playerName = GlobalSettings.p2;
        CameraPlayer.inst.Init();
        PlayerScript.player1.Init();
        PlayerScript.player2.Init();


    }


    bool isLoading;
}
