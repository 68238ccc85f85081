/*
 * Drives the two players: lane steps, slides, and voting on a junction direction while movement is
 * halted. The first Awake becomes player1 and the next becomes player2. The static key and
 * canMove, and both players' vote fields, are shared with the junction script, which reads key and
 * reopens movement. A vote becomes key only when both players match; a mismatch shows a countdown
 * and then clears both votes.
 */
using UnityEngine;
using System.Collections;

public class PlayerScript : MonoBehaviour {
    public string playerName;
	public KeyCode left,right,forward,down;
	[HideInInspector]
	public static bool canMove = true;
	
	public static KeyVote key;



    public bool hasVoted;
    protected KeyVote voteKey;

    public TextMesh playerNameMesh;

	
	float speed = 1;
	float defZPos;

    protected float timer;

	protected Vector3 moveVec = Vector3.zero;
	protected Vector3 preVec = Vector3.zero;
	
	[HideInInspector]
	public static PlayerScript player1,player2;
	[HideInInspector]
	public static bool onSwitch;
	
	int moveSpaceMult = 2;

    float wTime;
    public bool isWaitingToVote;

    void Awake() {
        if (player1 == null) player1 = this;
        else player2 = this;

        playerNameMesh.text = playerName;
		defZPos = transform.localPosition.z;
		moveVec = transform.localPosition;
		capsule = gameObject.GetComponent<CapsuleCollider>();
    }

    public void Init() {
        playerNameMesh.text = playerName;
    }

	void Update () {
        if (!GlobalSettings.isGameStarted) {
            return;
        }
        if (GlobalSettings.isEnd) {
            inGameGUI.inst.info.text =  CameraPlayer.inst.GetPlayTime() + " Saniyede Kazandın!";
            return;
        }
        // While either player waits, the retry countdown text stays.
        bool waiting = player1.isWaitingToVote || player2.isWaitingToVote;
        // While halted with no countdown running, the info text shows a fixed prompt; otherwise
        // any leftover text is cleared.
        if (!canMove && !waiting)
        {
            inGameGUI.inst.info.text = "Yönü seçin!";
        }
        else if (inGameGUI.inst.info.text != string.Empty && !waiting)
        {
            inGameGUI.inst.info.text = string.Empty;
        }

        if (Input.GetKeyDown(left)) {
            if (!canMove) {
                Vote(KeyVote.Left);
            }
            else
            if (moveVec.x > -4f) {
                AddToMove(Vector3.left * moveSpaceMult);
            }
        }
        if (Input.GetKeyDown(right)) {
            if (!canMove) {
                Vote(KeyVote.Right);
            }
            else
                if (moveVec.x < 4f) {
                    AddToMove(Vector3.right * moveSpaceMult);
                }
        }

        // isSliding blocks new slides and idle or run crossfades until the slide ends.
        if (Input.GetKeyDown(down) && !isSliding) {
            StartCoroutine(Slide());
           
        }
        else if (!canMove && !isSliding) {
            gameObject.animation.CrossFade("idle");
        }
        else if(!isSliding){
            gameObject.animation.CrossFade("run");
        }


		if(!canMove) {
            if (Input.GetKeyDown(forward))Vote(KeyVote.Forward);
            
			
		}


        if (!canMove) return;


        // The lerp restarts from the current position each frame while timer climbs, so the step
        // eases out, then snaps to the target once timer reaches 1.
        if (timer < 1) {
            timer += Time.fixedDeltaTime * speed;
            transform.localPosition = Vector3.Lerp(transform.localPosition, moveVec, timer);
        }
        else transform.localPosition = moveVec;
        keepApartFromOtherPlayer();

        
	}

    bool isSliding = false;
    IEnumerator Slide() {
        isSliding = true;
        gameObject.animation.CrossFade("slide");
        // Halves the capsule height and lowers its center for 1.11 seconds, then restores height 2
        // and center 1.
        capsule.height = 1;
        capsule.center = new Vector3(0, 0.5f, 0);
        yield return new WaitForSeconds(1.11f);
        gameObject.animation.CrossFade("run");
        capsule.height = 2;
        capsule.center = new Vector3(0, 1, 0);
        isSliding = false;


    }

	
	void Vote(KeyVote v){
        // Only a player's first vote per round counts, until the votes are cleared.
        if (hasVoted) return;
        hasVoted = true;
		voteKey = v;
		
		// Matching votes become the shared key and reset both players; the first voter cannot
		// match, since the other voteKey is still NoKey.
		if(player1.voteKey == player2.voteKey) {
			key = v;
			player1.voteKey = player2.voteKey = KeyVote.NoKey;
            player1.hasVoted = player2.hasVoted = false;
		}
        else if(player1.hasVoted && player2.hasVoted && !isWaitingToVote)StartCoroutine(waitToReVote());
		
	}
    /// <summary>
    /// Counts down 2.5 seconds on the info text, then clears both votes. isWaitingToVote keeps a
    /// second countdown from starting and keeps Update from overwriting the text.
    /// </summary>
    IEnumerator waitToReVote() {
        isWaitingToVote = true;
        float wTm = 2.5f;
        while (wTm > 0) {
            inGameGUI.inst.info.text ="Aynı tarafa gitmelisiniz\nTekrar oylamak için : " + wTm.ToString("0.00");
            wTm -= Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }

        player1.voteKey = player2.voteKey = KeyVote.NoKey;
        player1.hasVoted = player2.hasVoted = false;
        
        isWaitingToVote = false;

    
    }

	/// <summary>
	/// Equal lane and depth targets push the other player back 0.5 and this one forward 0.5,
	/// leaving them 1 apart; once lanes differ, depth returns to defZPos with the lerp restarted at
	/// 0.25.
	/// </summary>
	void keepApartFromOtherPlayer(){
		if(player1.moveVec.x == player2.moveVec.x){
			if(player1.moveVec.z == player2.moveVec.z){
                ((this == player1) ? player2 : player1).AddToMove(Vector3.back * 0.5f);
                ((this == player1) ? player1 : player2).AddToMove(Vector3.forward * 0.5f);
			}
		}else{	
			if(transform.localPosition.z != defZPos){
				moveVec = new Vector3(moveVec.x,moveVec.y,defZPos);
				timer = 0.25f;
			}
		}
	}

    protected void AddToMove(Vector3 add) {
        timer = 0;
        preVec = transform.localPosition;
        moveVec += add;
    }

    CapsuleCollider capsule;
    /// <summary>
    /// An obstacle reloads the scene and clears both flags, bringing back the pre-start screen; the
    /// end trigger records the end time for GetPlayTime.
    /// </summary>
    void OnTriggerEnter(Collider c) {
        if (c.tag == "obst") {
            Application.LoadLevel(Application.loadedLevelName);
            GlobalSettings.isGameStarted = false;
            GlobalSettings.isEnd = false;
        }
        if (c.tag == "GameEnd") {
            Debug.Log("the end");
            GlobalSettings.isEnd = true;
            CameraPlayer.inst.End();
        }
    }
	
}
