/*
 * Holds the game-wide state flags that the menus and dialogue box read and set, and builds the
 * battle data at startup. Awake hides both flash screens, fills pokemon_dict, gives each NPC a
 * fixed team made with create_pokemon and create_attack, and starts the town music. Update opens
 * the pause menu on Return. Transition plays the black and white flashes that lead into a battle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Main : MonoBehaviour {
    public static Main S;

    // variables to store when any menu are handled
    public bool inBattle, inDialogue, paused, itemMenuActive, pokemonMenuActive, pokemonStats1Active, pokemonStats2Active, yesNoMenuActive;
    public Dictionary<string, Pokemon> pokemon_dict;
    public Dictionary<Type, Type> super_effective_dict;
    // npcs
    public NPC npc_1, npc_2, npc_3, gym_trainer_1, gym_trainer_2, gym_trainer_3, Roxy;
    // pokemon textures
    public Texture bulbasaur_front;
    public Texture bulbasaur_back;
    public Texture charmander_front;
    public Texture charmander_back;
    public Texture squirtle_front;
    public Texture squirtle_back;
    public Texture pidgey_front;
    public Texture pidgey_back;
    public Texture rattata_front;
    public Texture rattata_back;
    public GameObject blackscreen;
    public GameObject whitescreen;

    void Awake() {
        S = this;
        // Both flash screens stay hidden until Transition uses them.
        blackscreen.SetActive(false);
        whitescreen.SetActive(false);
        // initialize things for battle
        pokemon_dict = new Dictionary<string, Pokemon>();
        Pokemon charmander = new Pokemon("Charmander", 4, Type.fire, 18, 10, 9, 12, 11, 5);
        Pokemon squirtle = new Pokemon("Squirtle", 7, Type.water, 19, 11, 9, 9, 10, 5);
        Pokemon bulbasaur = new Pokemon("Bulbasaur", 4, Type.grass, 19, 11, 9, 9, 10, 5);
        // Keys are lower-case species names; Dictionary.Add throws on a duplicate key.
        pokemon_dict.Add("squirtle", squirtle);
        pokemon_dict.Add("charmander", charmander);
        pokemon_dict.Add("bulbasaur", bulbasaur);
        // pokemon for gym battles
        Pokemon[] NPC_1 = new Pokemon[1];
        NPC_1[0] = create_pokemon("Charmander", 3);
        // GivePokemon replaces the NPC's whole pokemon array with this one, so each team array is
        // sized to its own count.
        npc_1.GivePokemon(NPC_1);
        Pokemon[] NPC_2 = new Pokemon[2];
        NPC_2[0] = create_pokemon("Squirtle", 2);
        // Index 2 is the third attack slot, so the Pokemon constructor must create at least three
        // slots.
        NPC_2[0].attacks[2] = create_attack("Bubble");
        NPC_2[1] = create_pokemon("Bulbasaur", 3);
        npc_2.GivePokemon(NPC_2);
        Pokemon[] NPC_3 = new Pokemon[2];
        NPC_3[0] = create_pokemon("Squirtle", 3);
        NPC_3[1] = create_pokemon("Charmander", 4);
        NPC_3[1].attacks[2] = create_attack("Ember");
        npc_3.GivePokemon(NPC_3);  
        Pokemon[] GYM_TRAINER_1 = new Pokemon[1];
        GYM_TRAINER_1[0] = create_pokemon("Rattata",7);
        gym_trainer_1.GivePokemon(GYM_TRAINER_1);
        Pokemon[] GYM_TRAINER_2 = new Pokemon[2];
        GYM_TRAINER_2[0] = create_pokemon("Pidgey",7);
        GYM_TRAINER_2[1] = create_pokemon("Squirtle", 7);
        GYM_TRAINER_2[1].attacks[2] = create_attack("Bubble");
        gym_trainer_2.GivePokemon(GYM_TRAINER_2);
        Pokemon[] GYM_TRAINER_3 = new Pokemon[2];
        GYM_TRAINER_3[0] = create_pokemon("Bulbasaur", 8);
        GYM_TRAINER_3[1] = create_pokemon("Rattata", 7);
        gym_trainer_3.GivePokemon(GYM_TRAINER_3);
        Pokemon[] ROXY = new Pokemon[2];
        ROXY[0] = create_pokemon("Squirtle", 8);
        ROXY[0].attacks[2] = create_attack("Bubble");
        ROXY[1] = create_pokemon("Charmander", 9);
        ROXY[1].attacks[2] = create_attack("Ember");
        Roxy.GivePokemon(ROXY);

        // play background music
        BackgroundMusic.S.source.clip = BackgroundMusic.S.palletTown;
        BackgroundMusic.S.source.Play();
    }

    /// <summary>
    /// Builds a species at a given level: the first stat is 9 + 2 × level (8 for Charmander) and
    /// the rest add the level to a fixed base, so Squirtle at level 3 gets 15, 9, 7, 7 and 8. Any
    /// other name returns null.
    /// </summary>
    public Pokemon create_pokemon(string poke_name, int level) {
        if(poke_name == "Pidgey") {
            return new Pokemon("Pidgey", 16, Type.flying, 9+(level*2), 5+(level), 5+(level), 8+(level), 6+(level), level);
        } else if(poke_name == "Rattata") {
            return new Pokemon("Rattata", 19, Type.normal, 9+(level*2), 5+(level), 5+(level), 8+(level), 6+(level), level);
        } else if(poke_name == "Squirtle") {
            return new Pokemon("Squirtle", 7, Type.water, 9+(level*2), 6+(level), 4+(level), 4+(level), 5+(level), level);
        } else if(poke_name == "Bulbasaur") {
            return new Pokemon("Bulbasaur", 4, Type.grass, 9+(level*2), 6+(level), 5+(level), 4+(level), 5+(level), level);
        } else if(poke_name == "Charmander") {
            return new Pokemon("Charmander", 4, Type.fire, 8+(level*2), 5+(level), 5+(level), 6+(level), 6+(level), level);
        }
        return null;
    }

    /// <summary>
    /// Returns null for any name other than Ember or Bubble, so callers must pass one of these.
    /// </summary>
    public Attack create_attack(string attack_name) {
        if(attack_name == "Ember") {
            return new Attack("Ember", 40f, 25, 100f, true, Type.fire);
        } else if (attack_name == "Bubble") {
            return new Attack("Bubble", 20f, 25, 100f, true, Type.water);
        }
        return null;
    }

    void Update() {
        // to give us ability to pause game and open PAUSEMENU
        if(!inDialogue && Input.GetKeyDown(KeyCode.Return)) {
            Player.S.pressingInput = false;
            Player.S.updateAnimation();
            StartCoroutine(PauseMenu.S.Activate());
        }
    }
    /// <summary>
    /// Sets inBattle before flashing, then runs nine black-white cycles of three 0.08-second waits,
    /// about 2.2 seconds in all, and clears both screens at the end.
    /// </summary>
    public IEnumerator Transition() {
        inBattle = true;
        blackscreen.SetActive(false);
        whitescreen.SetActive(false);
        for(int i = 0; i < 9; i++) {
            yield return new WaitForSeconds(0.08f);
            blackscreen.SetActive(true);
            yield return new WaitForSeconds(0.08f);
            whitescreen.SetActive(true);
            blackscreen.SetActive(false);
            yield return new WaitForSeconds(0.08f);
            whitescreen.SetActive(false);
        }
        blackscreen.SetActive(false);
        whitescreen.SetActive(false);
    }
}
