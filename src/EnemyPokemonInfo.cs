/*
 * Draws the opponent's name, level and health bar in battle. Start collects the child objects in
 * hierarchy order into GTs: index 0 is the name text, 1 is the level and status text, and 2 to 4
 * are three bar textures, one of which is shown according to the health fraction. Activate stores
 * the Pokémon and calls SetText to snap the bar to its value. UpdateHealthBar later animates the
 * bar toward the new fraction, so it needs Activate to have set pokemon first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyPokemonInfo : MonoBehaviour {
    public static EnemyPokemonInfo S;
    public List<GameObject> GTs;
    public Pokemon pokemon;
    
    void Awake() => S = this;

    void Start() {
        // store all child gameobjects into list
        foreach (Transform child in transform) {
            GTs.Add(child.gameObject);
        }
        Deactivate();
    }

    public void Deactivate() {
        gameObject.SetActive(false);
    }

    public void SetText() {
        // initialize status
        string status = String.Empty;
        if(pokemon.status == Status.burned) {
            status = " BRN";
        }
        // set up texts
        GTs[0].GetComponent<GUIText>().text = "" + pokemon.poke_name.ToUpper();
        GTs[1].GetComponent<GUIText>().text = "" + pokemon.level + status;
        // set up health bars
        float newX = pokemon.current_health/((float)pokemon.total_health);
        float y = GTs[4].GetComponent<GUITexture>().transform.localScale.y;
        float z = GTs[4].GetComponent<GUITexture>().transform.localScale.z;
        GTs[2].GetComponent<GUITexture>().transform.localScale = new Vector3(newX, y, z);
        GTs[3].GetComponent<GUITexture>().transform.localScale = new Vector3(newX, y, z);
        GTs[4].GetComponent<GUITexture>().transform.localScale = new Vector3(newX, y, z);

        GTs[2].SetActive(false);
        GTs[3].SetActive(false);
        GTs[4].SetActive(false);

        if(newX > 0.6) {
            GTs[2].SetActive(true);
        } else if(newX > 0.2) {
            GTs[3].SetActive(true);
        } else {
            GTs[4].SetActive(true);
        }
    }

    public IEnumerator UpdateHealthBar() {
        // set up texts
        string status = string.Empty;
        if(pokemon.status == Status.burned) {
            status = " BRN";
        }
        GTs[1].GetComponent<GUIText>().text = ""+pokemon.level+status;
        // set up health bars
        float newX = pokemon.current_health/((float)pokemon.total_health);
        float currentX = GTs[2].GetComponent<GUITexture>().transform.localScale.x;
        float y = GTs[2].GetComponent<GUITexture>().transform.localScale.y;
        float z = GTs[2].GetComponent<GUITexture>().transform.localScale.z;

        // Steps 0.01 every 0.03 seconds until within 0.01 of the target, so a drop from 1.0 to 0.5
        // takes about 50 steps, or roughly 1.5 seconds; the bar stops near the target rather than
        // exactly on it.
        while(Math.Abs(currentX - newX) > 0.01f) {
            if(currentX > newX) {
                currentX -= 0.01f;
            } else {
                currentX += 0.01f;
            }

            // All three bars share one width and only the one matching the current width is left
            // active, so the shown bar switches as the width crosses 0.6 and 0.2.
            GTs[2].SetActive(false);
            GTs[3].SetActive(false);
            GTs[4].SetActive(false);

            if(currentX > 0.6) {
                GTs[2].SetActive(true);
            } else if(currentX > 0.2) {
                GTs[3].SetActive(true);
            } else {
                GTs[4].SetActive(true);
            }

            GTs[2].GetComponent<GUITexture>().transform.localScale = new Vector3(currentX, y, z);
            GTs[3].GetComponent<GUITexture>().transform.localScale = new Vector3(currentX, y, z);
            GTs[4].GetComponent<GUITexture>().transform.localScale = new Vector3(currentX, y, z);
            
            yield return new WaitForSeconds(0.03f);
        }
        
    }

    public void Activate(Pokemon p) {
        pokemon = p;
        SetText();
        gameObject.SetActive(true);
    }
}
