/*
 * Four facing directions, ordered down, left, up, right.
 */
using UnityEngine;

public enum Direction{
	down,
	left,
	up,
	right
}
