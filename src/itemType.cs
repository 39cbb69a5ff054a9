/*
 * The kinds of items the game can use.
 */
using UnityEngine;

public enum ItemType{
	pokeball,
	potion,
	antidote
}
