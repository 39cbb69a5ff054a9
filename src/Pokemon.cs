/*
 * Holds one Pokemon's state: health, stats, level and experience, status, up to four attacks, and
 * the ultimana meter used by its ultimate attack. The constructor sets base values and, by exact
 * name match, assigns starting moves, cry, images and ultimate. attack_target runs a move through
 * Attack.execute_on_target and then awards ultimana. The debuff methods lower stats and record
 * each reduction, which clear_modifiers adds back. The constructor reads SoundEffects.S and
 * Main.S, and recover uses PlayerPokemonInfo.S, so those must exist first.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pokemon {
	public string poke_name = string.Empty;
	public int pokedex_ID;
	public Type type;

	public Status status;


	public AudioClip battle_cry;

	public Texture front_image;
	public Texture back_image;

	public int current_health;
	public int total_health;
	public int attack_stat;
	public int defense_stat;
	public int speed_stat;
	public int special_stat;

	/// <summary>
	/// Display copies of the stats. The debuff methods lower only the *_stat fields, so these keep
	/// the undebuffed numbers; within this class, only the constructor and level_up change them.
	/// </summary>
	public int attack_stat_show;
	public int defense_stat_show;
	public int speed_stat_show;
	public int special_stat_show;

	/// <summary>
	/// The fraction of the current stat removed by each attack or defense debuff.
	/// </summary>
	float buff_multiplier;
	int total_attack_debuffed_amt;
	public int total_defense_debuffed_amt;
	int total_accuracy_debuffed_amt;
	/// <summary>
	/// A third of the stat, floored. level_up recomputes these from the current stat, which may be
	/// debuffed at that moment.
	/// </summary>
	int attack_min;
	int defense_min;
	int accuracy_reduce_amt;
	int accuracy_min;
	public bool seeded;

	public int exp;
	public int exp_this_level;
	public int exp_to_next_level;
	public int level;
	float accuracy;
	float crit_chance;

	public bool fainted;

	public bool invincible;
	
	public Attack[] attacks = new Attack[4];
	public int attack_slots_num;
	public Dictionary<string, Attack> attack_dict;

	public string new_move_name;
	public bool new_move;

	//Battle Only
	public Attack ultimate_attack;
	/// <summary>
	/// Kept at 100 or below by add_ultimana. It is reset to 0 after an ultimate, by reset_ultimana,
	/// and by recover.
	/// </summary>
	public int ultimana;
	public int exhausted_count;

	public Pokemon(string new_name, int new_pokedex_ID, Type new_type, int new_total_health, int new_attack, int new_defense, int new_speed, int new_special, int new_level) {
		poke_name = new_name;
		pokedex_ID = new_pokedex_ID;
		type = new_type;

		total_health = new_total_health;
		current_health = new_total_health;
		attack_stat = new_attack;
		defense_stat = new_defense;
		speed_stat = new_speed;
		special_stat = new_special;

		level = new_level;

		attack_stat_show = attack_stat;
		defense_stat_show = defense_stat;
		speed_stat_show = speed_stat;
		special_stat_show = special_stat;

		exp = 0;
		exp_this_level = 0;

		// The first level needs 50 exp; each level_up multiplies this by 1.75 and floors it.
		exp_to_next_level = 50;
		
		accuracy = 90;

		fainted = false; 

		attack_slots_num = 4;

		buff_multiplier = 0.25f;
		crit_chance = 10.0f;

		// For example, attack 11 gives floor(3.67) = 3.
		attack_min = (int) Mathf.Floor(attack_stat/3.0f);
		defense_min = (int) Mathf.Floor(defense_stat/3.0f);
		accuracy_min = 20;
		accuracy_reduce_amt = 15;
		
		total_accuracy_debuffed_amt = 0;
		total_attack_debuffed_amt = 0;
		total_defense_debuffed_amt = 0;

		seeded = false;

		ultimana = 0;
		exhausted_count = 0;

		invincible = false;
		attack_dict = new Dictionary<string, Attack>();

		// Each Pokemon builds its own Attack objects, so PP spent by one never changes another's.
		Attack tackle = new Attack("Tackle", 40.0f, 35, 100.0f, true, Type.normal);
		Attack tail_whip = new Attack("Tail Whip", 0.0f, 30, 100.0f, false, Type.normal);
		Attack scratch = new Attack("Scratch", 40.0f, 35, 100.0f, true, Type.normal);
		Attack growl = new Attack("Growl", 0.0f, 40, 100.0f, false, Type.normal);
		Attack gust = new Attack("Gust", 40.0f, 35, 100.0f, true, Type.flying);

		float ult_power = 120f;
		
		Attack tidal_wave = new Attack("Tidal Wave", ult_power, 1, 100.0f, true, Type.water);
		Attack inferno = new Attack("Inferno", ult_power, 1, 100.0f, true, Type.fire);
		Attack leaf_storm = new Attack("Leaf Storm", ult_power, 1, 100.0f, true, Type.grass);
		Attack tornado = new Attack("Tornado", ult_power, 1, 100.0f, true, Type.flying);
		Attack hyper_claw = new Attack("Hyper Claw", ult_power, 1, 100.0f, true, Type.normal);

		// Name matching is exact and case-sensitive. Any other name leaves every attack slot empty
		// and ultimate_attack null.
		if (poke_name == "Bulbasaur") {
			attacks[0] = tackle;
			attacks[1] = growl;
			
			battle_cry = SoundEffects.S.bulbasaur;

			front_image = Main.S.bulbasaur_front;
			back_image = Main.S.bulbasaur_back;

			ultimate_attack = leaf_storm;
		}
		else if (poke_name == "Charmander") {
			attacks[0] = scratch;
			attacks[1] = growl;

			battle_cry = SoundEffects.S.charmander;

			front_image = Main.S.charmander_front;
			back_image = Main.S.charmander_back;

			ultimate_attack = inferno;
		}
		else if (poke_name == "Squirtle") {
			attacks[0] = tackle;
			attacks[1] = tail_whip;

			battle_cry = SoundEffects.S.squirtle;

			front_image = Main.S.squirtle_front;
			back_image = Main.S.squirtle_back;

			ultimate_attack = tidal_wave;
		}
		else if (poke_name == "Pidgey") {
			attacks[0] = gust;

			battle_cry = SoundEffects.S.pidgey;

			front_image = Main.S.pidgey_front;
			back_image = Main.S.pidgey_back;

			ultimate_attack = tornado;
		}
		else if (poke_name == "Rattata") {
			attacks[0] = tackle;
			attacks[1] = tail_whip;

			battle_cry = SoundEffects.S.rattata;

			front_image = Main.S.rattata_front;
			back_image = Main.S.rattata_back;

			ultimate_attack = hyper_claw;
		}
	}

	public void decrease_health(int amt) {
		current_health -= amt;
		// Health is clamped at 0 and fainted is set; only recover clears fainted.
		if (current_health <= 0) {
			current_health = 0;
			fainted = true;
		}
	}

	/// <summary>
	/// Grass takes a tenth of its max health and is flagged super effective, fire and water take 1
	/// and are flagged not very effective, others take a sixteenth.
	/// </summary>
	public void burn(ref bool super_effective, ref bool not_very_effective) {
		// Integer division applies: 45 max health gives grass a loss of 4 and other types a loss
		// of 2, and below 16 max health the other types lose 0.
		super_effective = false;
		not_very_effective = false;
		if (type == Type.grass) {
			super_effective = true;
			decrease_health(total_health/10);
		}
		else if (type == Type.fire || type == Type.water) {
			not_very_effective = true;
			decrease_health(1);
		}
		else {
			decrease_health(total_health/16);
		}
	}

	public bool check_level_up() {
		// Compares only this level's exp, so one large gain can cover several levels. Each
		// level_up consumes one threshold.
		if (exp_this_level >= exp_to_next_level) {
			return true;
		}
		return false;
	}

	public void increase_health(int amt) {
		current_health += amt;
		if (current_health > total_health) {
			current_health = total_health;
		}
	}

	public void gain_exp(int amt) {
		exp += amt ;
		exp_this_level += amt;
	}

	public void level_up() {
		level += 1;
		// Leftover exp carries over: 60 against a threshold of 50 leaves 10, and the next
		// threshold becomes floor(50 * 1.75) = 87.
		int overflow = exp_this_level - exp_to_next_level;
		exp_this_level = overflow;
		exp_to_next_level = (int) Mathf.Floor(exp_to_next_level * 1.75f);
		
		// new_move and new_move_name report whether a move was learned at this level. The new move
		// overwrites a fixed slot whatever that slot held.
		new_move = false;
		
		attack_min = (int) Mathf.Floor(attack_stat/3.0f);
		defense_min = (int) Mathf.Floor(defense_stat/3.0f);
		if (level == 5 && poke_name == "Pidgey") {
			Attack sand_attack = new Attack("Sand Attack", 0.0f, 15, 100.0f, false, Type.normal);
			attacks[1] = sand_attack;
			new_move_name = "Sand Attack";
			new_move = true;
		}
		if (level == 8 && poke_name == "Squirtle") {
			Attack bubble = new Attack("Bubble", 20.0f, 25, 100.0f, true, Type.water);
			attacks[2] = bubble;
			new_move_name = "Bubble";
			new_move = true;
		}
		if (level == 7) {
			if (poke_name == "Charmander") {
				Attack ember = new Attack("Ember", 40.0f, 25, 100.0f, true, Type.fire);
				attacks[2] = ember;
				new_move_name = "Ember";
				new_move = true;
			}
			else if (poke_name == "Bulbasaur") {
				Attack leech_seed = new Attack("Leech Seed", 0.0f, 10, 90.0f, false, Type.grass);
				attacks[2] = leech_seed;
				new_move_name = "Leech Seed";
				new_move = true;
			}
		}
		// Each level adds 1 to every stat and to its shown copy, and 2 to both current and max
		// health.
		attack_stat += 1;
		defense_stat += 1;
		speed_stat += 1;
		special_stat += 1;
		attack_stat_show +=1;
		defense_stat_show +=1;
		speed_stat_show +=1;
		special_stat_show +=1;
		current_health += 2;
		total_health += 2;
	}
	/// <summary>
	/// Grass targets lose 3 instead of 1. The user heals as much, up to its max.
	/// </summary>
	public void leech_health(Pokemon target) {
		int amt = 1;
		if (target.type == Type.grass) {
			amt = 3;
		}
		increase_health(amt);
		// The target is lowered directly rather than through decrease_health, using the same clamp
		// and faint rule.
		target.current_health -= amt;
		if (target.current_health <= 0) {
			target.current_health = 0;
			target.fainted = true;
		}
	}

	public void add_status_effect(Status new_status) {
		status = new_status;
	}

	/// <summary>
	/// Results return through the ref flags, which execute_on_target sets. A normal move uses the
	/// chosen slot; an ultimate uses ultimate_attack and then empties ultimana.
	/// </summary>
	public void attack_target(Pokemon target, int attack_slot, ref bool hit, ref bool crit_hit, ref bool super_effective, 
							  ref bool not_very_effective, ref bool not_enough_pp, ref bool debuff_attack, ref bool debuff_defense, 
							  ref bool debuff_accuracy, ref bool leech_seed, ref bool burned, bool enemy_attacking, bool ultimate) {
		if (!ultimate) {
			Debug.Log(poke_name + " attack = " + attack_stat);
			Debug.Log(poke_name + " defense = " + defense_stat);
			Debug.Log(poke_name + "accuracy = " + accuracy);

			attacks[attack_slot].execute_on_target(this, target, attack_stat, accuracy, crit_chance, ref hit, ref crit_hit, 
												   ref super_effective, ref not_very_effective, ref not_enough_pp, 
												   ref debuff_attack, ref debuff_defense, ref debuff_accuracy, ref leech_seed, 
												   ref burned, enemy_attacking, false);
			
			// A hit that lowers attack or accuracy gives 45 ultimana, a defense debuff gives 45
			// even without a hit check, and any other hit gives 15. Except in the defense case,
			// the user also gains 5 per level the target is above it, unless the user is
			// BattleMain's player Pokemon. For example, a level 3 enemy landing a plain hit on a
			// level 5 player gains 15 + 10 = 25.
			if ((debuff_attack || debuff_accuracy) && hit) {
				add_ultimana(45);
				int level_incentive = target.level - level;
				if (level_incentive < 1 || BattleMain.S.playerPokemon == this) {
					level_incentive = 0;
				}
				add_ultimana(5 * level_incentive);
			}
			else if (debuff_defense) {
				add_ultimana(45);
			}
			else if (hit) {
				add_ultimana(15);
				int level_incentive = target.level - level;
				if (level_incentive < 1 || BattleMain.S.playerPokemon == this) {
					level_incentive = 0;
				}
				add_ultimana(5 * level_incentive);
			}
		}
		else {
			ultimate_attack.execute_on_target(this, target, attack_stat, accuracy, crit_chance, ref hit, ref crit_hit, 
												   ref super_effective, ref not_very_effective, ref not_enough_pp, 
												   ref debuff_attack, ref debuff_defense, ref debuff_accuracy, ref leech_seed, 
												   ref burned, enemy_attacking, true);
			// Emptied whatever the ultimate's outcome.
			ultimana = 0;
		}
	}

	public Type get_attack_type_from_attack_slot(int attack_slot) {
		return attacks[attack_slot].get_attack_type();
	}

	public int get_current_pp_from_attack_slot(int attack_slot) {
		return attacks[attack_slot].get_current_PP();
	}
	public int get_total_pp_from_attack_slot(int attack_slot) {
		return attacks[attack_slot].get_total_PP();
	}

	/// <summary>
	/// Undoes attack, defense and accuracy debuffs.
	/// </summary>
	public void clear_modifiers() {
		Debug.Log("total_defense debuffed = " + total_defense_debuffed_amt);

		// Restores exactly what the debuffs removed, because each debuff adds its amount to these
		// totals.
		attack_stat += total_attack_debuffed_amt;
		defense_stat += total_defense_debuffed_amt;
		accuracy += total_accuracy_debuffed_amt;

		total_attack_debuffed_amt = 0;
		total_defense_debuffed_amt = 0;
		total_accuracy_debuffed_amt = 0;
	}

	public void debuff_attack() {
		// Takes 25% of the current value, floored, and checks the minimum against the value before
		// lowering. Starting at 20 with a minimum of 6, the stat goes 20, 15, 12, 9, 7, 6, 5, then
		// stops.
		int debuff = (int) Mathf.Floor(buff_multiplier*attack_stat);
		if (attack_stat >= attack_min) {
			total_attack_debuffed_amt += debuff;
			attack_stat -= debuff;
		}
	}

	public void debuff_defense() {
		int debuff = (int) Mathf.Floor(buff_multiplier*defense_stat);
		if (defense_stat >= defense_min) {
			total_defense_debuffed_amt += debuff;
			defense_stat -= debuff;
		}
	}

	public void debuff_accuracy() {
		// At the starting accuracy of 90, five uses give 75, 60, 45, 30, 15, and then 15 is under
		// 20, so it stops.
		if (accuracy >= accuracy_min) {
			accuracy -= accuracy_reduce_amt;
			total_accuracy_debuffed_amt += accuracy_reduce_amt;
		}
	}

	public void burned() {
		status = Status.burned;
	}

	public void reset_ultimana() {
		ultimana = 0;
	}

	public void add_ultimana(int amt) {
		ultimana += amt;
		if (ultimana > 100) {
			ultimana = 100;
		}
	}

	/// <summary>
	/// Fully heals health, restores PP for every filled slot, and clears fainted, status and
	/// ultimana, then empties the on-screen mana bar. Stat debuffs are left for clear_modifiers.
	/// </summary>
	public void recover() {
		current_health = total_health;
		for (int i = 0; i < attack_slots_num; i++) {
			if (attacks[i] != null) {
				attacks[i].pp_current = attacks[i].pp_total;
			}
		}
		fainted = false;
		status = Status.normal;
		ultimana = 0;
		PlayerPokemonInfo.S.ResetManaBar();
	}
}
