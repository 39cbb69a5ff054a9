using UnityEngine;

/// <summary>
/// One move a creature knows, with its power, PP and accuracy, and whether it deals damage or
/// applies a debuff.
/// </summary>
public class Attack {

	public string attack_name;

	public float power_value;

	public int pp_total;
	public int pp_current;

	private float attack_accuracy; // % to hit target

	private Type attack_type;
	private bool damage_attack; // if not, then it is a debuff 

	public Attack(string new_attack_name, float new_power_value, int new_pp, float new_accuracy, bool new_damage_attack, Type new_type)
	{
		attack_name = new_attack_name;
		power_value = new_power_value;
		pp_total = new_pp;
		pp_current = new_pp;
		attack_accuracy = new_accuracy;
		attack_type = new_type;
		damage_attack = new_damage_attack;
	}

	/// <summary>
	/// All ref flags are reset first so the caller can read them as this attack's outcome, even on
	/// an early return.
	/// </summary>
	public void execute_on_target(Pokemon attacker, Pokemon target, int attack_value, float poke_accuracy, float crit_chance, 
		ref bool hit, ref bool crit_hit, ref bool super_effective, ref bool not_very_effective, 
		ref bool not_enough_pp, ref bool debuff_attack, ref bool debuff_defense, ref bool debuff_accuracy, 
		ref bool leech_seed, ref bool burned, bool enemy_attacking, bool ultimate) {

		hit = false;
		crit_hit = false;
		super_effective = false;
		not_very_effective = false;
		not_enough_pp = false;
		debuff_attack = false;
		debuff_defense = false;
		debuff_accuracy = false;
		leech_seed = false;
		burned = false;

		// the enemy can use a move with no pp left
		if (!enemy_attacking && pp_current == 0) {
			not_enough_pp = true;
			return;
		}
			
		// Both rolls are 1..100 inclusive and must not exceed the creature's accuracy and the
		// move's own accuracy.
		int hit_random = UnityEngine.Random.Range(1, 101);
		int attack_random = UnityEngine.Random.Range(1, 101);
		// Ultimate attacks spend no PP and always hit.
		if (!ultimate) {
			// PP is spent before the hit rolls, so a miss still costs a use.
			pp_current--;
			if (hit_random > poke_accuracy) {
				return;
			}
			if (attack_random > attack_accuracy) {
				return;
			}
		}
	
		hit = true;

		SoundEffects.S.source.clip = SoundEffects.S.attack;
		SoundEffects.S.source.Play ();

		if (attack_type == Type.fire) {
			int burn_random = UnityEngine.Random.Range (1, 101);
			// Rolls of 90..100 burn, about an 11% chance, and fire-type targets are never burned.
			if (burn_random > 89 && target.type != Type.fire) {
				target.burned ();
				burned = true;
			}
		}

		if (damage_attack) {
			float attacker_power = attacker.attack_stat;
			float target_defense = target.defense_stat;
			if (ultimate) {
				// Ultimate attacks add back the defense lost to debuffs, so debuffs don't raise
				// ultimate damage.
				target_defense += target.total_defense_debuffed_amt;
			}
			// Example: power 40, attack 10, defense 5 gives floor(4 * 2) = 8.
			int base_damage = (int) UnityEngine.Mathf.Floor((power_value / 10) * (attacker_power / target_defense));
			UnityEngine.Debug.Log ("base_damage = " + base_damage);
			int damage = base_damage;

			int crit_random = UnityEngine.Random.Range(1, 101);

			// try to account for super effective or not very effective attacks
			if (is_super_effective (attack_type, target.type)) {
				super_effective = true;
				damage = UnityEngine.Mathf.CeilToInt (((float) base_damage) * 2);
				super_effective = true;
			} else if (is_not_very_effective (attack_type, target.type)) {
				not_very_effective = true;
				damage = UnityEngine.Mathf.FloorToInt (base_damage / 1.5f);
			}

			// A crit multiplies the damage as it stands. With base 8, super effective gives 16, and a
			// crit then 24.
			if (crit_random <= crit_chance) {
				crit_hit = true;
				damage = UnityEngine.Mathf.CeilToInt (damage * 1.5f);
			} 

			// Runs after the multipliers, so weak and floored hits still deal 2.
			if (damage < 2) {
				// minimum damage is 2
				damage = 2;
			}

			// Example: total health 45 gives ceil(27.0) = 27.
			int ultimate_min_damage = (int) UnityEngine.Mathf.Ceil (target.total_health * 0.6f);
			if (ultimate && damage < ultimate_min_damage) {
				// ultimate attacks deal at least 60% of the target's total health
				damage = ultimate_min_damage;
			}

			UnityEngine.Debug.Log ("damage = " + damage);
			// always check if target is invincible before damaging
			if (!target.invincible) {
				target.decrease_health (damage);
			}
		}
		else {
			// debuffs!
			if (attack_name == "Tail Whip") {
				target.debuff_defense ();
				debuff_defense = true;
			} else if (attack_name == "Growl") {
				target.debuff_attack ();
				debuff_attack = true;
			} else if (attack_name == "Leech Seed") {
				target.seeded = true;
				leech_seed = true;
			} else if (attack_name == "Sand Attack") {
				target.debuff_accuracy ();
				debuff_accuracy = true;
			}

		}

	}

	// attempts to determine if an attack type is super effective against the target's type
	private bool is_super_effective(Type attack_type, Type target_type) {
		if (attack_type == Type.normal && target_type == Type.fire) {
			return true;
		} else if (attack_type == Type.grass && target_type == Type.normal) {
			return true;
		} else if (attack_type == Type.fire && target_type == Type.grass) {
			return true;
		} else if (attack_type == Type.electric && target_type == Type.normal) {
			return true;
		} 

		return false;
	}

	// attempts to determine if an attack type is not very effective against the target's type
	private bool is_not_very_effective(Type attack_type, Type target_type) {
		if (attack_type == Type.normal && (target_type == Type.normal || target_type == Type.grass)) {
			return true;
		} else if (attack_type == Type.grass && (target_type == Type.grass || target_type == Type.fire)) {
			return true;
		} else if (attack_type == Type.fire && (target_type == Type.fire || target_type == Type.normal)) {
			return true;
		} else if (attack_type == Type.electric && (target_type == Type.electric || target_type == Type.grass)) {
			return true;
		} 

		return false;
	}

	public Type get_attack_type() {
		return attack_type;
	}

	public int get_current_PP() {
		return pp_current;
	}

	public int get_total_PP() {
		return pp_total;
	}
}
