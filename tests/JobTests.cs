/*
 * Plays each job of the game once through the scene that Game builds. A test puts the player on a
 * tile with Place, types keys with Keys or KeysUntil, then checks the printed screen text and the
 * state of Player, Main and the menu singletons. Screen output is matched as substrings such as
 * "Dialogue: text", "BattleDialog: text" or "PokemonStats1/name: value". The team starts empty, so
 * tests that fight call Give first; WildBattle then walks Route 1's grass until the action menu
 * shows. Every test inherits Game's Dispose, so a test also fails when any script threw while it
 * ran.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One short test for each job, through the scene and typed keys.</summary>
public class JobTests : Game {
    [Fact]
    public void Start_hides_every_menu_gives_the_trainers_their_teams_and_plays_Pallet_Town() {
        // Every menu and battle panel singleton; menu.name labels whichever one is still shown
        // when the assertion fails.
        MonoBehaviour[] hidden = { Dialogue.S, PauseMenu.S, ItemMenu.S, PokemonMenu.S, YesNoMenu.S, PokemonStats1.S, PokemonStats2.S,
            BattleMain.S, BattleDialog.S, BattleActionMenu.S, BattleAttackMenu.S, BattleAttackInfo.S, BattlePokemonSwitch.S,
            PlayerPokemonInfo.S, EnemyPokemonInfo.S, PlayerPokemonStats.S, PlayerPokemonImage.S, EnemyPokemonImage.S };
        Assert.All(hidden, menu => Assert.False(menu.gameObject.activeSelf, menu.name));
        Assert.Equal("Charmander", Main.S.npc_1.pokemon[0].poke_name);
        Assert.Equal(new[] { "Squirtle", "Bulbasaur" }, Main.S.npc_2.pokemon.Select(p => p.poke_name));
        Assert.Equal("Bubble", Main.S.npc_2.pokemon[0].attacks[2].attack_name);
        Assert.Equal(new[] { 8, 9 }, Main.S.Roxy.pokemon.Select(p => p.level));
        // Tile supplies the z of -0.1 that player positions carry, so all three coordinates are
        // compared.
        Assert.Equal(Tile(65, 65), player.pos);
        Assert.Equal("palletTown", BackgroundMusic.S.source.clip.name);
        Assert.True(BackgroundMusic.S.source.isPlaying);
    }

    [Fact]
    public void Walking_moves_a_tile_a_key_is_blocked_crosses_ledges_down_and_changes_music() {
        Keys("RightArrow");
        Assert.Equal(Tile(66, 65), player.pos);
        // After one step to x 66 the camera must sit at 66.5, half a tile to the right of the
        // player.
        Assert.Equal(66.5f, Camera.main.transform.position.x);
        // LeftArrow returns to x 65. Of the two DownArrow presses only the first moves, so the
        // player ends on y 64, not 63.
        Keys("LeftArrow DownArrow DownArrow");
        Assert.Equal(Tile(65, 64), player.pos); // the Potion on the ground
        (int x, int y, string key)[] blocked = { (66, 62, "RightArrow"), (65, 56, "LeftArrow"), (62, 61, "DownArrow"), (64, 90, "LeftArrow"), (66, 85, "UpArrow") };
        foreach ((int x, int y, string key) in blocked) {
            Place(x, y);
            Keys(key);
            Assert.Equal(Tile(x, y), player.pos);
        }
        Place(66, 87);
        // A step down from y 87 lands on y 85, two tiles at once, crossing the ledge; the blocked
        // entry (66, 85, UpArrow) keeps the way back up closed.
        Keys("DownArrow");
        Assert.Equal(Tile(66, 85), player.pos);
        Place(66, 71);
        // One step down from 66,71 must leave route1 playing, and one step up from 66,65 must
        // bring back palletTown.
        Keys("DownArrow");
        Assert.Equal("route1", BackgroundMusic.S.source.clip.name);
        Place(66, 65);
        Keys("UpArrow");
        Assert.Equal("palletTown", BackgroundMusic.S.source.clip.name);
    }

    [Fact]
    public void A_door_puts_the_player_at_its_doorPos() {
        Place(75, 57);
        // The door tile above 75,57 sends the player to 14,65, its doorPos; the lab music is
        // checked only after one more step up.
        Keys("UpArrow");
        Assert.Equal(Tile(14, 65), player.pos);
        Keys("UpArrow");
        Assert.Equal("oakLab", BackgroundMusic.S.source.clip.name);
        // Two presses down must bring the player back out to 75,57.
        Keys("DownArrow DownArrow");
        Assert.Equal(Tile(75, 57), player.pos);
    }

    [Fact]
    public void A_facing_a_sign_shows_its_place_and_A_closes_it() {
        (int x, int y, string key, string text)[] signs = {
            (67, 61, "UpArrow", "Pallet Town"), (63, 65, "UpArrow", "Red's House"), (71, 65, "UpArrow", "Blue's House"),
            (73, 57, "UpArrow", "Professor Oak's Lab"), (66, 80, "RightArrow", "Route 1"), (57, 125, "UpArrow", "Viridian City"),
            (61, 127, "UpArrow", "Replenish HP and PP at a Pokecenter!") };
        foreach ((int x, int y, string key, string text) in signs) {
            Place(x, y);
            // Facing the sign and pressing A opens it; the separate A below must close the panel
            // and clear inDialogue before the next sign.
            Assert.Contains("Dialogue: " + text, Keys(key + " A"));
            Keys("A");
            Assert.False(Dialogue.S.gameObject.activeSelf);
            Assert.False(Main.S.inDialogue);
        }
    }

    [Fact]
    public void Talking_turns_the_NPC_to_the_player_and_the_nurse_heals_the_team() {
        // Found before the player moves, since GameObject.Find returns only objects active in the
        // hierarchy.
        NPC talker = GameObject.Find("talker").GetComponent<NPC>();
        Place(62, 61);
        // From 62,61 a DownArrow step is refused, as in the blocked list of the walking test. The
        // press only faces the talker, who must turn up toward the player.
        Assert.Contains("Dialogue: Technology is incredible!", Keys("DownArrow A"));
        Assert.Equal(Direction.up, talker.direction);
        Keys("A");
        // A level 3 Pidgey left 10 points under its total; the nurse must restore current_health
        // to total_health.
        Pokemon hurt = Give("Pidgey", 3);
        hurt.decrease_health(10);
        Place(-7, 67);
        Assert.Contains("Dialogue: Welcome! Your Pokemon are fully healed.", Keys("UpArrow A"));
        Assert.Equal(hurt.total_health, hurt.current_health);
    }

    [Fact]
    public void An_item_on_the_ground_is_picked_up() {
        // The reference is taken now because Find skips inactive objects, and the Potion is hidden
        // once it is picked up.
        GameObject potion = GameObject.Find("Potion");
        // Two DownArrow presses from 65,65 leave the player facing the Potion. The count reads 2
        // while the message shows and 3 only after A closes it.
        Assert.Contains("Dialogue: Player picked up a Potion!", Keys("DownArrow DownArrow A"));
        Assert.Equal(2, player.potions);
        Keys("A");
        Assert.Equal(3, player.potions);
        Assert.False(potion.activeSelf);
        // With the Potion gone its tile is free, so DownArrow now reaches 65,63.
        Keys("DownArrow");
        Assert.Equal(Tile(65, 63), player.pos);
    }

    [Fact]
    public void Yes_gives_the_starter_and_removes_the_guards_no_gives_nothing() {
        Place(13, 70);
        Assert.Contains("Dialogue: So you want Charmander, the fire Pokemon?", Keys("UpArrow A"));
        // DownArrow A answers No: slot 0 stays empty and guard_1 is still active.
        Keys("DownArrow A");
        Assert.Null(player.pokemon[0]);
        Assert.True(GameObject.Find("guard_1") != null);
        // RightArrow then UpArrow faces the next starter; A opens its offer and the following A
        // answers Yes.
        Keys("RightArrow UpArrow A");
        Assert.Contains("Dialogue: Player chose Squirtle!", Keys("A wait*2"));
        Assert.Equal("Squirtle", player.pokemon[0].poke_name);
        // Taking a starter removes both guards and that starter from the active scene, so Find
        // gives null for each.
        Assert.Null(GameObject.Find("guard_1"));
        Assert.Null(GameObject.Find("guard_2"));
        Assert.Null(GameObject.Find("starter Squirtle"));
        // The Charmander offer now gives a different line.
        Assert.Contains("Dialogue: That's Professor Oak's last Pokemon.", Keys("LeftArrow UpArrow A"));
    }

    [Fact]
    public void A_wild_battle_is_fought_to_the_end_with_exp_and_a_level_up() {
        // A level 2 Charmander. I A turns on invincibility and closes its message, so the fight
        // ends with the wild creature fainting.
        Pokemon fighter = Give("Charmander", 2);
        Keys("I A");
        string shown = WildBattle();
        Assert.Contains("BattleDialog: A wild " + BattleMain.S.enemyPokemon.poke_name + " appeared!", shown);
        Assert.Contains("BattleDialog: Go, Charmander!", shown);
        Assert.True(BackgroundMusic.S.source.clip.name == "wildBattle");
        shown = KeysUntil("A", () => !Main.S.inBattle);
        Assert.Contains("BattleDialog: Charmander used Scratch!", shown);
        Assert.Contains("BattleDialog: Enemy " + BattleMain.S.enemyPokemon.poke_name + " used", shown);
        Assert.Contains("fainted!", shown);
        // Exp is 280 times the enemy level over 4, in integer maths: a level 3 enemy gives 840 / 4
        // = 210.
        Assert.Contains("BattleDialog: Charmander gained " + 280 * BattleMain.S.enemyPokemon.level / 4 + " exp!", shown);
        Assert.Contains("BattleDialog: Charmander grew to level 3!", shown);
        // The level-up screen prints the new attack stat, expected to be 8 at level 3.
        Assert.Contains("PlayerPokemonStats/attack: 8", shown);
        Assert.True(fighter.level > 2 && fighter.exp > 0);
        Assert.False(BattleMain.S.gameObject.activeSelf);
    }

    [Fact]
    public void The_bag_in_battle_heals_gives_back_and_catches_into_the_next_slot() {
        // Squirtle starts 10 under its total so that a Potion has something to heal.
        Pokemon fighter = Give("Squirtle", 5);
        fighter.decrease_health(10);
        WildBattle();
        Pokemon wild = BattleMain.S.enemyPokemon;
        // Choosing a Potion from the bag drops the count from 2 to 1, and S backs out and gives it
        // back.
        Keys("DownArrow A DownArrow A");
        Assert.Equal(1, player.potions);
        Keys("S");
        Assert.Equal(2, player.potions);
        Assert.True(ItemMenu.S.gameObject.activeSelf);
        // This time the Potion is used: 20 HP is reported and current_health reaches total_health.
        Assert.Contains("BattleDialog: Squirtle gained 20 HP!", Keys("DownArrow A A"));
        Assert.Equal(fighter.total_health, fighter.current_health);
        // A wild creature on 1 HP. Once the enemy turn returns to the action menu, DownArrow A A A
        // throws a ball.
        wild.current_health = 1;
        string shown = KeysUntil("A", () => BattleActionMenu.S.gameObject.activeSelf) + Keys("DownArrow A A A");
        Assert.Contains("BattleDialog: You caught " + wild.poke_name + "!", shown);
        // The catch goes into slot 1, after the slot filled by Give, and uses one of the 4 balls.
        Assert.Same(wild, player.pokemon[1]);
        Assert.Equal(2, player.num_pokemon);
        Assert.Equal(3, player.pokeballs);
        Assert.False(Main.S.inBattle);
    }

    [Fact]
    public void A_ball_against_a_trainer_is_refused() {
        Give("Squirtle", 5);
        // The trainer battle is started directly, without walking into npc_1's sight.
        BattleMain.S.ActivateTrainerBattle(Main.S.npc_1);
        KeysUntil("A", () => BattleActionMenu.S.gameObject.activeSelf, 6);
        Keys("DownArrow A A");
        // A refused ball is not used up: the count stays 4, the bag stays open and slot 1 stays
        // empty.
        Assert.Equal(4, player.pokeballs);
        Assert.True(ItemMenu.S.gameObject.activeSelf);
        Assert.Null(player.pokemon[1]);
    }

    [Fact]
    public void With_no_balls_left_an_attack_is_followed_by_the_enemy_turn_not_the_bag() {
        Give("Squirtle", 5);
        WildBattle();
        // The balls are emptied only after the battle has opened. After the Tackle and the enemy
        // reply, the bag must not open.
        player.pokeballs = 0;
        string shown = Keys("A A") + KeysUntil("A", () => BattleActionMenu.S.gameObject.activeSelf || ItemMenu.S.gameObject.activeSelf);
        Assert.Contains("BattleDialog: Squirtle used Tackle!", shown);
        Assert.Contains("BattleDialog: Enemy " + BattleMain.S.enemyPokemon.poke_name + " used", shown);
        Assert.False(ItemMenu.S.gameObject.activeSelf);
    }

    [Fact]
    public void Pokemon_in_battle_switches_for_a_turn_shows_stats_and_backs_out() {
        Give("Charmander", 5);
        Pokemon second = Give("Pidgey", 5);
        // Rattata is given 99 damage so that it cannot be sent out.
        Give("Rattata", 5).decrease_health(99);
        WildBattle();
        // Choosing the third creature is refused with this line, and the lead stays Charmander.
        Assert.Contains("BattleDialog: There is no will to fight!", Keys("RightArrow A DownArrow DownArrow A A"));
        Assert.Equal("Charmander", BattleMain.S.playerPokemon.poke_name);
        Keys("S S");
        string shown = Keys("RightArrow A DownArrow A DownArrow A");
        Assert.Contains("PokemonStats1/name: PIDGEY", shown);
        shown = Keys("A");
        // An empty move slot prints as --, here slot 3.
        Assert.Contains("PokemonStats2/move 1: GUST", shown);
        Assert.Contains("PokemonStats2/move 3: --", shown);
        Keys("A S");
        Assert.True(BattleActionMenu.S.gameObject.activeSelf);
        // Switching to Pidgey takes up the turn: the enemy attacks and Pidgey does not.
        shown = Keys("RightArrow A DownArrow A A A A") + Keys("wait*3");
        Assert.Contains("BattleDialog: Charmander, enough!", shown);
        Assert.Contains("BattleDialog: Git-R-Done, Pidgey!", shown);
        Assert.Same(second, BattleMain.S.playerPokemon);
        Assert.Contains("BattleDialog: Enemy " + BattleMain.S.enemyPokemon.poke_name + " used", shown);
        // Attacks by an enemy Pidgey are cut out first, so only an attack by the player's Pidgey
        // could match.
        Assert.DoesNotContain("Pidgey used", shown.Replace("Enemy Pidgey used", ""));
    }

    [Fact]
    public void Run_ends_a_wild_battle_but_not_a_trainer_fight() {
        Give("Squirtle", 5);
        WildBattle();
        // Run sits at RightArrow DownArrow. Against a wild creature it ends the battle, and the
        // battle panels close.
        Assert.Contains("BattleDialog: Got away safely!", Keys("RightArrow DownArrow A"));
        Keys("A");
        Assert.False(Main.S.inBattle);
        Assert.False(BattleMain.S.gameObject.activeSelf);
        Keys("wait*3");
        Assert.False(BattleDialog.S.gameObject.activeSelf);
        BattleMain.S.ActivateTrainerBattle(Main.S.npc_1);
        KeysUntil("A", () => BattleActionMenu.S.gameObject.activeSelf, 6);
        // Against a trainer the same choice gives this line and returns to the action menu.
        Assert.Contains("BattleDialog: Can't run from a trainer fight!", Keys("RightArrow DownArrow A"));
        Keys("A");
        Assert.True(BattleActionMenu.S.gameObject.activeSelf);
    }

    [Fact]
    public void A_trainer_who_sees_the_player_walks_up_battles_pays_and_then_just_talks() {
        NPC trainer = Main.S.npc_1;
        Give("Squirtle", 8);
        // From 66,79, three UpArrow steps bring the player into npc_1's sight. The trainer walks
        // to 67,82, beside the player on 66,82.
        Place(66, 79);
        string shown = Keys("UpArrow*3");
        Assert.Contains("Dialogue: You're a trainer? Let's battle!", shown);
        Assert.Equal(Tile(67, 82), trainer.pos);
        Assert.Equal(Tile(66, 82), player.pos);
        // The first loop clicks through the challenge until the battle panels take over; the
        // second runs until the battle ends.
        shown = KeysUntil("A", () => Main.S.inBattle && !Main.S.inDialogue, 5) + KeysUntil("A", () => !Main.S.inBattle);
        Assert.Contains("BattleDialog: Trainer wants to fight!", shown);
        Assert.Contains("BattleDialog: Aw, I lost! You're strong.", shown);
        Assert.Contains("BattleDialog: Player gained $173!", shown);
        // Money goes from nothing to the 173 reported in the battle text.
        Assert.Equal(173, player.money);
        // A beaten trainer stops being hostile and afterwards only speaks.
        Assert.False(trainer.hostile);
        Keys("wait*2");
        Assert.Contains("Dialogue: I'll train harder and beat you next time.", Keys("A"));
    }

    [Fact]
    public void The_ultimate_at_full_energy_hits_hard_then_tires_for_two_turns() {
        Pokemon fighter = Give("Squirtle", 5);
        Keys("I A");
        WildBattle();
        Pokemon wild = BattleMain.S.enemyPokemon;
        // The wild creature gets 100 of 100 health and Squirtle full ultimana, so the first attack
        // is the ultimate.
        wild.total_health = wild.current_health = 100;
        fighter.ultimana = 100;
        string shown = Keys("A") + Keys("wait*3");
        Assert.Contains("BattleDialog: Squirtle used Tidal Wave!", shown);
        // At most 40 health left means the ultimate dealt at least 60.
        Assert.True(wild.current_health <= 40);
        shown = KeysUntil("A", () => BattleAttackMenu.S.gameObject.activeSelf || !Main.S.inBattle);
        // Split gives one more piece than there are matches, so this counts exactly two exhausted
        // turns.
        Assert.Equal(2, shown.Split("BattleDialog: Squirtle is exhausted!").Length - 1);
    }

    [Fact]
    public void A_blackout_heals_the_team_and_sends_the_player_home_or_to_Viridian() {
        Pokemon fighter = Give("Charmander", 5);
        // Runs twice: first before Viridian is visited, then after a step up from 66,112 has set
        // hasVisitedVeridian.
        foreach (bool visited in new[] { false, true }) {
            if (visited) {
                Place(66, 112);
                Keys("UpArrow");
                Assert.True(player.hasVisitedVeridian);
            }
            WildBattle();
            // On 1 HP the lone Charmander faints, leaving no usable creature.
            fighter.current_health = 1;
            string shown = KeysUntil("A", () => !Main.S.inBattle);
            Assert.Contains("BattleDialog: Player is out of usable pokemon!", shown);
            Assert.Contains("BattleDialog: Player blacked out!", shown);
            Assert.Equal(fighter.total_health, fighter.current_health);
            Assert.False(fighter.fainted);
            // The player wakes at home on 65,65 the first time, and at 63,117 after the visit.
            Assert.Equal(visited ? Tile(63, 117) : Tile(65, 65), player.pos);
        }
    }

    [Fact]
    public void The_pause_menu_opens_each_screen_swaps_the_lead_uses_a_potion_and_closes() {
        Pokemon first = Give("Charmander", 5);
        Pokemon second = Give("Pidgey", 5);
        second.decrease_health(10);
        // Return opens the menu with the cursor marker > on POKEDEX.
        Assert.Contains("PauseMenu/POKEDEX: > POKEDEX", Keys("Return"));
        Assert.Contains("pokedex: POKEDEX", Keys("A"));
        // Closes the Pokedex, then must swap Charmander and Pidgey through the Pokemon screen.
        Keys("A DownArrow A DownArrow A A");
        Assert.Same(second, player.pokemon[0]);
        Assert.Same(first, player.pokemon[1]);
        Assert.Contains("PokemonStats1/name: PIDGEY", Keys("A DownArrow A"));
        Assert.Contains("PokemonStats2/name: PIDGEY", Keys("A"));
        // The Potion is used from the Pokemon screen and reports 20 HP; the count drops from 2 to
        // 1.
        Assert.Contains("BattleDialog: Pidgey gained 20 HP!", Keys("A S DownArrow A DownArrow A A"));
        Keys("A");
        Assert.Equal(second.total_health, second.current_health);
        Assert.Equal(1, player.potions);
        // Each remaining screen opens from the next entry down, and A closes it.
        foreach (string screen in new[] { "playerMenu", "saveMenu", "optionsMenu" }) {
            Assert.Contains(screen + ": ", Keys("DownArrow A"));
            Keys("A");
        }
        // The entry after optionsMenu closes the menu and clears paused.
        Keys("DownArrow A");
        Assert.False(PauseMenu.S.gameObject.activeSelf);
        Assert.False(Main.S.paused);
        // S also closes the menu, and a second Return toggles it shut.
        Keys("Return DownArrow S");
        Assert.False(PauseMenu.S.gameObject.activeSelf);
        Keys("Return Return");
        Assert.False(PauseMenu.S.gameObject.activeSelf);
        // With the menu gone, walking works again.
        Keys("RightArrow");
        Assert.Equal(Tile(66, 65), player.pos);
    }

    [Fact]
    public void Debug_keys_give_a_creature_and_toggle_invincibility() {
        // Each digit key puts a starter into slot 0, replacing the one before; the team array
        // keeps 6 slots.
        Keys("Alpha1");
        Assert.Equal("Charmander", player.pokemon[0].poke_name);
        Keys("Alpha3");
        Assert.Equal("Bulbasaur", player.pokemon[0].poke_name);
        Keys("Alpha2");
        Pokemon squirtle = player.pokemon[0];
        Assert.Equal("Squirtle", squirtle.poke_name);
        Assert.Equal(6, player.pokemon.Length);
        Assert.Contains("Dialogue: Invincibility: ON", Keys("I"));
        Keys("A");
        Assert.True(squirtle.invincible);
        WildBattle();
        string shown = Keys("A A") + KeysUntil("A", () => BattleActionMenu.S.gameObject.activeSelf);
        Assert.Contains("BattleDialog: Enemy " + BattleMain.S.enemyPokemon.poke_name + " used", shown);
        // The enemy attack leaves the invincible Squirtle at full health.
        Assert.Equal(squirtle.total_health, squirtle.current_health);
        // Runs away and waits before toggling invincibility back off.
        Keys("RightArrow DownArrow A A wait*2");
        Assert.Contains("Dialogue: Invincibility: OFF", Keys("I"));
        Assert.False(squirtle.invincible);
    }

    [Fact]
    public void A_wandering_NPC_on_screen_steps_within_its_limits() {
        // Watched over 30 frames from 69,63, the wanderer must move at least once and never leave
        // 68 to 70 in x or 62 to 64 in y.
        NPC wanderer = GameObject.Find("wanderer").GetComponent<NPC>();
        bool moved = false;
        for (int i = 0; i < 30; i++) {
            Keys("wait");
            Vector3 pos = wanderer.pos;
            moved |= pos != Tile(69, 63);
            Assert.InRange(pos.x, 68f, 70f);
            Assert.InRange(pos.y, 62f, 64f);
        }
        Assert.True(moved);
    }
}
