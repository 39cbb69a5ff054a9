/*
 * Shows the opposing Pokémon's picture: Activate sets the texture to the given Pokémon's front
 * image and shows it, and Deactivate hides it.
 */
using UnityEngine;

public class EnemyPokemonImage : MonoBehaviour {
    public static EnemyPokemonImage S;
    public GUITexture guitexture;

    void Awake() => S = this;

    void Start() => gameObject.SetActive(false);

    public void Deactivate() {
        gameObject.SetActive(false);
    }

    public void Activate(Pokemon p) {
        guitexture.texture = p.front_image;
        gameObject.SetActive(true);
    }
}
