using UnityEngine;

public class Door : MonoBehaviour {
    public Vector3 doorPos;

    /// <summary>
    /// Only objects tagged Player move; other collisions are ignored.
    /// </summary>
    void OnCollisionEnter(Collision coll) {
        // if collision is with the player spawn them back outside
        if(coll.gameObject.tag == "Player") {
            Player.S.MoveThroughDoor(doorPos);
        }
    }
}
