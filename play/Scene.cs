using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part that a Unity scene file would hold: every object, child and field the scripts
/// read (see shared/scene.md), built with the engine stand-in. Placeholder art and sound are blank
/// objects named after their field.
/// </summary>
public static class Scene {
    public static readonly string[] layers = { "Player", "NPC", "Immovable", "WaterTile", "Item", "Sign", "Ledge", "Grass" };

    // Pallet Town, Route 1 and Viridian City's south edge; the top row is y 128, the left column x 55.
    static readonly string[] outdoors = {
        "IIIIIISIIIIIIIIIIIIIIIII",
        "IOOOOOOOOOOOOOOOOOOOOIII",
        "IOSOOOOOOOOOOOOOOOOOOIII",
        "IOOOOOOIIIIIOOIIIIIIOIII",
        "IOOOOOOIIIIIOOIIIIIIOIII",
        "IOOOOOOIIIIIOOIIIIIIOIII",
        "IOOOOOOIIDIIOOIIDIIIOIII",
        "IOOOOOOOOOOOOOOOOOOOOIII",
        "IOOOOOOOOOOOOOOOOOOOOIII",
        "IOOOOOOOOOOOOOOOOOOOOIII",
        "ITTTTOOOOOOOOOOOOOOOOIII",
        "ITTTTOOOOOOOOOOOOOOOOIII",
        "ITTTTOOOOOOOOOOOOOOOOIII",
        "IOOOOOOOOOOOOOOOOOOOOIII",
        "IOOOOOOOOOOOOOOOOOOOOIII",
        "ITTTTTTTTTTOOTTTTTTTTIII",
        "IIIIIIITTOOOOOOTTTTTTIII",
        "IIIIIIITTOOOOOOTTTTTTIII",
        "IIIIIIITTOOOOOOTTTTTTIII",
        "IIIIIIITTOOOOOOTTTTTTIII",
        "IIIIIIITTOOOOOOTTTTTTIII",
        "IIIIIIITTOOOOOOTTTTTTIII",
        "IIIIIIITTOOOOOOTTTTTTIII",
        "IIIIIIITTOOOOOOTTTTTTIII",
        "IIIIIIITTOOOOOOOTTTTTIII",
        "IIIIIIITTOOOOOOTTTTTTIII",
        "IIIIIIITTOOOOOOTTTTTTIII",
        "IIIIIIITTOOOOGGTTTTTTIII",
        "IIIIIIITTOOOOGGTTTTTTIII",
        "IIIIIIITTOOOOOOTTTTTTIII",
        "IIIIIIITTOOOOOOTTTTTTIII",
        "IIIIIIITTOOOOOOTTTTTTIII",
        "IIIIIIITTOOOOOOTTTTTTIII",
        "IIIIIIITOOOOOOOTTTTTTIII",
        "IIIIIIITTOOOOOOTTTTTTIII",
        "IIIIIIITTOOOOOOTTTTTTIII",
        "IIIIIIITTOOOOOOTTTTTTIII",
        "IIIIIIITTOOOOOOTTTTTTIII",
        "IIIIIIITTOOOOOOTTTTTTIII",
        "IIIIIIITTOOOOOOTTTTTTIII",
        "IIIIIIITTOOOOOOTTTTTTIII",
        "IIIIIIITTOOOOOOTTTTTTIII",
        "IIIIIIITTOOLLLLTTTTTTIII",
        "IIIIIIIOOOOOOOOOOOOOOIII",
        "IIIIIIIOOOOOOOOOOTTTTIII",
        "IIIIIIIOOOOOOOOOOTTTTIII",
        "IIIIIIIOOOOOOOOOOTTTTIII",
        "IIIIIIIOOOOOOOOOOTTTTIII",
        "IIIIIIIOOOOOSOOOOTTTTIII",
        "IIIIIIIOOOOOOOOOOTTTTIII",
        "IIIIIIIOOOOOOOOOOTTTTIII",
        "IIIIIIIGGGGOOOOOOOOOOIII",
        "IIIIIIIGGGGOOOOOOOOOOIII",
        "IIIIIIIGGGGOOOOOOOOOOIII",
        "IIIIIIIGGGGOOOOOOOOOOIII",
        "IIIIIIIGGGGOOOOOOOOOOIII",
        "IIIIIIIOOOOOOOOOOOOOOIII",
        "IIIIIIIOOOOOOOOOOOOOOIII",
        "IIIIIIIOOOOOOOOOOOOOOIII",
        "IIIIIIIIIIIOOIIIIIIIIIII",
        "IIIIIIIIIIOOOOIIIIOOOOOI",
        "IIIIIIIIIIOOOOIIIIOOOOOI",
        "IIIIIIOOSOOOOOOOSOOOOOOI",
        "IIIIIIOOOOOOOOOOOOOOOOOI",
        "IIIIIIOOOOOOOOOOOOOOOOOI",
        "IIIIIIOOOOOOOOOOOOOOOOOI",
        "IIIIIIOOOOOOSOOOOOOOOOOI",
        "IIIIIIOOOOOOOOOOOOOIIIII",
        "IIIIIIOOOOOOOOOOOOOIIIII",
        "IIIIIIOOOOOOOOOOOOOIIIII",
        "IIIIIIOOOOOOOOOOOOSIDIII",
        "IIIIIIOWWWOOOOOOOOOOOOOI",
        "IIIIIIOWWWOOOOOOOOOOOOOI",
        "IIIIIIOWWWOOOOOOOOOOOOOI",
        "IIIIIIOOOOOOOOOOOOOOOOOI",
        "IIIIIIIIIIIIIIIIIIIIIIII",    };

