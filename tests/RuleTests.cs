/*
 * Checks game rules in two ways: direct calls on Pokemon and Attack objects, which test damage,
 * PP, debuffs, burn, leech seed and levels, and full battles driven through the Game base class.
 * The battle tests use Give, WildBattle, Keys and KeysUntil, then read dialog lines from the
 * returned text and state from the BattleMain.S and Main.S singletons. The private fields accuracy
 * and enemyStrategy are reached by reflection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on: damage, PP, debuffs, burn and leech seed, levels, the catch roll and the enemy's moves.</summary>
public class RuleTests : Game {
    /// <summary>
    /// Only type, attack, defense and health vary; the name, level 1 and the last three stats of 5
    /// are fixed, so expected numbers depend on just these inputs.
    /// </summary>
    static Pokemon Creature(Type type, int attack, int defense, int health = 40) {
        return new Pokemon("Dummy", 1, type, health, attack, defense, 5, 5, 5);
    }

    /// <summary>
    /// PP starts at 35, which is why one use leaves the 34 asserted later.
    /// </summary>
    static Attack Tackle() { return new Attack("Tackle", 40f, 35, 100f, true, Type.normal); }

    /// <summary>The damage one move deals; the creature's own accuracy never misses.</summary>
    static int Damage(Attack move, Pokemon attacker, Pokemon target, float crit_chance = 0f, bool ultimate = false) {
        // All outcome flags are thrown away; only the health lost is returned.
        bool hit = false, crit = false, super = false, weak = false, pp = false, atk = false, def = false, acc = false, seed = false, burn = false;
        int before = target.current_health;
        // The false argument marks a non-enemy user, which the PP test shows makes zero PP block
        // the move.
        move.execute_on_target(attacker, target, attacker.attack_stat, 100f, crit_chance, ref hit, ref crit, ref super, ref weak, ref pp,
            ref atk, ref def, ref acc, ref seed, ref burn, false, ultimate);
        return before - target.current_health;
    }

    /// <summary>
    /// GetField returns null if the field is renamed, so this then throws a NullReferenceException
    /// when the test runs.
    /// </summary>
    static float Accuracy(Pokemon p) {
        return (float)typeof(Pokemon).GetField("accuracy", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(p);
    }

    [Fact]
    public void Damage_follows_power_attack_defense_type_crits_and_the_minimums() {
        Pokemon attacker = Creature(Type.normal, 10, 5);
        // The attacker and defense 5 stay the same, yet a water target takes 8, fire takes 16 and
        // normal takes 5, so the target's type alone changes the result.
        Assert.Equal(8, Damage(Tackle(), attacker, Creature(Type.water, 5, 5)));
        Assert.Equal(16, Damage(Tackle(), attacker, Creature(Type.fire, 5, 5)));
        Assert.Equal(5, Damage(Tackle(), attacker, Creature(Type.normal, 5, 5)));
        // A crit chance of 100 makes every hit a crit, turning 8 into 12 and 16 into 24, a factor
        // of 1.5.
        Assert.Equal(12, Damage(Tackle(), attacker, Creature(Type.water, 5, 5), 100f));
        Assert.Equal(24, Damage(Tackle(), attacker, Creature(Type.fire, 5, 5), 100f));
        // Attack 1 against defense 50 still deals 2, the minimum this test pins.
        Assert.Equal(2, Damage(Tackle(), Creature(Type.normal, 1, 5), Creature(Type.water, 5, 50)));
        Attack tidal_wave = new Attack("Tidal Wave", 120f, 1, 100f, true, Type.water);
        // The ultimate flag is passed and the range allows 60 or 61; PP staying at 1 shows an
        // ultimate use spends none.
        Assert.InRange(Damage(tidal_wave, Creature(Type.water, 1, 5), Creature(Type.normal, 5, 50, 100), 0f, true), 60, 61);
        Assert.Equal(1, tidal_wave.pp_current);
        Pokemon invincible = Creature(Type.fire, 5, 5);
        invincible.invincible = true;
        Assert.Equal(0, Damage(Tackle(), attacker, invincible));
    }

    [Fact]
    public void PP_is_spent_even_on_a_miss_and_only_the_enemy_may_attack_without_it() {
        bool hit = false, crit = false, super = false, weak = false, not_enough_pp = false, atk = false, def = false, acc = false, seed = false, burn = false;
        Attack move = Tackle();
        Pokemon target = Creature(Type.water, 5, 5);
        // Accuracy 0 forces a miss, yet PP still drops from 35 to 34.
        move.execute_on_target(Creature(Type.normal, 10, 5), target, 10, 0f, 0f, ref hit, ref crit, ref super, ref weak, ref not_enough_pp,
            ref atk, ref def, ref acc, ref seed, ref burn, false, false);
        Assert.False(hit);
        Assert.Equal(34, move.pp_current);
        // At zero PP, even with accuracy 100, the move is refused and the target stays at 40.
        move.pp_current = 0;
        move.execute_on_target(Creature(Type.normal, 10, 5), target, 10, 100f, 0f, ref hit, ref crit, ref super, ref weak, ref not_enough_pp,
            ref atk, ref def, ref acc, ref seed, ref burn, false, false);
        Assert.True(not_enough_pp);
        Assert.Equal(40, target.current_health);
        // The true flag lets the same zero-PP move land for 8, taking 40 to 32.
        move.execute_on_target(Creature(Type.normal, 10, 5), target, 10, 100f, 0f, ref hit, ref crit, ref super, ref weak, ref not_enough_pp,
            ref atk, ref def, ref acc, ref seed, ref burn, true, false);
        Assert.False(not_enough_pp);
        Assert.Equal(32, target.current_health);
    }

    [Fact]
    public void In_battle_no_PP_asks_again_and_the_enemy_attacks_at_zero_PP() {
        Pokemon fighter = Give("Squirtle", 5);
        Keys("I A");
        WildBattle();
        // Both the player's first move and every enemy move are set to zero PP.
        fighter.attacks[0].pp_current = 0;
        Attack[] enemy_moves = BattleMain.S.enemyPokemon.attacks.Where(a => a != null).ToArray();
        foreach (Attack a in enemy_moves) {
            a.pp_current = 0;
        }
        // Choosing the empty move shows the refusal and gives the turn back rather than ending it.
        string shown = Keys("A A") + Keys("wait*5");
        Assert.Contains("BattleDialog: Not enough PP!", shown);
        // DownArrow selects the second move; A is then pressed until the action menu reappears,
        // marking the end of the turn.
        shown = Keys("A DownArrow A") + KeysUntil("A", () => BattleActionMenu.S.gameObject.activeSelf);
        Assert.Contains("BattleDialog: Squirtle used Tail Whip!", shown);
        // All enemy moves began at 0, so a sum of -1 means the enemy used exactly one move and its
        // PP went below zero.
        Assert.Equal(-1, enemy_moves.Sum(a => a.pp_current));
    }

    [Fact]
    public void Debuffs_cut_a_quarter_until_the_minimum_and_clear_at_a_battle_start() {
        Pokemon p = Creature(Type.normal, 12, 12);
        // A quarter of 12 is cut, leaving 9.
        p.debuff_attack();
        Assert.Equal(9, p.attack_stat);
        for (int i = 0; i < 10; i++) {
            p.debuff_attack();
            p.debuff_defense();
            p.debuff_accuracy();
        }
        // Ten more rounds stop at floors of 3 for attack and defense and 15 for accuracy;
        // clear_modifiers restores 12 and 90.
        Assert.Equal(3, p.attack_stat);
        Assert.Equal(3, p.defense_stat);
        Assert.Equal(15f, Accuracy(p));
        p.clear_modifiers();
        Assert.Equal(12, p.attack_stat);
        Assert.Equal(12, p.defense_stat);
        Assert.Equal(90f, Accuracy(p));
    }

    [Fact]
    public void Burn_hurts_by_type_and_can_faint_and_leech_seed_drains_grass_harder() {
        bool super = false, weak = false;
        Pokemon grass = Creature(Type.grass, 5, 5, 40);
        // super and weak are shared across calls, so the false after the fire burn shows burn
        // writes the flag each time.
        grass.burn(ref super, ref weak);
        Assert.Equal(36, grass.current_health);
        Assert.True(super);
        Pokemon fire = Creature(Type.fire, 5, 5, 40);
        fire.burn(ref super, ref weak);
        Assert.Equal(39, fire.current_health);
        Assert.False(super);
        Pokemon normal = Creature(Type.normal, 5, 5, 40);
        normal.burn(ref super, ref weak);
        // Burn costs grass 4, fire 1 and normal 2 out of 40.
        Assert.Equal(38, normal.current_health);
        normal.current_health = 1;
        // At 1 health a burn stops at 0, not below, and sets fainted.
        normal.burn(ref super, ref weak);
        Assert.Equal(0, normal.current_health);
        Assert.True(normal.fainted);

        Pokemon user = Creature(Type.grass, 5, 5, 20);
        user.current_health = 19;
        Pokemon seeded = Creature(Type.grass, 5, 5, 20);
        // The grass target loses 3 while the user, one short, ends at its maximum of 20.
        user.leech_health(seeded);
        Assert.Equal(20, user.current_health);
        Assert.Equal(17, seeded.current_health);
        user.leech_health(fire);
        // The fire creature goes from 39 to 38, losing 1 against the grass target's 3.
        Assert.Equal(38, fire.current_health);
    }

    [Fact]
    public void Levels_carry_exp_over_raise_stats_and_teach_moves() {
        Pokemon p = Main.S.create_pokemon("Charmander", 6);
        // Carrying 10 into level 7 means level 6 needed 50; level 7 then needs 87 and level 8
        // needs 152.
        p.gain_exp(60);
        // check_level_up only reports; level_up applies the change, after which 10 of 87 is not
        // enough for another level.
        Assert.True(p.check_level_up());
        p.level_up();
        Assert.Equal(7, p.level);
        Assert.Equal(10, p.exp_this_level);
        Assert.Equal(87, p.exp_to_next_level);
        Assert.False(p.check_level_up());
        Assert.Equal(new[] { 12, 12, 22, 22 }, new[] { p.attack_stat, p.attack_stat_show, p.current_health, p.total_health });
        // The move learned at level 7 fills slot 2, and the next level_up clears new_move.
        Assert.True(p.new_move);
        Assert.Equal("Ember", p.attacks[2].attack_name);
        p.level_up();
        Assert.Equal(152, p.exp_to_next_level);
        Assert.False(p.new_move);
    }

    [Fact]
    public void A_healthy_high_level_creature_always_escapes_the_ball() {
        Give("Squirtle", 5);
        WildBattle();
        BattleMain.S.enemyPokemon.level = 60;
        // The empty second party slot and the battle still running show that nothing was caught.
        string shown = Keys("DownArrow A A A");
        Assert.Contains("BattleDialog: " + BattleMain.S.enemyPokemon.poke_name + " escaped!", shown);
        Assert.Equal(3, player.pokeballs);
        Assert.Null(player.pokemon[1]);
        Assert.True(Main.S.inBattle);
    }

    /// <summary>The moves the enemy uses over some turns, its strategy set, while the player only lowers its defense.</summary>
    List<string> EnemyMoves(bool debuffing, int turns) {
        FieldInfo strategy = typeof(BattleMain).GetField("enemyStrategy", BindingFlags.NonPublic | BindingFlags.Instance);
        List<string> used = new List<string>();
        for (int i = 0; i < turns; i++) {
            // The strategy is written before every turn, so any change the battle makes between
            // turns is overwritten.
            strategy.SetValue(BattleMain.S, debuffing);
            // Zeroing ultimana each turn keeps both sides at zero charge.
            BattleMain.S.playerPokemon.ultimana = 0;
            BattleMain.S.enemyPokemon.ultimana = 0;
            string shown = Keys("wait A DownArrow A") + KeysUntil("A", () => BattleActionMenu.S.gameObject.activeSelf);
            // Only Growl and Ember are counted, so a turn that shows neither adds nothing.
            used.AddRange(new[] { "Growl", "Ember" }.Where(m => shown.Contains("used " + m + "!")));
        }
        return used;
    }

    [Fact]
    public void The_enemy_mostly_picks_its_strongest_move_or_in_debuff_mode_its_status_move() {
        Give("Squirtle", 5);
        Keys("I A");
        WildBattle();
        BattleMain.S.enemyPokemon.attacks = new[] { new Attack("Growl", 0f, 40, 100f, false, Type.normal), Main.S.create_attack("Ember"), null, null };
        // 999 health keeps sixteen turns from ending the battle.
        BattleMain.S.enemyPokemon.total_health = BattleMain.S.enemyPokemon.current_health = 999;
        List<string> power = EnemyMoves(false, 8);
        List<string> debuff = EnemyMoves(true, 8);
        // More than 4 of 8 is required rather than all 8; the joined list is shown when the check
        // fails.
        Assert.True(power.Count(m => m == "Ember") > 4, string.Join(",", power));
        Assert.True(debuff.Count(m => m == "Growl") > 4, string.Join(",", debuff));
    }
}
