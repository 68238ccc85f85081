/*
 * Steers the camera rig through junctions. Trigger entries store the current switch and detect
 * both center markers, which halts player movement, and a switch with one exit picks that exit at
 * once. Otherwise FixedUpdate waits for an agreed key naming an existing exit, with isMov blocking
 * a second run. MoveCamera then rotates and recenters the parent transform for a turn, waits for
 * both, clears the votes and resumes movement.
 */
using UnityEngine;
using System.Collections;

public class MidCollider : MonoBehaviour {

	public switchScript sw;

	SwitchStruct exit = null;

	bool hitCenter1,hitCenter2,isMov;
	bool isRot,isPos;
	float lastJunctionTime;

	GUIStyle gs;

	void FixedUpdate(){
		if(PlayerScript.key != KeyVote.NoKey   && !isMov   &&  sw.HasDir(PlayerScript.key)){
			StartCoroutine(MoveCamera());		
		}
	}

	IEnumerator MoveCamera(){
		exit = sw.getStruct(PlayerScript.key);

		isMov = true;

		if(PlayerScript.key != KeyVote.Forward){
			StartCoroutine(mvRot());
			StartCoroutine(mvPos());
			
			while(isRot || isPos)yield return new WaitForEndOfFrame();
		}
		yield return new WaitForEndOfFrame();
		PlayerScript.player1.hasVoted = PlayerScript.player2.hasVoted = false;	
		PlayerScript.key = KeyVote.NoKey;
		PlayerScript.canMove = true;
		isMov = false;
		exit = null;
	}
	IEnumerator mvRot(){
		isRot = true;

		Vector3 tunnelAngles = exit.tunnel.transform.rotation.eulerAngles;
		Vector3 TargetDir = new Vector3(tunnelAngles.x,tunnelAngles.y * exit.rotMult,tunnelAngles.z);
		Vector3 rot = transform.parent.rotation.eulerAngles;
		
		// A tunnel with no rotation gives a zero target, so the turn is 90 degrees times rotMult
		// from the current yaw; for example, yaw 0 with rotMult 1 targets 90.
		if(TargetDir == Vector3.zero){
			TargetDir = new Vector3(0,rot.y + 90 * exit.rotMult,0);
		}
		else if(TargetDir .y == 0 && rot.y > 180){
			TargetDir.y = 360;
		}
		
		float t = 0;
		while(t<1){
			t+=Time.fixedDeltaTime;
			transform.parent.rotation = Quaternion.Euler(Vector3.Lerp(rot,TargetDir,t));
			yield return new WaitForEndOfFrame();
		}
		transform.parent.rotation = Quaternion.Euler(TargetDir);

		isRot = false;
	}
	IEnumerator mvPos(){
		isPos = true;

		Transform center = sw.transform.parent.FindChild("center");
		Vector3 goPos = new Vector3(center.position.x,transform.parent.position.y,center.position.z);

		float t = 0;
		while(t<1) {
			t+=Time.fixedDeltaTime;
			transform.parent.position = Vector3.Lerp(transform.parent.position,goPos,t);
			yield return new WaitForEndOfFrame();
		}

		transform.parent.position = goPos;


		isPos = false;
	} 

	void OnTriggerEnter(Collider c){
		if(c.tag == "Switch"){
			sw = c.gameObject.GetComponent<switchScript>();
		}
		
		if(c.name == "center1")hitCenter1 = true;
		else if(c.name == "center2")hitCenter2 = true;
		else hitCenter1 = hitCenter2 = false;




		// Both markers must be hit with no other trigger between them, and a junction fires at
		// most once per two seconds.
		if(hitCenter1 && hitCenter2 && lastJunctionTime + 2 < Time.fixedTime){
			lastJunctionTime = Time.fixedTime;
			hitCenter1 = hitCenter2 = false;
			PlayerScript.canMove = false;

			if(sw.objects.Length < 2){
				PlayerScript.player1.hasVoted = PlayerScript.player2.hasVoted = true;
				PlayerScript.key = sw.objects[0].dir;
				StartCoroutine(MoveCamera());
			}
		}
	}



}
