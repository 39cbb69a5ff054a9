/*
 * The elemental types that are assigned to Pokemon.
 */
using UnityEngine;

public enum Type{
	water,
	grass,
	fire,
	electric,
	flying,
	normal
}
