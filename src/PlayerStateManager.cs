/*
 * Holds one shared player state, which Start sets to IDLE and nothing here changes afterward.
 * Awake keeps the first instance and destroys the GameObject of any later copy.
 */
using UnityEngine;

public class PlayerStateManager : MonoBehaviour
{
    public static PlayerStateManager instance;

    public enum player_states 
    {
        IDLE,
        RUNNING,
        JUMPING,
        THROWING
    }

    [HideInInspector]
    public player_states current_state;

    private void Awake() 
    {
        if (instance == null) {
            instance = this;
        } else if (instance != this) {
            Destroy(this.gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        current_state = player_states.IDLE;
    }
}
