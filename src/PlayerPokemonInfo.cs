/*
 * Shows the player's active Pokemon panel: name, level with a " BRN" tag when burned, current and
 * max health, a health bar with three variants, and a vertical mana bar, all read from the
 * assigned Pokemon. Start collects the child objects into GTs in hierarchy order, so each index is
 * one fixed widget: 0–3 are texts, 4–6 are the high, middle and low bar variants, and 9 is the
 * mana bar. Start then hides the panel. Activate assigns a Pokemon and calls SetText to set every
 * widget at once. The two coroutines then animate the health and mana bars toward new values in
 * 0.01 steps every 0.03 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerPokemonInfo : MonoBehaviour {
	/// <summary>
	/// Set in Awake so other scripts reach the panel as PlayerPokemonInfo.S; a later instance would
	/// replace it.
	/// </summary>
	public static PlayerPokemonInfo S;
	/// <summary>
	/// The code indexes this list by fixed position, so reordering the children under this object
	/// changes which widget each index drives.
	/// </summary>
	public List<GameObject> GTs;

	public Pokemon pokemon;

	private string assetPath;

	/// <summary>
	/// UpdateHealthBar sets this on each step: true while the animated bar fraction is at or below
	/// 0.2.
	/// </summary>
	public bool lowHealth;

	void Awake() {
		S = this;
	}

	void Start () {
		// Children are appended, so any entries already in GTs push every index back.
		foreach (Transform child in transform) {
	    	GTs.Add(child.gameObject);
	    }
		Deactivate();
	}

	public void Deactivate() {
		gameObject.SetActive(false);
	}

	public void SetText() {
		string status = string.Empty;
	    if (pokemon.status == Status.burned) {
	    	status = " BRN";
	    }
		GTs[0].GetComponent<GUIText>().text = string.Empty + pokemon.poke_name.ToUpper();
		GTs[1].GetComponent<GUIText>().text = string.Empty + pokemon.level + status;
		GTs[2].GetComponent<GUIText>().text = string.Empty + pokemon.current_health;
		GTs[3].GetComponent<GUIText>().text = string.Empty + pokemon.total_health;

		// The health fraction is used directly as the bar's x scale; for example, 30 of 45 health
		// gives 0.667.
		float newX = (float)pokemon.current_health / (float) pokemon.total_health;
		float y = GTs[4].GetComponent<GUITexture>().transform.localScale.y;
		float z = GTs[4].GetComponent<GUITexture>().transform.localScale.z;

		GTs[4].GetComponent<GUITexture>().transform.localScale = new Vector3(newX, y, z);
		GTs[5].GetComponent<GUITexture>().transform.localScale = new Vector3(newX, y, z);
		GTs[6].GetComponent<GUITexture>().transform.localScale = new Vector3(newX, y, z);

		// All three variants share one scale and only one is shown: the first above 0.6, the
		// second above 0.2, otherwise the third. A value of 0.667 shows GTs[4].
		GTs[4].SetActive(false);
		GTs[5].SetActive(false);
		GTs[6].SetActive(false);

		if (newX > 0.6) {
			GTs[4].SetActive(true);
		}
		else if (newX > 0.2) {
			GTs[5].SetActive(true);
		}
		else {
			GTs[6].SetActive(true);
		}

		//MANA
		float currentX = GTs[9].GetComponent<GUITexture>().transform.localScale.x;
		// Mana maps to y scale at 0.0093 per point, so the capped value of 100 gives 0.93.
		float newY = pokemon.ultimana * 0.0093f;
		float z3 = GTs[9].GetComponent<GUITexture>().transform.localScale.z;

		GTs[9].GetComponent<GUITexture>().transform.localScale = new Vector3(currentX, newY, z3);
	}
	/// <summary>
	/// Animates from the bar's current x scale toward current_health/total_health, moving 0.01 per
	/// step, while the health number counts along with it. SetText or an earlier run must have set
	/// the bar's starting width.
	/// </summary>
	public IEnumerator UpdateHealthBar() {
		string status = string.Empty;
	    if (pokemon.status == Status.burned) {
	    	status = " BRN";
	    }
		GTs[1].GetComponent<GUIText>().text = string.Empty + pokemon.level + status;
		int healthText = pokemon.current_health;
		int.TryParse(GTs[2].GetComponent<GUIText>().text, out healthText);

		float newX = (float)pokemon.current_health / (float) pokemon.total_health;
		float currentX = GTs[4].GetComponent<GUITexture>().transform.localScale.x;
		float y = GTs[4].GetComponent<GUITexture>().transform.localScale.y;
		float z = GTs[4].GetComponent<GUITexture>().transform.localScale.z;
		

		while (System.Math.Abs(currentX - newX) > 0.01f) {
			// The number comes from the bar width before the step and is clamped so it never
			// passes the real value. Draining 40 max health from 1.0 to 0.5 shows 40, 39, 39 and
			// so on, but never below 20.
			healthText = (int)(pokemon.total_health * currentX);
			if (currentX > newX) {
				currentX -= 0.01f;
				if (healthText < pokemon.current_health) {
					healthText = pokemon.current_health;
				}
			}
			else {
				currentX += 0.01f;
				if (healthText > pokemon.current_health) {
					healthText = pokemon.current_health;
				}
			}
			GTs[4].SetActive(false);
			GTs[5].SetActive(false);
			GTs[6].SetActive(false);
			// The variant and lowHealth follow the animated width, not the target, so the bar
			// changes variant partway through the animation.
			if (currentX > 0.6) {
				GTs[4].SetActive(true);
				lowHealth = false;
			}
			else if (currentX > 0.2) {
				GTs[5].SetActive(true);
				lowHealth = false;
			}
			else {
				GTs[6].SetActive(true);
				lowHealth = true;
			}
			GTs[4].GetComponent<GUITexture>().transform.localScale = new Vector3(currentX, y, z);
			GTs[5].GetComponent<GUITexture>().transform.localScale = new Vector3(currentX, y, z);
			GTs[6].GetComponent<GUITexture>().transform.localScale = new Vector3(currentX, y, z);

			GTs[2].GetComponent<GUIText>().text = string.Empty + healthText;
			// Each 0.01 step takes about 0.03 s, so draining a full bar takes about 100 steps, or
			// roughly 3 seconds.
			yield return new WaitForSeconds(0.03f);
		}
		// After the loop stops within 0.01 of the target, the text is set to the exact health.
		GTs[2].GetComponent<GUIText>().text = string.Empty + pokemon.current_health;
	}

	/// <summary>
	/// Moves the mana bar's y scale toward ultimana * 0.0093 in 0.01 steps, then sets it exactly to
	/// that value so any leftover step error is removed.
	/// </summary>
	public IEnumerator UpdateManaBar() {
		float newY = pokemon.ultimana * 0.0093f;

		float currentY = GTs[9].GetComponent<GUITexture>().transform.localScale.y;
		float x = GTs[9].GetComponent<GUITexture>().transform.localScale.x;
		float z = GTs[9].GetComponent<GUITexture>().transform.localScale.z;
		

		// The loop also ends as soon as currentY falls below zero.
		while (System.Math.Abs(currentY - newY) > 0.01f && currentY >= 0) {
			if (currentY > newY) {
				currentY -= 0.01f;
			}
			else if (currentY <= newY) {
				currentY += 0.01f;
			}
			GTs[9].GetComponent<GUITexture>().transform.localScale = new Vector3(x, currentY, z);
			yield return new WaitForSeconds(0.03f);
		}
		GTs[9].GetComponent<GUITexture>().transform.localScale = new Vector3(x, newY, z);
	}
	/// <summary>
	/// Empties the mana bar at once; Pokemon.recover calls this.
	/// </summary>
	public void ResetManaBar() {
		float x = GTs[9].GetComponent<GUITexture>().transform.localScale.x;
		float z = GTs[9].GetComponent<GUITexture>().transform.localScale.z;

		GTs[9].GetComponent<GUITexture>().transform.localScale = new Vector3(x, 0, z);
	}

	/// <summary>
	/// SetText runs before the object is shown, so the panel's first visible frame already has the
	/// new values.
	/// </summary>
	public void Activate(Pokemon p) {
		pokemon = p;
		SetText();
		gameObject.SetActive(true);
	}
}
