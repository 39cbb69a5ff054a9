using UnityEngine;

/// <summary>
/// Base for anything holding up to six pokemon in a fixed array.
/// </summary>
public abstract class Human : MonoBehaviour {
    public Direction direction;
    public int num_pokemon;
    public Pokemon[] pokemon = new Pokemon[6];

    void Awake() => num_pokemon = 0;

    // getter for rigidbody
    public Rigidbody rigidBody {
        get { return gameObject.GetComponent<Rigidbody>(); }
    }

    // getter for position
    public Vector3 pos {
        get { return transform.position; }
        set { transform.position = value; }
    }

    // gives us a LINE going from the Player in the desired direction
    public Ray GetRay(Direction direction) {
        // Rays start at the object's position and point one world axis for the facing.
        switch(direction) {
            case(Direction.down):
                return new Ray(pos, Vector3.down);
            case(Direction.left):
                return new Ray(pos, Vector3.left);
            case(Direction.right):
                return new Ray(pos, Vector3.right);
            case(Direction.up):
                return new Ray(pos, Vector3.up);
        }
        // Unreachable for defined directions; returns a default ray for values outside the enum.
        return new Ray();
    }

    // useful function to create bit masks for checking raycasts for tiles
    // input: array of layer names (strings). output: an integer for bit masking (the binary represents the layer name indexes in layers)
    public int GetLayerMask(params string[] layerNames) {
        int mask = 0;
        foreach(string layerName in layerNames) {
            mask |= 1 << LayerMask.NameToLayer(layerName);
        }
        return mask;
    }

    // rotate one human direction in the opposite direction
    public void FaceOther(Direction otherDir) {
        Player.S.updateAnimation();
        switch(otherDir) {
            case(Direction.down):
                direction = Direction.up;
                break;
            case(Direction.right):
                direction = Direction.left;
                break;
            case(Direction.left):
                direction = Direction.right;
                break;
            case(Direction.up):
                direction = Direction.down;
                break;
        }
    }

    /// <summary>
    /// Replaces the whole team array and counts it as one pokemon, whatever the array's length.
    /// </summary>
    public void GivePokemon(Pokemon[] pokemon_to_receive) {
        pokemon = pokemon_to_receive;
        num_pokemon++;
    }
}
