/*
 * Each tile kind is backed by a character code for map data.
 */
using UnityEngine;

public enum TileType{
	immovable = 'I',
	door = 'D',
	sign = 'S',
	water = 'W',
	longGrass = 'G',
	ledge = 'L',
	open = 'O',
	tree = 'T'
}