    // Oak's lab: x 10 to 19, y 75 down to 64.
    static readonly string[] lab = {
        "IIIIIIIIII",
        "IOOOOOOOOI",
        "IOOOOOOOOI",
        "IOOOOOOOOI",
        "IOOOOOOOOI",
        "IOOOOOOOOI",
        "IOOOOOOOOI",
        "IOOOOOOOOI",
        "IOOOOOOOOI",
        "IOOOOOOOOI",
        "IOOOOOOOOI",
        "IIIIDIIIII",
    };

    // The Pokemon center: x -12 to -1, y 71 down to 64; the nurse stands in the counter's gap.
    static readonly string[] center = {
        "IIIIIIIIIIII",
        "IOOOOOOOOOOI",
        "IOOOOOOOOOOI",
        "IIIIIOIIIIII",
        "IOOOOOOOOOOI",
        "IOOOOOOOOOOI",
        "IOOOOOOOOOOI",
        "IIIIIDIIIIII",
    };

    // The gym: x -100 to -90, y 80 down to 64.
    static readonly string[] gym = {
        "IIIIIIIIIII",
        "IOOOOOOOOOI",
        "IOOOOOOOOOI",
        "IOOOOOOOOOI",
        "IOOOOOOOOOI",
        "IOOOOOOOOOI",
        "IOOOOOOOOOI",
        "IOOOOOOOOOI",
        "IOOOOOOOOOI",
        "IOOOOOOOOOI",
        "IOOOOOOOOOI",
        "IOOOOOOOOOI",
        "IOOOOOOOOOI",
        "IOOOOOOOOOI",
        "IOOOOOOOOOI",
        "IOOOOOOOOOI",
        "IIIIIDIIIII",
    };

    // Where each door puts the player.
    static readonly Dictionary<(int, int), Vector3> doors = new Dictionary<(int, int), Vector3> {
        { (75, 58), new Vector3(14, 65) }, { (14, 64), new Vector3(75, 57) },
        { (64, 122), new Vector3(-7, 65) }, { (-7, 64), new Vector3(64, 121) },
        { (71, 122), new Vector3(-95, 65) }, { (-95, 64), new Vector3(71, 121) },
    };

