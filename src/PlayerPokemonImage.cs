/*
 * Holds one GUI texture that shows a pokemon's back image. It starts hidden, and Activate fills it
 * in and shows it.
 */
using UnityEngine;

public class PlayerPokemonImage : MonoBehaviour {

	public static PlayerPokemonImage S;
	public GUITexture guitexture;

	// Use this for initialization
	void Awake () {
		S = this;
	}
	
	void Start (){
		gameObject.SetActive(false);
	}
	
	public void Deactivate(){
		gameObject.SetActive(false);
	}
	
	public void Activate(Pokemon p){
		guitexture.texture = p.back_image;
		gameObject.SetActive(true);
	}
}
