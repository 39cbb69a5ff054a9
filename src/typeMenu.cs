/*
 * Options for each game menu and for whose turn it is in battle, where each value's position is
 * its position in the menu.
 */
using UnityEngine;

public enum menuItem{
	pokedex,
	pokemon,
	item,
	player,
	save,
	option,
	exit
}

public enum battleActionMenuItem{
	fight,
	item,
	pokemon,
	run
}

public enum battlePokemonSwitchMenuItem{
	pokemonswitch,
	stats,
	cancel
}

public enum battleAttackMenuItem{
	attack0,
	attack1,
	attack2,
	attack3
}

public enum battleTurn{
	player,
	enemy
}