    // The layer each tile's raycasts look for; doors stay on Default.
    static readonly Dictionary<TileType, string> tileLayers = new Dictionary<TileType, string> {
        { TileType.immovable, "Immovable" }, { TileType.tree, "Immovable" }, { TileType.water, "WaterTile" },
        { TileType.longGrass, "Grass" }, { TileType.ledge, "Ledge" }, { TileType.sign, "Sign" }, { TileType.door, "Default" },
    };

    static readonly List<GameObject> roots = new List<GameObject>();

    /// <summary>Builds every object inactive, sets its fields, then activates them in creation order.</summary>
    public static void Build() {
        EngineLoop.Reset(layers);
        roots.Clear();

        BackgroundMusic music = Root("BackgroundMusic").AddComponent<BackgroundMusic>();
        music.source = music.GetComponent<AudioSource>();
        SoundEffects effects = Root("SoundEffects").AddComponent<SoundEffects>();
        effects.source = effects.GetComponent<AudioSource>();
        LowHealth lowHealth = Root("LowHealth").AddComponent<LowHealth>();
        lowHealth.source = lowHealth.GetComponent<AudioSource>();

        GameObject camera = Root("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(65.5f, 65, -10);
        camera.AddComponent<Camera>();
        Main main = camera.AddComponent<Main>();
        camera.AddComponent<CameraFollow>();
        main.blackscreen = Root("blackscreen");
        main.blackscreen.AddComponent<GUITexture>();
        main.whitescreen = Root("whitescreen");
        main.whitescreen.AddComponent<GUITexture>();

        GameObject playerObject = Root("Player");
        playerObject.tag = "Player";
        playerObject.layer = LayerMask.NameToLayer("Player");
        playerObject.transform.position = new Vector3(65, 65, -0.1f);
        Player player = playerObject.AddComponent<Player>();
        playerObject.AddComponent<SpriteRenderer>();
        playerObject.AddComponent<Animator>();
        playerObject.AddComponent<BoxCollider>();
        playerObject.AddComponent<Rigidbody>();
        player.moveSpeed = 4;
        player.tileSize = 1;

        Transform people = Root("NPCs").transform;
        main.npc_1 = Trainer(people, "npc_1", 70, 82, Direction.left, 5, "You're a trainer? Let's battle!");
        main.npc_2 = Trainer(people, "npc_2", 63, 95, Direction.right, 6, "My Pokemon are itching for a fight!");
        main.npc_3 = Trainer(people, "npc_3", 70, 104, Direction.left, 6, "Nobody gets past me to Viridian!");
        main.gym_trainer_1 = Trainer(people, "gym_trainer_1", -97, 68, Direction.right, 3, "You want to see Roxy? Beat me first!");
        main.gym_trainer_2 = Trainer(people, "gym_trainer_2", -93, 71, Direction.left, 3, "The gym is no place for beginners!");
        main.gym_trainer_3 = Trainer(people, "gym_trainer_3", -97, 74, Direction.right, 3, "Roxy's trainers don't lose!");
        main.Roxy = Trainer(people, "Roxy", -95, 79, Direction.down, 3, "I'm Roxy, the Viridian gym leader. Show me your best!");
        Person(people, "Nurse", -7, 68, Direction.down, "Welcome! Your Pokemon are fully healed.").tag = "Nurse";
        NPC guard_1 = Person(people, "guard_1", 66, 69, Direction.down, "It's dangerous to go out without a Pokemon. See Professor Oak!");
        NPC guard_2 = Person(people, "guard_2", 67, 69, Direction.down, "Route 1 is full of wild Pokemon. Get one from Oak's lab first!");
        NPC wanderer = Person(people, "wanderer", 69, 63, Direction.down, "I love a stroll round Pallet Town.");
        wanderer.wandering = true;
        wanderer.horizontalWanderLimit = 1;
        wanderer.verticalWanderLimit = 1;
        wanderer.minimumWanderingTime = 10;
        wanderer.wanderingRate = 50;
        Person(people, "talker", 62, 60, Direction.right, "Technology is incredible! You can carry Pokemon in balls!");

        GameObject dialogue = Root("Dialogue");
        dialogue.AddComponent<Dialogue>();
        Child(dialogue, "Text").AddComponent<Text>();
        Child(dialogue, "DialogueBackground").AddComponent<GUITexture>();

        PauseMenu pause = Root("PauseMenu").AddComponent<PauseMenu>();
        string[] items = { "POKEDEX", "POKEMON", "ITEM", "PLAYER", "SAVE", "OPTION", "EXIT" };
        for (int i = 0; i < items.Length; i++) {
            Label(pause.gameObject, items[i], "> " + items[i]).transform.position = new Vector3(0.8f, 0.9f - 0.1f * i);
        }
        pause.pokedex = Screen("pokedex", "POKEDEX: no Pokemon seen yet");
        pause.playerMenu = Screen("playerMenu", "PLAYER: trainer card");
        pause.saveMenu = Screen("saveMenu", "SAVE: saving is not ready yet");
        pause.optionsMenu = Screen("optionsMenu", "OPTION: text speed, sound");

        GameObject itemMenu = Root("ItemMenu");
        itemMenu.AddComponent<ItemMenu>();
        string[] bag = { "POKEBALL", "POTION", "ANTIDOTE" };
        Labels(itemMenu, "cursor", "> ", bag);
        Labels(itemMenu, "", "", bag);
        Labels(itemMenu, "count", "x", "0", "0", "0");

        GameObject party = Root("PokemonMenu");
        party.AddComponent<PokemonMenu>();
        Labels(party, "cursor", "> slot ", "1", "2", "3", "4", "5", "6");
        Pictures(party, "frame", 6, 0.6f);
        foreach (string field in new[] { "name", "level", "HP", "max HP" }) {
            Labels(party, field, "", "", "", "", "", "", "");
        }
        foreach (string bar in new[] { "high", "mid", "low" }) {
            Pictures(party, bar, 6, 0.6f);
        }

        GameObject yesNo = Root("YesNoMenu");
        yesNo.AddComponent<YesNoMenu>();
        Labels(yesNo, "", "> ", "YES", "NO");

        GameObject stats1 = Root("PokemonStats1");
        stats1.AddComponent<PokemonStats1>();
        Pictures(stats1, "image", 1, 1);
        foreach (string field in new[] { "number", "name", "level", "HP", "max HP", "type", "owner", "attack", "defense", "speed", "special" }) {
            Label(stats1, field, "");
        }
        foreach (string bar in new[] { "high", "mid", "low" }) {
            Pictures(stats1, bar, 1, 0.6f);
        }

        GameObject stats2 = Root("PokemonStats2");
        stats2.AddComponent<PokemonStats2>();
        Pictures(stats2, "image", 1, 1);
        foreach (string field in new[] { "number", "name", "exp", "exp to next level", "level", "move 1", "move 2", "move 3", "move 4" }) {
            Label(stats2, field, "");
        }

        GameObject battle = Root("BattleMain");
        BattleMain battleMain = battle.AddComponent<BattleMain>();
        foreach (FieldInfo field in typeof(BattleMain).GetFields()) {
            if (field.FieldType == typeof(GameObject)) {
                GameObject effect = Child(battle, field.Name);
                effect.AddComponent<GUITexture>();
                field.SetValue(battleMain, effect);
            }
        }

        GameObject battleDialog = Root("BattleDialog");
        battleDialog.AddComponent<BattleDialog>();
        Child(battleDialog, "Text").AddComponent<Text>();

        GameObject actions = Root("BattleActionMenu");
        actions.AddComponent<BattleActionMenu>();
        Labels(actions, "", "> ", "FIGHT", "ITEM", "POKEMON", "RUN");

        GameObject attacks = Root("BattleAttackMenu");
        attacks.AddComponent<BattleAttackMenu>();
        Labels(attacks, "cursor", "> move ", "1", "2", "3", "4");
        Labels(attacks, "move", "", "", "", "", "");

        GameObject attackInfo = Root("BattleAttackInfo");
        BattleAttackInfo info = attackInfo.AddComponent<BattleAttackInfo>();
        info.typeText = Label(attackInfo, "typeText", "").GetComponent<GUIText>();
        info.ppCurrentText = Label(attackInfo, "ppCurrentText", "").GetComponent<GUIText>();
        info.ppTotalText = Label(attackInfo, "ppTotalText", "").GetComponent<GUIText>();
        info.manaText = Label(attackInfo, "manaText", "").GetComponent<GUIText>();

        GameObject pokemonSwitch = Root("BattlePokemonSwitch");
        pokemonSwitch.AddComponent<BattlePokemonSwitch>();
        Labels(pokemonSwitch, "", "> ", "SWITCH", "STATS", "CANCEL");

        GameObject playerInfo = Root("PlayerPokemonInfo");
        playerInfo.AddComponent<PlayerPokemonInfo>();
        Labels(playerInfo, "", "", "name", "level", "HP", "max HP");
        foreach (string bar in new[] { "high", "mid", "low" }) {
            Pictures(playerInfo, bar, 1, 1);
        }
        Pictures(playerInfo, "frame", 2, 1);
        Pictures(playerInfo, "energy", 1, 1).transform.localScale = new Vector3(1, 0, 1);

        GameObject enemyInfo = Root("EnemyPokemonInfo");
        enemyInfo.AddComponent<EnemyPokemonInfo>();
        Labels(enemyInfo, "", "", "name", "level");
        foreach (string bar in new[] { "high", "mid", "low" }) {
            Pictures(enemyInfo, bar, 1, 1);
        }

        GameObject playerStats = Root("PlayerPokemonStats");
        playerStats.AddComponent<PlayerPokemonStats>();
        Labels(playerStats, "", "", "attack", "defense", "speed", "special");

        GameObject playerImage = Root("PlayerPokemonImage");
        playerImage.AddComponent<PlayerPokemonImage>().guitexture = playerImage.AddComponent<GUITexture>();
        GameObject enemyImage = Root("EnemyPokemonImage");
        enemyImage.AddComponent<EnemyPokemonImage>().guitexture = enemyImage.AddComponent<GUITexture>();

        GameObject map = Root("Map");
        Tiles(map, outdoors, 55, 128);
        Tiles(map, lab, 10, 75);
        Tiles(map, center, -12, 71);
        Tiles(map, gym, -100, 80);
        Ground(map, "Potion", 65, 63);
        Ground(map, "Pokeball", 75, 72);
        string[] starters = { "Charmander", "Squirtle", "Bulbasaur" };
        string[] kinds = { "fire", "water", "grass" };
        for (int slot = 0; slot < 3; slot++) {
            GameObject ball = Item(map, "starter " + starters[slot], 13 + slot, 71);
            ball.tag = "Starter";
            Pokeball starter = ball.AddComponent<Pokeball>();
            starter.pokemon_slot = slot;
            starter.pokemon_name = starters[slot];
            starter.speech = "So you want " + starters[slot] + ", the " + kinds[slot] + " Pokemon?";
            starter.already_chosen_speech = "That's Professor Oak's last Pokemon.";
            starter.guard_1 = guard_1;
            starter.guard_2 = guard_2;
        }

        Placeholders(music);
        Placeholders(effects);
        Placeholders(lowHealth);
        Placeholders(main);
        Placeholders(player);
        foreach (GameObject root in roots) {
            root.SetActive(true);
        }
    }

    static GameObject Root(string name) {
        GameObject o = new GameObject(name);
        o.SetActive(false);
        roots.Add(o);
        return o;
    }

    static GameObject Child(GameObject parent, string name) {
        GameObject o = new GameObject(name);
        o.transform.parent = parent.transform;
        return o;
    }

    static GameObject Label(GameObject parent, string name, string text) {
        GameObject o = Child(parent, name);
        o.AddComponent<GUIText>().text = text;
        return o;
    }

    /// <summary>One GUIText child for each text, named after the text unless a name is given.</summary>
    static void Labels(GameObject parent, string name, string prefix, params string[] texts) {
        foreach (string text in texts) {
            Label(parent, name == "" ? text : name, prefix + text);
        }
    }

    static GameObject Pictures(GameObject parent, string name, int count, float width) {
        GameObject o = null;
        for (int i = 0; i < count; i++) {
            o = Child(parent, name);
            o.AddComponent<GUITexture>();
            o.transform.localScale = new Vector3(width, 1, 1);
        }
        return o;
    }

    static GameObject Screen(string name, string text) {
        GameObject o = Root(name);
        o.AddComponent<GUIText>().text = text;
        return o;
    }

    static NPC Person(Transform parent, string name, int x, int y, Direction facing, string speech) {
        GameObject o = Child(parent.gameObject, name);
        o.layer = LayerMask.NameToLayer("NPC");
        o.transform.position = new Vector3(x, y, -0.1f);
        NPC npc = o.AddComponent<NPC>();
        Placeholders(npc);
        Sprite[] facings = { npc.downSprite, npc.leftSprite, npc.upSprite, npc.rightSprite };
        o.AddComponent<SpriteRenderer>().sprite = facings[(int)facing];
        o.AddComponent<Animator>();
        o.AddComponent<BoxCollider>();
        npc.speech = speech;
        npc.moveSpeed = 4;
        npc.tileSize = 1;
        return npc;
    }

    static NPC Trainer(Transform parent, string name, int x, int y, Direction facing, float sightRange, string speech) {
        NPC npc = Person(parent, name, x, y, facing, speech);
        npc.hostile = true;
        npc.sightRange = sightRange;
        npc.defeat_speech = "Aw, I lost! You're strong.";
        npc.after_battle_speech = "I'll train harder and beat you next time.";
        return npc;
    }

    static GameObject Item(GameObject map, string name, int x, int y) {
        GameObject o = Child(map, name);
        o.layer = LayerMask.NameToLayer("Item");
        o.transform.position = new Vector3(x, y);
        o.AddComponent<BoxCollider>();
        return o;
    }

    static void Ground(GameObject map, string item_name, int x, int y) {
        Item(map, item_name, x, y).AddComponent<ItemGround>().item_name = item_name;
    }

    /// <summary>Each map character casts to its TileType; open tiles need no collider.</summary>
    static void Tiles(GameObject map, string[] rows, int left, int top) {
        for (int row = 0; row < rows.Length; row++) {
            for (int column = 0; column < rows[row].Length; column++) {
                TileType tile = (TileType)rows[row][column];
                if (tile == TileType.open) {
                    continue;
                }
                int x = left + column;
                int y = top - row;
                GameObject o = Child(map, tile.ToString());
                o.transform.position = new Vector3(x, y);
                o.AddComponent<BoxCollider>();
                o.layer = LayerMask.NameToLayer(tileLayers[tile]);
                if (tile == TileType.sign) {
                    o.AddComponent<Sign>();
                } else if (tile == TileType.door) {
                    o.AddComponent<Door>().doorPos = doors[(x, y)];
                }
            }
        }
    }

    /// <summary>Every empty art and sound field gets a blank placeholder named after the field.</summary>
    static void Placeholders(Component component) {
        foreach (FieldInfo field in component.GetType().GetFields()) {
            if (field.GetValue(component) != null) {
                continue;
            }
            if (field.FieldType == typeof(AudioClip)) {
                field.SetValue(component, new AudioClip(field.Name));
            } else if (field.FieldType == typeof(Texture)) {
                field.SetValue(component, new Texture(field.Name));
            } else if (field.FieldType == typeof(Sprite)) {
                field.SetValue(component, new Sprite(field.Name));
            }
        }
    }
}
