using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the scene the way play/ does and drives it with keys through the start's own stepping.
/// No script may throw in a test built on it.
/// </summary>
public abstract class Game : IDisposable {
    readonly StringWriter screen = new StringWriter();
    readonly Session session;

    protected Game() {
        session = new Session(screen, 7);
    }

    /// <summary>Types the keys and returns what the screen printed meanwhile.</summary>
    protected string Keys(string keys) {
        int start = screen.GetStringBuilder().Length;
        session.Run(keys);
        return screen.ToString().Substring(start);
    }

    /// <summary>Presses the key until the condition holds, at most the given times.</summary>
    protected string KeysUntil(string key, Func<bool> done, int most = 80) {
        string shown = string.Empty;
        for (int i = 0; i < most && !done(); i++) {
            shown += Keys(key);
        }
        Assert.True(done(), "not reached: " + shown);
        return shown;
    }

    protected static Player player { get { return Player.S; } }

    /// <summary>Puts the player on a tile, as a door would.</summary>
    protected static void Place(int x, int y) {
        player.MoveThroughDoor(new Vector3(x, y));
    }

    protected static Vector3 Tile(float x, float y) { return new Vector3(x, y, -0.1f); }

    protected static Pokemon Give(string poke_name, int level) {
        Pokemon p = Main.S.create_pokemon(poke_name, level);
        player.pokemon[player.num_pokemon++] = p;
        return p;
    }

    /// <summary>Walks the long grass of Route 1 until a wild battle starts, then through its opening messages.</summary>
    protected string WildBattle() {
        Place(65, 74);
        string shown = string.Empty;
        for (int i = 0; i < 60 && !Main.S.inBattle; i++) {
            shown += Keys(i % 2 == 0 ? "UpArrow" : "DownArrow");
        }
        return shown + KeysUntil("A", () => BattleActionMenu.S.gameObject.activeSelf, 8);
    }

    public void Dispose() {
        Assert.Equal(0, EngineLoop.exceptions);
    }
}
