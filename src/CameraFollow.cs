using UnityEngine;

public class CameraFollow : MonoBehaviour {
    public static CameraFollow S;

    void Awake() => S = this;

    /// <summary>
    /// Runs every frame, so the camera never lags the player; it needs Player.S to exist before the
    /// first Update.
    /// </summary>
    void Update() {
        // get position of player and keep the camera z position
        Vector3 player_pos = Player.S.transform.position;
        // Keeping the camera's own z stops it from moving onto the player's depth plane.
        player_pos.z = Camera.main.transform.position.z;
        // shift camera over for animataion
        player_pos.x += 0.5f;
        // send camera position to player position
        transform.position = player_pos;
    }
}
