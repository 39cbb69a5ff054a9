/*
 * Runs a turn-based creature battle as one Unity coroutine. ActivateWildBattle or
 * ActivateTrainerBattle fills allEnemyPokemon, shows the battle object and starts Battle. Battle
 * picks both lead creatures, plays the intro, then alternates PlayerTurn and EnemyTurn, running
 * checkForFainted after each, until checkAllFainted finds one party fully fainted. Both turns call
 * Pokemon.attack_target, which reports hit, crit, effectiveness, debuffs, seeding and burning
 * through shared private flags; the flash coroutines, after_attack_messaging and the burn step
 * read those flags afterwards, so each reader sees whatever the latest writer left. Deactivate
 * hides every overlay and panel, disables the object and clears Main.S.inBattle.
 */
using UnityEngine;
using System.Collections;

public class BattleMain : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so code elsewhere can reach this instance without holding a reference.
    /// </summary>
    public static BattleMain S;

    public bool battleActionMenuActive;
    public bool battleAttackMenuActive;
    public bool battlePokemonSwitchActive;

    /// <summary>
    /// Used only while Battle scans for the first non-fainted party member; later switches replace
    /// playerPokemon without updating this index.
    /// </summary>
    public int playerPokemonIndex;
    public Pokemon playerPokemon;
    /// <summary>
    /// Position of the current enemy in allEnemyPokemon; EnemyTurn adds one each time the current
    /// enemy faints, so a trainer's creatures come out in array order.
    /// </summary>
    public int enemyPokemonIndex;
    public Pokemon enemyPokemon;

    /// <summary>
    /// Overlays named enemy* sit over the enemy and play when the player hits it; player* overlays
    /// sit over the player. Every activation path and Deactivate hides all twelve.
    /// </summary>
    public GameObject enemyImageWhite;
    public GameObject enemyLeafStorm;
    public GameObject enemyTidalWave;
    public GameObject enemyInferno;
    public GameObject enemyTornado;
    public GameObject enemyHyperClaw;
    public GameObject playerImageWhite;
    public GameObject playerLeafStorm;
    public GameObject playerTidalWave;
    public GameObject playerInferno;
    public GameObject playerTornado;
    public GameObject playerHyperClaw;

    /// <summary>
    /// Outcome flags written by attack_target (and effectiveness also by burn) through ref
    /// parameters, shared by both sides; they are read later in the same turn by the flash checks
    /// and after_attack_messaging.
    /// </summary>
    private bool hit;
    private bool crit_hit;
    private bool super_effective;
    private bool not_very_effective;
    private bool debuff_attack;
    private bool debuff_defense;
    private bool debuff_accuracy;
    private bool leech_seed;
    private bool burned;
    private bool not_enough_pp;
    /// <summary>
    /// Set when the acting creature loses its action to exhaustion; it suppresses the hit flash and
    /// the after-attack messages. Cleared at the start of every action.
    /// </summary>
    private bool exhausted_this_turn;

    private int ultimana;
    /// <summary>
    /// Turns of exhaustion given by unleash_ultimate; with 2, a creature that unleashes skips its
    /// next two actions and acts again on the third.
    /// </summary>
    private int exhausted_amt;

    /// <summary>
    /// When true, EnemyTurn prefers status moves over the strongest attack; rerolled for each enemy
    /// creature that comes out.
    /// </summary>
    private bool enemyStrategy;

    /// <summary>
    /// Decides whether running and pokeballs are allowed, which intro and victory music play,
    /// whether money is paid, and whether the trainer's team is restored on a blackout.
    /// </summary>
    public bool wildEnemy = true;

    public NPC enemyTrainer;
    /// <summary>
    /// For trainer battles this is the NPC's own array; for wild battles it is a fresh array with
    /// only slot 0 filled.
    /// </summary>
    public Pokemon[] allEnemyPokemon = new Pokemon[6];

    void Awake()
    {
        // The singleton is assigned here so it exists before any Start runs, even though Start
        // then hides the object.
        S = this;
        battleActionMenuActive = false;
        battleAttackMenuActive = false;

        hit = false;
        crit_hit = false;
        super_effective = false;
        not_very_effective = false;
        debuff_attack = false;
        debuff_defense = false;
        leech_seed = false;
        burned = false;
        not_enough_pp = false;
        exhausted_amt = 2;
        exhausted_this_turn = false;
        enemyStrategy = false;
    }

    void Start()
    {
        playerImageWhite.SetActive(false);
        playerLeafStorm.SetActive(false);
        playerTidalWave.SetActive(false);
        playerInferno.SetActive(false);
        playerTornado.SetActive(false);
        playerHyperClaw.SetActive(false);

        enemyImageWhite.SetActive(false);
        enemyLeafStorm.SetActive(false);
        enemyTidalWave.SetActive(false);
        enemyInferno.SetActive(false);
        enemyTornado.SetActive(false);
        enemyHyperClaw.SetActive(false);

        // Hides the whole battle root until one of the Activate methods turns it back on.
        this.gameObject.SetActive(false);
    }

    public void ActivateTrainerBattle(NPC enemy_npc)
    {
        wildEnemy = false;

        // Arrays are reference types, so this is the NPC's array itself; fainted flags set during
        // the battle stay on the trainer's creatures, which is why the blackout path revives them
        // through enemyTrainer.pokemon.
        allEnemyPokemon = enemy_npc.pokemon;

        playerImageWhite.SetActive(false);
        playerLeafStorm.SetActive(false);
        playerTidalWave.SetActive(false);
        playerInferno.SetActive(false);
        playerTornado.SetActive(false);
        playerHyperClaw.SetActive(false);

        enemyImageWhite.SetActive(false);
        enemyLeafStorm.SetActive(false);
        enemyTidalWave.SetActive(false);
        enemyInferno.SetActive(false);
        enemyTornado.SetActive(false);
        enemyHyperClaw.SetActive(false);

        // The object must be active before StartCoroutine below, because Unity cannot start a
        // coroutine on an inactive GameObject.
        this.gameObject.SetActive(true);
        Main.S.inBattle = true;

        enemyTrainer = enemy_npc;

        // Started by name, matching how the turn and flash coroutines are started.
        StartCoroutine("Battle");
    }

    public void ActivateWildBattle()
    {
        // Main RNG for all enemy pokemon to use
        int level_rng = Random.Range(1, 8);

        // RNG for which pokemon appears
        int pokemon_rng = Random.Range(0, 2);

        wildEnemy = true;

        playerImageWhite.SetActive(false);
        playerLeafStorm.SetActive(false);
        playerTidalWave.SetActive(false);
        playerInferno.SetActive(false);
        playerTornado.SetActive(false);
        playerHyperClaw.SetActive(false);

        enemyImageWhite.SetActive(false);
        enemyLeafStorm.SetActive(false);
        enemyTidalWave.SetActive(false);
        enemyInferno.SetActive(false);
        enemyTornado.SetActive(false);
        enemyHyperClaw.SetActive(false);

        this.gameObject.SetActive(true);

        // Empty slots stay null and checkAllFainted skips nulls, so a wild battle ends as soon as
        // this single creature faints.
        allEnemyPokemon = new Pokemon[6];

        // Random.Range's int form excludes its max, so level_rng is 1 to 7: 1 gives level 2, 2
        // gives level 4, and 3 through 7 give level 3, making level 3 five times in seven.
        // pokemon_rng is 0 or 1, an even split between the two species.
        if (pokemon_rng == 0)
        {
            if (level_rng == 1)
            {
                allEnemyPokemon[0] = Main.S.create_pokemon("Pidgey", 2);
            }
            else if (level_rng == 2)
            {
                allEnemyPokemon[0] = Main.S.create_pokemon("Pidgey", 4);
            }
            else
            {
                allEnemyPokemon[0] = Main.S.create_pokemon("Pidgey", 3);
            }
        }
        else if (pokemon_rng == 1)
        {
            if (level_rng == 1)
            {
                allEnemyPokemon[0] = Main.S.create_pokemon("Rattata", 2);
            }
            else if (level_rng == 2)
            {
                allEnemyPokemon[0] = Main.S.create_pokemon("Rattata", 4);
            }
            else
            {
                allEnemyPokemon[0] = Main.S.create_pokemon("Rattata", 3);
            }
        }

        Main.S.inBattle = true;

        StartCoroutine("Battle");
    }

    public void Deactivate()
    {
        // Silences the low-health alarm that Battle, PlayerTurn or EnemyTurn may have left
        // looping.
        LowHealth.S.source.Stop();
        LowHealth.S.source.clip = null;

        playerImageWhite.SetActive(false);
        playerLeafStorm.SetActive(false);
        playerTidalWave.SetActive(false);
        playerInferno.SetActive(false);
        playerTornado.SetActive(false);
        playerHyperClaw.SetActive(false);

        enemyImageWhite.SetActive(false);
        enemyLeafStorm.SetActive(false);
        enemyTidalWave.SetActive(false);
        enemyInferno.SetActive(false);
        enemyTornado.SetActive(false);
        enemyHyperClaw.SetActive(false);

        // Disabling the object stops every coroutine on this behaviour, including Battle, which is
        // how running away ends the turn loop; the lines below still run because this is an
        // ordinary method.
        this.gameObject.SetActive(false);

        EnemyPokemonImage.S.Deactivate();
        EnemyPokemonInfo.S.Deactivate();
        PlayerPokemonImage.S.Deactivate();
        PlayerPokemonInfo.S.Deactivate();
        
        Main.S.inBattle = false;
    }

    /// <summary>
    /// Blinks the white overlay three times, 0.15 s on and 0.15 s off, about 0.9 s in all.
    /// EnemyTurn starts it by name so checkForFainted can stop it by name.
    /// </summary>
    public IEnumerator flashPlayer()
    {
        playerImageWhite.SetActive(false);

        for (int i = 0; i < 3; i++)
        {
            playerImageWhite.SetActive(true);
            yield return new WaitForSeconds(.15f);
            playerImageWhite.SetActive(false);
            yield return new WaitForSeconds(.15f);
        }

        playerImageWhite.SetActive(false);
    }

    public IEnumerator flashPlayerUltimate()
    {
        // Plays over the player when the enemy unleashes, so the effect is chosen from the enemy's
        // ultimate; a name that matches none of the cases keeps the Hyper Claw default.
        GameObject ultimateFlash = playerHyperClaw;
        string ultimateName = enemyPokemon.ultimate_attack.attack_name;
        if ( ultimateName == "Leaf Storm")
        {
            ultimateFlash = playerLeafStorm;
        }
        else if ( ultimateName == "Tidal Wave")
        {
            ultimateFlash = playerTidalWave;
        }
        else if ( ultimateName == "Inferno" )
        {
            ultimateFlash = playerInferno;
        }
        else if ( ultimateName == "Tornado" )
        {
            ultimateFlash = playerTornado;
        }
        else if ( ultimateName == "Hyper Claw" )
        {
            ultimateFlash = playerHyperClaw;
        }

        ultimateFlash.SetActive(false);

        // Five blinks of 0.3 s each, about 1.5 s, longer than the three-blink hit flash.
        for (int i = 0; i < 5; i++)
        {
            ultimateFlash.SetActive(true);
            yield return new WaitForSeconds(.15f);
            ultimateFlash.SetActive(false);
            yield return new WaitForSeconds(.15f);
        }

        ultimateFlash.SetActive(false);
    }

    public IEnumerator flashEnemy()
    {
        enemyImageWhite.SetActive(false);

        for (int i = 0; i < 3; i++)
        {
            enemyImageWhite.SetActive(true);
            yield return new WaitForSeconds(.15f);
            enemyImageWhite.SetActive(false);
            yield return new WaitForSeconds(.15f);
        }

        enemyImageWhite.SetActive(false);
    }

    public IEnumerator flashEnemyUltimate()
    {
        // Mirror of flashPlayerUltimate: plays over the enemy and is chosen from the player's
        // ultimate, with the same Hyper Claw default.
        GameObject ultimateFlash = enemyHyperClaw;
        string ultimateName = playerPokemon.ultimate_attack.attack_name;
        if ( ultimateName == "Leaf Storm")
        {
            ultimateFlash = enemyLeafStorm;
        }
        else if ( ultimateName == "Tidal Wave")
        {
            ultimateFlash = enemyTidalWave;
        }
        else if ( ultimateName == "Inferno" )
        {
            ultimateFlash = enemyInferno;
        }
        else if ( ultimateName == "Tornado" )
        {
            ultimateFlash = enemyTornado;
        }
        else if ( ultimateName == "Hyper Claw" )
        {
            ultimateFlash = enemyHyperClaw;
        }

        ultimateFlash.SetActive(false);

        for (int i = 0; i < 5; i++)
        {
            ultimateFlash.SetActive(true);
            yield return new WaitForSeconds(.15f);
            ultimateFlash.SetActive(false);
            yield return new WaitForSeconds(.15f);
        }

        ultimateFlash.SetActive(false);
    }

    public IEnumerator Battle()
    {
        // Both sides always lead with slot 0 of their party, apart from the fainted-skip below.
        enemyPokemonIndex = 0;
        enemyPokemon = allEnemyPokemon[enemyPokemonIndex]; // enemy's first pokemon
        playerPokemonIndex = 0;
        playerPokemon = Player.S.pokemon[0];

        // Skips fainted party members; if all six are fainted the index passes 5, the loop breaks
        // and playerPokemon is left at slot 5.
        while ( playerPokemon.fainted )
        {
            playerPokemonIndex++;
            if ( playerPokemonIndex > 5 )
            {
                break;
            }
            playerPokemon = Player.S.pokemon[playerPokemonIndex];
        }

        // Clears stat modifiers and exhaustion on every creature of both parties, so nothing from
        // an earlier battle carries in; null slots are skipped.
        foreach ( Pokemon cur_pokemon in Player.S.pokemon )
        {
            if ( cur_pokemon != null )
            {
                cur_pokemon.clear_modifiers();
                cur_pokemon.exhausted_count = 0;
            }
        }

        foreach ( Pokemon cur_pokemon in allEnemyPokemon )
        {
            if ( cur_pokemon != null )
            {
                cur_pokemon.clear_modifiers();
                cur_pokemon.exhausted_count = 0;
            }
        }

        EnemyPokemonImage.S.Activate(enemyPokemon);
        EnemyPokemonInfo.S.Activate(enemyPokemon);
        PlayerPokemonImage.S.Activate(playerPokemon);
        PlayerPokemonInfo.S.Activate(playerPokemon);

        // The alarm loops while health is below 6: at 5 it plays, at 6 it stops. The same check is
        // repeated after each switch and each enemy action.
        if ( playerPokemon.current_health < 6 )
        {
            LowHealth.S.source.clip = LowHealth.S.lowhealth;
            LowHealth.S.source.Play();
        }
        else
        {
            LowHealth.S.source.Stop();
            LowHealth.S.source.clip = null;
        }

        if ( wildEnemy )
        {
            // play battle cry
            SoundEffects.S.source.clip = enemyPokemon.battle_cry;
            SoundEffects.S.source.Play();
            enemyImageWhite.SetActive(false);
            enemyLeafStorm.SetActive(false);
            enemyTidalWave.SetActive(false);
            enemyInferno.SetActive(false);
            enemyTornado.SetActive(false);
            enemyHyperClaw.SetActive(false);
            yield return StartCoroutine(BattleDialog.S.ShowMessage("A wild " + enemyPokemon.poke_name + " appeared!", true));
        } else
        {
            // In a trainer battle the trainer is announced first, then the enemy's cry plays with
            // the send-out message.
            yield return StartCoroutine(BattleDialog.S.ShowMessage("Trainer wants to fight!", true));

            // play battle cry
            SoundEffects.S.source.clip = enemyPokemon.battle_cry;
            SoundEffects.S.source.Play();
            enemyImageWhite.SetActive(false);
            enemyLeafStorm.SetActive(false);
            enemyTidalWave.SetActive(false);
            enemyInferno.SetActive(false);
            enemyTornado.SetActive(false);
            enemyHyperClaw.SetActive(false);

            yield return StartCoroutine(BattleDialog.S.ShowMessage("Enemy sent out " + enemyPokemon.poke_name +  "!", true));
        }

        BattleDialog.S.Hide();

        // Random.Range(1, 101) yields 1 to 100, so 41 through 100, 60 values in 100, turn the
        // status-move strategy on for this first enemy.
        enemyStrategy = false;
        int strat = Random.Range(1, 101);
        if (strat > 40)
        {
            enemyStrategy = true;
        }

        // RESET player image
        playerImageWhite.SetActive(false);
        playerLeafStorm.SetActive(false);
        playerTidalWave.SetActive(false);
        playerInferno.SetActive(false);
        playerTornado.SetActive(false);
        playerHyperClaw.SetActive(false);
        string switchInMessage = "Go, " + playerPokemon.poke_name + "!";

        // play battle cry
        SoundEffects.S.source.clip = playerPokemon.battle_cry;
        SoundEffects.S.source.Play();

        yield return StartCoroutine(BattleDialog.S.ShowMessage(switchInMessage, true));
        BattleDialog.S.Hide();


        // The player always acts first, and every pass of the loop below is one side's action;
        // both parties are tested before each pass.
        bool isPlayerTurn = true;
        // continue turns until the battle is over
        while (!checkAllFainted(Player.S.pokemon) && !checkAllFainted(allEnemyPokemon))
        {
            if (isPlayerTurn)
            {
                // Leech Seed drains the seeded enemy at the start of each player turn, before the
                // player acts; a grass-type target gets the extra effectiveness message.
                if ( enemyPokemon.seeded == true )
                {
                    playerPokemon.leech_health(enemyPokemon);
                    yield return StartCoroutine(EnemyPokemonInfo.S.UpdateHealthBar());
                    yield return StartCoroutine(PlayerPokemonInfo.S.UpdateHealthBar());
                    yield return StartCoroutine(BattleDialog.S.ShowMessage("Leech Seed saps enemy " + enemyPokemon.poke_name, true));
                    if ( enemyPokemon.type == Type.grass )
                    {
                        yield return StartCoroutine(BattleDialog.S.ShowMessage("It's super effective!", true));
                    }
                    BattleDialog.S.Hide();
                }
                // run a player turn
                yield return StartCoroutine("PlayerTurn");
                // Burn damage lands after the player's own action and is skipped while invincible;
                // burn reports effectiveness through the same shared flags, which are read
                // straight away.
                if (playerPokemon.status == Status.burned && playerPokemon.invincible == false)
                {
                    playerPokemon.burn(ref super_effective, ref not_very_effective);
                    yield return StartCoroutine(PlayerPokemonInfo.S.UpdateHealthBar());
                    yield return StartCoroutine(BattleDialog.S.ShowMessage(playerPokemon.poke_name + " was hurt by the burn!", true));
                    if (super_effective)
                    {
                        yield return StartCoroutine(BattleDialog.S.ShowMessage("It's super effective!", true));
                    }
                    else if (not_very_effective)
                    {
                        yield return StartCoroutine(BattleDialog.S.ShowMessage("It's not very effective...", true));
                    }
                    BattleDialog.S.Hide();
                }
                // The next pass runs the enemy's action, even if the player only switched or used
                // an item.
                isPlayerTurn = false;
            }
            else
            {
                // run an enemy turn
                yield return StartCoroutine("EnemyTurn");
                // Same burn step for the enemy, applied after its action.
                if (enemyPokemon.status == Status.burned && enemyPokemon.invincible == false)
                {
                    enemyPokemon.burn(ref super_effective, ref not_very_effective);
                    yield return StartCoroutine(EnemyPokemonInfo.S.UpdateHealthBar());
                    yield return StartCoroutine(BattleDialog.S.ShowMessage("Enemy " + enemyPokemon.poke_name + " was hurt by the burn!", true));
                    if (super_effective)
                    {
                        yield return StartCoroutine(BattleDialog.S.ShowMessage("It's super effective!", true));
                    }
                    else if (not_very_effective)
                    {
                        yield return StartCoroutine(BattleDialog.S.ShowMessage("It's not very effective...", true));
                    }
                    BattleDialog.S.Hide();
                }
                isPlayerTurn = true;
            }

            // checking for fainted
            yield return StartCoroutine("checkForFainted");
        }

        // Only a beaten trainer is made non-hostile, gives a defeat speech and pays a fixed 173.
        if (checkAllFainted(allEnemyPokemon) && !wildEnemy)
        {
            enemyTrainer.SetNonHostile();

            yield return StartCoroutine(BattleDialog.S.ShowMessage(enemyTrainer.defeat_speech, true));
            
            int moneyGain = 173;
            Player.S.money += moneyGain;
            yield return StartCoroutine(BattleDialog.S.ShowMessage(Player.S.name + " gained $" + moneyGain + "!", true));
            BattleDialog.S.Hide();
        }

        // On a blackout the trainer's creatures are revived and recovered so that trainer can be
        // fought again at full strength, then Player.S.Blackout takes over.
        if ( checkAllFainted(Player.S.pokemon) )
        {
            if ( !wildEnemy)
            {
                for ( int i = 0; i < enemyTrainer.pokemon.Length; ++i)
                {
                    if ( enemyTrainer.pokemon[i] != null )
                    {
                        enemyTrainer.pokemon[i].fainted = false;
                        enemyTrainer.pokemon[i].recover();
                    }
                }
            }

            yield return StartCoroutine(BattleDialog.S.ShowMessage(Player.S.name + " is out of usable pokemon!", true));
            BattleDialog.S.Hide();

            yield return StartCoroutine(BattleDialog.S.ShowMessage(Player.S.name + " blacked out!", true));
            BattleDialog.S.Hide();
            
            Player.S.Blackout();
        }

        // Reached after a win or a blackout; running away calls Deactivate inside PlayerTurn
        // instead.
        Deactivate();
    }

    /// <summary>
    /// Runs one player action through labels and goto. Backing out of any submenu, or a rejected
    /// choice, jumps back to a menu without using the turn; the method returns once an attack, a
    /// real switch, an item use or a run is completed.
    /// </summary>
    public IEnumerator PlayerTurn()
    {
        // While the active creature is fainted the player is held here until a non-fainted one is
        // chosen; cancels, stats pages and fainted picks all loop back.
        playerFainted:

        if (playerPokemon.fainted)
        {
            yield return StartCoroutine(PokemonMenu.S.Activate(true));

            if ( PokemonMenu.S.backPressed )
            {
                PokemonMenu.S.Deactivate();
                goto playerFainted;
            }

            // player chooses a pokemon
            yield return StartCoroutine(PokemonMenu.S.SelectPokemon());
            BattlePokemonSwitch.S.Deactivate();

            if (BattlePokemonSwitch.S.backPressed)
            {
                PokemonMenu.S.Deactivate();
                goto playerFainted;
            }

            // The switch submenu uses 0 for switch, 1 for the stats pages and 2 for going back.
            switch (BattlePokemonSwitch.S.activeItem)
            {
                // SWITCH
                case 0:
                    playerPokemon = Player.S.pokemon[PokemonMenu.S.activeItem];
                    if (playerPokemon.fainted)
                    {
                        yield return StartCoroutine(BattleDialog.S.ShowMessage("There is no will to fight!", true));
                        BattleDialog.S.Hide();
                        PokemonMenu.S.Deactivate();
                        goto playerFainted;
                    }

                    // The panels are deactivated and reactivated so they rebuild for the new
                    // creature.
                    PokemonMenu.S.Deactivate();
                    PlayerPokemonImage.S.Deactivate();
                    PlayerPokemonInfo.S.Deactivate();
                    PlayerPokemonImage.S.Activate(playerPokemon);
                    PlayerPokemonInfo.S.Activate(playerPokemon);

                    // play battle cry
                    SoundEffects.S.source.clip = playerPokemon.battle_cry;
                    SoundEffects.S.source.Play();

                    if (playerPokemon.current_health < 6)
                    {
                        LowHealth.S.source.clip = LowHealth.S.lowhealth;
                        LowHealth.S.source.Play();
                    }
                    else
                    {
                        LowHealth.S.source.Stop();
                        LowHealth.S.source.clip = null;
                    }

                    playerImageWhite.SetActive(false);
                    playerLeafStorm.SetActive(false);
                    playerTidalWave.SetActive(false);
                    playerInferno.SetActive(false);
                    playerTornado.SetActive(false);
                    playerHyperClaw.SetActive(false);

                    // The new creature's mana bar is redrawn from scratch rather than animated
                    // from the old one.
                    PlayerPokemonInfo.S.ResetManaBar();

                    string switchInMessage = "Go, " + playerPokemon.poke_name + "!";
                    yield return StartCoroutine(BattleDialog.S.ShowMessage(switchInMessage, true));
                    BattleDialog.S.Hide();
                    // Breaking out falls through to the action menu, so a creature sent in to
                    // replace a fainted one still acts this turn.
                    break;

                // POKEMON STATS
                case 1:
                    // Shows the two stats pages one after the other, then returns to the forced
                    // choice.
                    yield return StartCoroutine(PokemonStats1.S.Activate(Player.S.pokemon[PokemonMenu.S.activeItem]));
                    PokemonStats1.S.Deactivate();
                    yield return StartCoroutine(PokemonStats2.S.Activate(Player.S.pokemon[PokemonMenu.S.activeItem]));
                    PokemonStats2.S.Deactivate();
                    goto playerFainted;

                // GO BACK
                case 2:
                    goto playerFainted;
            }
        }

        // Action menu codes: 0 attack, which falls through to checkWithMana, 1 bag, 2 party, 3
        // run.
        playerSwitch:

        yield return StartCoroutine(BattleActionMenu.S.Activate(true));
        BattleActionMenu.S.Deactivate();

        switch (BattleActionMenu.S.activeItem)
        {
            // ATTACK
            case 0:
                break;

            // BAG
            case 1:
                goto playerItem;

            // POKEMON
            case 2:
                // Each pass reopens the party menu; continue restarts it, so cancelled, repeated
                // or fainted choices cost no turn.
                while (true)
                {
                    yield return StartCoroutine(PokemonMenu.S.Activate(true));

                    if (PokemonMenu.S.backPressed)
                    {
                        PokemonMenu.S.Deactivate();
                        goto playerMove;
                    }

                    yield return StartCoroutine(PokemonMenu.S.SelectPokemon());

                    BattlePokemonSwitch.S.Deactivate();
                    PokemonMenu.S.Deactivate();

                    if (BattlePokemonSwitch.S.backPressed)
                    {
                        PokemonMenu.S.Deactivate();
                        continue;
                    }

                    switch (BattlePokemonSwitch.S.activeItem)
                    {
                        // GO BACK
                        case 2:
                            goto playerMove;

                        // SWITCH
                        case 0:
                            // Choosing the creature already in battle, or a fainted one, just
                            // reopens the menu and costs no turn.
                            if (playerPokemon == Player.S.pokemon[PokemonMenu.S.activeItem])
                            {
                                continue;
                            }
                            else if (Player.S.pokemon[PokemonMenu.S.activeItem].fainted)
                            {
                                yield return StartCoroutine(BattleDialog.S.ShowMessage("There is no will to fight!", true));
                                BattleDialog.S.Hide();
                                continue;
                            }
                            else
                            {
                                // Only a switch to a different, non-fainted creature reaches here,
                                // and the yield break below makes the switch use the player's
                                // turn.
                                string switchOutMessage = playerPokemon.poke_name + ", enough!";
                                yield return StartCoroutine(BattleDialog.S.ShowMessage(switchOutMessage, true));

                                playerPokemon = Player.S.pokemon[PokemonMenu.S.activeItem];
                                PlayerPokemonImage.S.Deactivate();
                                PlayerPokemonInfo.S.Deactivate();
                                PlayerPokemonImage.S.Activate(playerPokemon);
                                PlayerPokemonInfo.S.Activate(playerPokemon);

                                // play battle cry
                                SoundEffects.S.source.clip = playerPokemon.battle_cry;
                                SoundEffects.S.source.Play();

                                if (playerPokemon.current_health < 6)
                                {
                                    LowHealth.S.source.clip = LowHealth.S.lowhealth;
                                    LowHealth.S.source.Play();
                                }
                                else
                                {
                                    LowHealth.S.source.Stop();
                                    LowHealth.S.source.clip = null;
                                }

                                playerImageWhite.SetActive(false);
                                playerLeafStorm.SetActive(false);
                                playerTidalWave.SetActive(false);
                                playerInferno.SetActive(false);
                                playerTornado.SetActive(false);
                                playerHyperClaw.SetActive(false);

                                PlayerPokemonInfo.S.ResetManaBar();

                                string switchInMessage = "Git-R-Done, " + playerPokemon.poke_name + "!";
                                yield return StartCoroutine(BattleDialog.S.ShowMessage(switchInMessage, true));
                                BattleDialog.S.Hide();
                                yield break;
                            }

                        // POKEMON STATS
                        case 1:
                            yield return StartCoroutine(PokemonStats1.S.Activate(Player.S.pokemon[PokemonMenu.S.activeItem]));
                            PokemonStats1.S.Deactivate();
                            yield return StartCoroutine(PokemonStats2.S.Activate(Player.S.pokemon[PokemonMenu.S.activeItem]));
                            PokemonStats2.S.Deactivate();
                            break;

                        // Any other switch-menu code ends the turn with no action.
                        default:
                            yield break;
                    }
                }

                // Target for backing out of the party menu; it sends control back to the action
                // menu.
                playerMove:
                goto playerSwitch;

            // RUN
            case 3:
                goto tryToRun;

            default:
                yield break;
        }

        // Also the retry point after "Not enough PP!", so the checks below run again.
        checkWithMana:

        exhausted_this_turn = false;
        // check to see if the player can use their ultimate attack
        if ( playerPokemon.ultimana >= 100 )
        {
            // Once ultimana reaches 100 the ultimate fires automatically without the attack menu,
            // and unleash_ultimate sets the exhaustion that skips the following turns.
            unleash_ultimate(playerPokemon, enemyPokemon);
            // Misses and stat-lowering results start no flash.
            if (hit && debuff_attack == false && debuff_defense == false && debuff_accuracy == false && exhausted_this_turn == false)
            {
                StartCoroutine("flashEnemyUltimate");
            }
        }
        else
        {
            // check to see if player is exhausted
            if ( playerPokemon.exhausted_count > 0 )
            {
                // Exhaustion is spent one turn at a time: after an ultimate sets it to 2, the next
                // two player turns land here, and the message is shown without waiting, followed
                // by a 1 s pause.
                playerPokemon.exhausted_count--;
                exhausted_this_turn = true;
                string attackMessage = playerPokemon.poke_name + " is exhausted!";
                StartCoroutine(BattleDialog.S.ShowMessage(attackMessage, false));
                yield return new WaitForSeconds(1f);
            }
            else // player uses regular attack 
            {
                // Backing out of the attack menu returns to the action menu at no cost.
                yield return StartCoroutine(BattleAttackMenu.S.Activate(true));
                BattleAttackInfo.S.Activate();

                if (BattleAttackMenu.S.backPressed)
                {
                    BattleAttackMenu.S.Deactivate();
                    BattleAttackInfo.S.Deactivate();
                    goto playerSwitch;
                }

                BattleAttackMenu.S.Deactivate();
                BattleAttackInfo.S.Deactivate();

                // The attack slot is the menu position; the player passes false for both trailing
                // flags, while EnemyTurn passes true for the first.
                playerPokemon.attack_target(enemyPokemon, BattleAttackMenu.S.activeItem, ref hit, ref crit_hit,
                    ref super_effective, ref not_very_effective, ref not_enough_pp, ref debuff_attack,
                    ref debuff_defense, ref debuff_accuracy, ref leech_seed, ref burned, false, false);
                string attackMessage = playerPokemon.poke_name + " used " + playerPokemon.attacks[BattleAttackMenu.S.activeItem].attack_name + "!";
                // The message is started without waiting so it shows while the flash plays.
                StartCoroutine(BattleDialog.S.ShowMessage(attackMessage, false));
            }

            if (hit && debuff_attack == false && debuff_defense == false && debuff_accuracy == false && exhausted_this_turn == false)
            {
                StartCoroutine("flashEnemy");
            }
        }

        // The health bar is awaited so damage finishes drawing before any further messages.
        yield return StartCoroutine(EnemyPokemonInfo.S.UpdateHealthBar());

        // The attack did not run; the player chooses again from checkWithMana, which reopens the
        // attack menu.
        if ( not_enough_pp )
        {
            yield return StartCoroutine(BattleDialog.S.ShowMessage("Not enough PP!", true));
            BattleDialog.S.Hide();
            goto checkWithMana;
        }

        // When no flash was started, this pause keeps the "used" message on screen for a while
        // before the follow-up messages.
        if ( ( hit == false || debuff_attack || debuff_defense || debuff_accuracy ) )
        {
            yield return new WaitForSeconds(1.5f);
        }

        // The mana bar animates without being awaited, alongside the messages below.
        StartCoroutine(PlayerPokemonInfo.S.UpdateManaBar());

        // An exhausted turn had no attack, so there is nothing to report.
        if ( exhausted_this_turn == false )
        {
            yield return StartCoroutine(after_attack_messaging(playerPokemon.poke_name, enemyPokemon.poke_name));
        }

        BattleDialog.S.Hide();
        // The enemy panels are rebuilt to show its state after the attack.
        EnemyPokemonImage.S.Deactivate();
        EnemyPokemonInfo.S.Deactivate();
        EnemyPokemonInfo.S.Activate(enemyPokemon);
        EnemyPokemonImage.S.Activate(enemyPokemon);

        yield break;

        // Bag flow: choosing an item it cannot use reopens the item menu, and backing out returns
        // to the action menu.
        playerItem:

        yield return StartCoroutine(ItemMenu.S.Activate(true));

        if (ItemMenu.S.backPressed)
        {
            ItemMenu.S.Deactivate();
            goto playerSwitch;
        }

        // The item menu position is cast straight to ItemType, so the menu order must follow the
        // enum order.
        ItemType t = (ItemType)ItemMenu.S.activeItem;

        switch (t)
        {
            // PLAYER CATCHES POKEMON
            case ItemType.pokeball:
                // A pokeball is refused in a trainer battle, with no balls left, or when party
                // slot 5 is already filled.
                if (!wildEnemy || Player.S.pokeballs < 1 || Player.S.pokemon[5] != null)
                {
                    goto playerItem;
                }

                // Counts are taken when the item is picked; potions and antidotes are refunded
                // below if the target choice is cancelled.
                Player.S.pokeballs--;
                break;

            // RESTORES 10 HP UPON USE
            case ItemType.potion:
                if (Player.S.potions < 1)
                {
                    goto playerItem;
                }

                Player.S.potions--;
                break;

            // CURES POISON
            case ItemType.antidote:
                if (Player.S.antidotes < 1)
                {
                    goto playerItem;
                }

                Player.S.antidotes--;
                break;
        }

        Pokemon itemTarget;

        // A pokeball is thrown at the enemy; potions and antidotes go to the party member picked
        // next.
        itemTarget = enemyPokemon;

        if ( t != ItemType.pokeball )
        {
            yield return StartCoroutine(PokemonMenu.S.Activate(true));

            if (PokemonMenu.S.backPressed)
            {
                switch (t)
                {
                    case ItemType.potion:
                        Player.S.potions++;
                        break;
                    case ItemType.antidote:
                        Player.S.antidotes++;
                        break;
                }

                PokemonMenu.S.Deactivate();
                goto playerItem;
            }

            itemTarget = Player.S.pokemon[PokemonMenu.S.activeItem];
        }

        // ItemMenu applies the item's effect; using an item ends the player's turn.
        yield return StartCoroutine(ItemMenu.S.UseItem(t, itemTarget));
        PokemonMenu.S.Deactivate();
        ItemMenu.S.Deactivate();

        yield break;

        // Running always succeeds against a wild creature; a trainer battle refuses it and returns
        // to the action menu.
        tryToRun:

        if (!wildEnemy)
        {
            yield return StartCoroutine(BattleDialog.S.ShowMessage("Can't run from a trainer fight!", true));
            BattleDialog.S.Hide();
            goto playerSwitch;
        }

        yield return StartCoroutine(BattleDialog.S.ShowMessage("Got away safely!", true));
        BattleDialog.S.Hide();
        // Deactivate disables this object, which also ends Battle, so no enemy turn follows.
        Deactivate();
    }

    // method to display an executed turn by the enemy /w an auto attack sequence
    public IEnumerator EnemyTurn()
    {
        exhausted_this_turn = false;
        // Replacing a fainted enemy uses the enemy's whole turn, so the player acts first against
        // the newcomer.
        if (enemyPokemon.fainted)
        {
            enemyPokemonIndex++;
            enemyPokemon = allEnemyPokemon[enemyPokemonIndex];

            SoundEffects.S.source.clip = enemyPokemon.battle_cry;
            SoundEffects.S.source.Play();

            // The newcomer starts with empty mana so it cannot unleash on its first turn.
            enemyPokemon.ultimana = 0;

            yield return StartCoroutine(BattleDialog.S.ShowMessage("Enemy sent out " + enemyPokemon.poke_name + "!", true));
            BattleDialog.S.Hide();
            EnemyPokemonImage.S.Deactivate();
            EnemyPokemonInfo.S.Deactivate();

            // Same 60 in 100 reroll as in Battle, made for each new enemy creature.
            enemyStrategy = false;
            int strat = Random.Range(1, 101);
            if (strat > 40)
            {
                enemyStrategy = true;
            }

            EnemyPokemonInfo.S.Activate(enemyPokemon);
            EnemyPokemonImage.S.Activate(enemyPokemon);

            enemyImageWhite.SetActive(false);
            enemyLeafStorm.SetActive(false);
            enemyTidalWave.SetActive(false);
            enemyInferno.SetActive(false);
            enemyTornado.SetActive(false);
            enemyHyperClaw.SetActive(false);
        }
        else
        {
            // check to see if enemy can use ultimate attack
            if (enemyPokemon.ultimana >= 100)
            {
                // The enemy's ultimate also fires automatically at 100 mana and flashes over the
                // player.
                unleash_ultimate(enemyPokemon, playerPokemon);
                if (hit && debuff_attack == false && debuff_defense == false && debuff_accuracy == false && exhausted_this_turn == false)
                {
                    StartCoroutine("flashPlayerUltimate");
                }
            }
            else
            {
                // Enemy exhaustion works as for the player, with a shorter 0.5 s pause.
                if (enemyPokemon.exhausted_count > 0)
                {
                    enemyPokemon.exhausted_count--;
                    exhausted_this_turn = true;
                    string attackMessage = "Enemy " + enemyPokemon.poke_name + " is exhausted!";
                    StartCoroutine(BattleDialog.S.ShowMessage(attackMessage, false));
                    yield return new WaitForSeconds(.5f);
                }
                else
                {
                    // find the number of attacks currently held by the pokemon
                    int num_attacks = 0;
                    // Counts filled slots from the front and stops at the first null, so later
                    // slots are never chosen.
                    for (int i = 0; i < enemyPokemon.attacks.Length; i++)
                    {
                        if (enemyPokemon.attacks[i] != null)
                        {
                            num_attacks++;
                        }
                        else
                        {
                            break;
                        }
                    }

                    // find the best attack (based on damage)
                    int enemyChoice = 0;
                    // Keeps the last status move found, or slot 0 if there is none; for attacks
                    // Tackle, Growl, Tail Whip it picks slot 2.
                    if (enemyStrategy)
                    {
                        print("Enemy Strategy: " + enemyStrategy);
                        for (int i = 0; i < num_attacks; i++)
                        {
                            if (enemyPokemon.attacks[i].attack_name == "Tail Whip" || enemyPokemon.attacks[i].attack_name == "Growl" || enemyPokemon.attacks[i].attack_name == "Leech Seed")
                            {
                                enemyChoice = i;
                            }
                        }
                    }
                    else
                    {
                        // Picks the highest power_value; the strict comparison keeps the earliest
                        // on ties, so powers 40, 40, 35 pick slot 0.
                        for (int i = 0; i < num_attacks; i++)
                        {
                            if (enemyPokemon.attacks[i].power_value > enemyPokemon.attacks[enemyChoice].power_value)
                            {
                                enemyChoice = i;
                            }
                        }
                    }

                    // Values 71 to 100, 30 in 100, replace the choice with a uniform pick among
                    // the counted slots, since the int Random.Range excludes num_attacks.
                    int randomAttackChance = Random.Range(1, 101);
                    if (randomAttackChance > 70)
                    {
                        print("Random Attack");
                        enemyChoice = Random.Range(0, num_attacks);
                    }

                    enemyPokemon.attack_target(playerPokemon, enemyChoice, ref hit, ref crit_hit, ref super_effective,
                        ref not_very_effective, ref not_enough_pp, ref debuff_attack, ref debuff_defense,
                        ref debuff_accuracy, ref leech_seed, ref burned, true, false);
                    string attackMessage = "Enemy " + enemyPokemon.poke_name + " used " + enemyPokemon.attacks[enemyChoice].attack_name + "!";
                    StartCoroutine(BattleDialog.S.ShowMessage(attackMessage, false));
                }

                if (hit && debuff_attack == false && debuff_defense == false && debuff_accuracy == false && exhausted_this_turn == false)
                {
                    StartCoroutine("flashPlayer");
                }
            }

            // Awaited so damage is drawn before the low-health check and messages.
            yield return StartCoroutine(PlayerPokemonInfo.S.UpdateHealthBar());

            if (playerPokemon.current_health < 6)
            {
                LowHealth.S.source.clip = LowHealth.S.lowhealth;
                LowHealth.S.source.Play();
            }
            else
            {
                LowHealth.S.source.Stop();
                LowHealth.S.source.clip = null;
            }

            // A fixed 1 s pause follows every enemy action; misses and stat-lowering results add
            // 1.5 s more below.
            yield return new WaitForSeconds(1f);

            if ((hit == false || debuff_attack || debuff_defense || debuff_accuracy))
            {
                yield return new WaitForSeconds(1.5f);
            }

            if (exhausted_this_turn == false)
            {
                yield return StartCoroutine(after_attack_messaging(enemyPokemon.poke_name, playerPokemon.poke_name));
            }

            // Warns only at exactly 100 mana, one turn before the enemy unleashes.
            if ( enemyPokemon.ultimana == 100 )
            {
                StartCoroutine(BattleDialog.S.ShowMessage("Enemy " + enemyPokemon.poke_name + " is about to unleash!", false));
                yield return new WaitForSeconds(1f);
            }

            BattleDialog.S.Hide();
            PlayerPokemonImage.S.Deactivate();
            PlayerPokemonInfo.S.Deactivate();
            PlayerPokemonImage.S.Activate(playerPokemon);
            PlayerPokemonInfo.S.Activate(playerPokemon);
        }
    }

    // method to check if a pokemon has fainted, and to activate the level up function if need be
    public IEnumerator checkForFainted()
    {
        // The player's side is checked first; if both creatures are fainted, only the player's
        // fainting is handled in this call.
        if (playerPokemon.fainted)
        {
            // Stopping by name works because the flashes were started by name; the white overlay
            // is then left on to mark the fainted creature.
            StopCoroutine("flashPlayer");
            StopCoroutine("flashPlayerUltimate");
            playerImageWhite.SetActive(true);

            yield return StartCoroutine(BattleDialog.S.ShowMessage(playerPokemon.poke_name + " fainted!", true));
            BattleDialog.S.Hide();
            if (!wildEnemy)
            {
                // Cleared only in trainer battles, when either side's creature faints.
                Player.S.seen = false;
            }
        }
        else if (enemyPokemon.fainted)
        {
            // play fainted sound
            if (checkAllFainted(allEnemyPokemon))
            {
                // Victory music starts only when the last enemy creature faints.
                if (wildEnemy)
                {
                    BackgroundMusic.S.source.clip = BackgroundMusic.S.wildVictory;
                }
                else
                {
                    BackgroundMusic.S.source.clip = BackgroundMusic.S.trainerVictory;
                }
                BackgroundMusic.S.source.Play();
            }

            StopCoroutine("flashEnemy");
            StopCoroutine("flashEnemyUltimate");
            enemyImageWhite.SetActive(true);

            yield return StartCoroutine(BattleDialog.S.ShowMessage("Enemy " + enemyPokemon.poke_name + " fainted!", true));
            BattleDialog.S.Hide();

            // Experience goes only to the creature active when the enemy fainted.
            int exp = calculateExp();
            playerPokemon.gain_exp(exp);
            yield return StartCoroutine(BattleDialog.S.ShowMessage(playerPokemon.poke_name + " gained " + exp + " exp!", true));
            BattleDialog.S.Hide();

            if (!wildEnemy)
            {
                Player.S.seen = false;
            }

            // Loops until check_level_up is false, so one large gain can raise several levels,
            // each with its own fanfare and message.
            while (playerPokemon.check_level_up() == true)
            {
                playerPokemon.level_up();
                Debug.Log("exp this level = " + playerPokemon.exp_this_level);
                Debug.Log("exp to next level = " + playerPokemon.exp_to_next_level);
                Debug.Log("total exp = " + playerPokemon.exp);

                // Background music is paused for the fanfare and resumed after the level message.
                BackgroundMusic.S.source.Pause();
                SoundEffects.S.source.clip = SoundEffects.S.fanfare;
                SoundEffects.S.source.Play();

                PlayerPokemonImage.S.Deactivate();
                PlayerPokemonInfo.S.Deactivate();
                PlayerPokemonImage.S.Activate(playerPokemon);
                PlayerPokemonInfo.S.Activate(playerPokemon);
                PlayerPokemonStats.S.Activate(playerPokemon);
                yield return StartCoroutine(BattleDialog.S.ShowMessage(playerPokemon.poke_name + " grew to level " + playerPokemon.level + "!", true));

                BackgroundMusic.S.source.Play();

                PlayerPokemonStats.S.Deactivate();
                if (playerPokemon.new_move == true)
                {
                    yield return StartCoroutine(BattleDialog.S.ShowMessage(playerPokemon.poke_name + " learned " + playerPokemon.new_move_name + "!", true));
                }

                BattleDialog.S.Hide();
            }
        }
    }

    // checks to see if all pokemon i have fainted
    private bool checkAllFainted(Pokemon[] pokemon)
    {
        // Null slots are ignored, so an array holding only nulls, or no slots, counts as all
        // fainted.
        for (int i = 0; i < pokemon.Length; i++)
        {
            if (pokemon[i] != null)
            {
                if (pokemon[i].fainted == false)
                {
                    return false;
                }
            }
        }

        return true;
    }

    // used to calculate the experience the player will gain after a battle
    private int calculateExp()
    {
        // Experience is 280 × enemy level ÷ player level², floored, never below 20.
        int level_difference = Mathf.Abs(playerPokemon.level - enemyPokemon.level);
        float level_ratio = (float)enemyPokemon.level / (float)playerPokemon.level;
        float constant = 1f / playerPokemon.level;

        // For example, player level 5 against level 3: 280 × 0.6 × 0.2 = 33.6, giving 33; player
        // level 10 against level 3 gives 8.4, so the minimum of 20 applies.
        int exp_gained = (int)Mathf.Floor(280 * level_ratio * constant);
        if (exp_gained < 20)
        {
            exp_gained = 20;
        }

        return exp_gained;
    }

    // method to display a dialog box about the results of an attack
    private IEnumerator after_attack_messaging(string attacker_name, string defender_name)
    {
        // Reports a miss alone; otherwise it shows seeding, burning, each lowered stat, a critical
        // hit and effectiveness in that fixed order, one message per flag that is set.
        string miss_message = attacker_name + " missed!";
        string effective_message = "";

        if (!hit)
        {
            yield return StartCoroutine(BattleDialog.S.ShowMessage(miss_message, true));
        }
        else
        {
            if (leech_seed)
            {
                yield return StartCoroutine(BattleDialog.S.ShowMessage(defender_name + " was seeded!", true));
            }

            if (burned)
            {
                yield return StartCoroutine(BattleDialog.S.ShowMessage(defender_name + " was burned!", true));
            }

            if (debuff_attack)
            {
                yield return StartCoroutine(BattleDialog.S.ShowMessage(defender_name + "'s attack fell!", true));
            }
            if (debuff_defense)
            {
                yield return StartCoroutine(BattleDialog.S.ShowMessage(defender_name + "'s defense fell!", true));
            }
            if (debuff_accuracy)
            {
                yield return StartCoroutine(BattleDialog.S.ShowMessage(defender_name + "'s accuracy fell!", true));
            }

            if (crit_hit)
            {
                yield return StartCoroutine(BattleDialog.S.ShowMessage("Critical hit!", true));
            }
            if (super_effective)
            {
                effective_message = "It's super effective!";
                yield return StartCoroutine(BattleDialog.S.ShowMessage(effective_message, true));
            }
            if (not_very_effective)
            {
                effective_message = "It's not very effective...";
                yield return StartCoroutine(BattleDialog.S.ShowMessage(effective_message, true));
            }
        }
    }

    // method to unleash the ultimate attack of a pokemon
    private void unleash_ultimate(Pokemon attacker, Pokemon target)
    {
        // The ultimate goes through attack_target with slot 0 and the final flag set to true,
        // filling the same shared outcome flags as a normal attack.
        attacker.attack_target(target, 0, ref hit, ref crit_hit,
            ref super_effective, ref not_very_effective, ref not_enough_pp, ref debuff_attack,
            ref debuff_defense, ref debuff_accuracy, ref leech_seed, ref burned, false, true);

        // Only the player's mana bar is redrawn here.
        if (attacker == playerPokemon)
        {
            StartCoroutine(PlayerPokemonInfo.S.UpdateManaBar());
        }

        // Sets rather than adds, so the attacker skips exactly exhausted_amt following actions.
        attacker.exhausted_count = exhausted_amt;

        string attackMessage = attacker.poke_name + " used " + attacker.ultimate_attack.attack_name + "!";
        // Not awaited, so the caller's flash and health-bar update run while the message shows.
        StartCoroutine(BattleDialog.S.ShowMessage(attackMessage, false));
    }
}
