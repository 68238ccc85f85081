/*
 * Lists a junction's exits, each a tunnel, direction and rotation multiplier, and finds exits by
 * direction with a linear scan.
 */
using UnityEngine;
using System;

[Serializable]
public class SwitchStruct {
	public GameObject tunnel;
	public KeyVote dir;
	public int rotMult;
}

public class switchScript : MonoBehaviour {
	
	
	
	public SwitchStruct[] objects;
	
	
	public bool HasDir(KeyVote kv) {
		foreach (SwitchStruct k in objects) {
			if (k.dir == kv)return true;
		}
		return false;
	}


	public SwitchStruct getStruct(KeyVote kv){
		foreach (SwitchStruct k in objects) {
			if (k.dir == kv)	return k; 
		}
		return null;
	}
	
}
