using UnityEngine;

public class PlayerInputHandler : MonoBehaviour
{
    public static PlayerInputHandler instance;
    public float touch_left;
    public float touch_right;
    public bool touch_attack;
    public bool touch_jump;
    public bool player_active;
    public float h_dir;
    public bool attack;

    private void Awake() 
    {
        if (instance == null) {
            instance = this;
        } else if (instance != this) {
            Destroy(this.gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        h_dir = touch_left + touch_right;
        attack = touch_attack;
        // A tap is one press: the attack is read for a single frame.
        touch_attack = false;
    }
}
