/*
 * Vote values, where NoKey marks that no direction is chosen or agreed.
 */
using UnityEngine;

public enum KeyVote{NoKey,Forward,Left,Right}
