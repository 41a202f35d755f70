using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public static LevelManager instance;
    // The player prefab; current_player is the one spawned for the run.
    public GameObject player;
    public GameObject current_player;
    public GameObject level;
    public float level_spawn_offset;
    public int lives;
    public bool boss_active;

    private void Awake() 
    {
        if (instance == null) {
            instance = this;
        } else if (instance != this) {
            Destroy(this.gameObject);
        }
    }

    // This component starts disabled; UIManager.StartGame enables it, so Start runs when a run begins.
    void Start()
    {
        // The player is spawned as a child of the spawn, so moving the spawn moves the player too.
        Transform spawn = GameObject.FindGameObjectWithTag("player_spawn").transform;
        current_player = Instantiate(player, spawn.position, Quaternion.identity, spawn);
    }
}
