/*
 * Status conditions that a Pokemon can have.
 */
using UnityEngine;

public enum Status{
	normal,
	sleeping,
	poisoned,
	burned	
}
