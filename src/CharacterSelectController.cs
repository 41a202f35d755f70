/*
 * Runs a wrapping carousel of skin cards, with the selected card in the middle and smaller copies
 * of its neighbours on the left and right. Start and Enter build the cards from SkinController's
 * current skin, and Exit destroys all three. Update reads horizontal input from the axis or
 * PlayerInputHandler, steps the selection through Left or Right, then blocks further steps for a
 * quarter second through Delay. Submit, attack or jump asks UIManager to leave the screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterSelectController : MonoBehaviour
{
    public static CharacterSelectController instance;

    public List<GameObject> player_card_prefabs;

    public int selected_player_sprite;

    public GameObject left_character;
    public GameObject center_character;
    public GameObject right_character;

    /// <summary>
    /// Every step clears both flags, and Delay restores both together, so the two flags always hold
    /// the same value.
    /// </summary>
    private bool can_left;
    private bool can_right;

    public GameObject current_card;
    public GameObject left_card;
    public GameObject right_card;

    /// <summary>
    /// Copied from the middle card's SkinPurchase every frame in Update.
    /// </summary>
    public bool owned;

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
        selected_player_sprite = SkinController.instance.current_skin;

        can_left = true;
        can_right = true;

        current_card = Instantiate(player_card_prefabs[selected_player_sprite], this.transform);

        SetLeft();
        SetRight();

        if (GameManager.instance.mobile_game) {
            // On mobile, offsetMin raises this panel's lower edge 48 units above its anchors.
            this.transform.GetComponent<RectTransform>().offsetMin = new Vector2(0, 48);
        }
    }

    public void Enter() 
    {
        selected_player_sprite = SkinController.instance.current_skin;
        // The previous current_card is not destroyed here, so Exit should run before Enter.
        // SetLeft and SetRight remove their own old side cards.
        current_card = Instantiate(player_card_prefabs[selected_player_sprite], this.transform);

        SetLeft();
        SetRight();
    }

    public void Exit() 
    {
        Destroy(current_card);
        Destroy(left_card);
        Destroy(right_card);
    }

    // Update is called once per frame
    void Update()
    {
        // Every card prefab needs a SkinPurchase component, or this lookup fails each frame.
        owned = current_card.GetComponent<SkinPurchase>().owned;

        // Holding a direction repeats the step every 0.25 s, because Delay re-enables movement
        // while the input is still held.
        if ((Input.GetAxis("Horizontal") < 0 || PlayerInputHandler.instance.h_dir < 0) && can_left) 
        {
            Left();
            can_left = false;
            can_right = false;
            StartCoroutine(Delay());
        } else if (Input.GetAxis("Horizontal") > 0 || PlayerInputHandler.instance.h_dir > 0) 
        {
            if (can_right) {
                Right();
                can_right = false;
                can_left = false;
                StartCoroutine(Delay());
            }
        } 

        if (Input.GetButtonDown("Submit") || PlayerInputHandler.instance.attack || Input.GetButtonDown("Jump")) 
        {
            UIManager.instance.ExitCharacterSelect();
        }
    }

    /// <summary>
    /// Reopens both directions after a quarter second, which gives about four steps per second
    /// while a direction is held.
    /// </summary>
    public IEnumerator Delay() 
    {
        yield return new WaitForSeconds(.25f);
        can_left = true;
        can_right = true;
    }

    public void Right() 
    {
        // The selection only moves while UIManager reports the character select menu, so input on
        // other menus changes nothing.
        if (UIManager.instance.current_menu == UIManager.menu.CHARACTERSELECT) 
        {
            // Example with four prefabs: index 3 becomes 4, which equals Count, so it wraps to 0.
            selected_player_sprite++;
            if (selected_player_sprite == player_card_prefabs.Count) {
                selected_player_sprite = 0;
            }
            Destroy(current_card);
            current_card = Instantiate(player_card_prefabs[selected_player_sprite], this.transform);
            // The active flag is set only on cards created by stepping, not on the ones made in
            // Start or Enter.
            current_card.GetComponent<SkinPurchase>().active = true;
            SetLeft();
            SetRight();
        } 
    }

    public void Left() 
    {
        if (UIManager.instance.current_menu == UIManager.menu.CHARACTERSELECT) 
        {
            // Example with four prefabs: index 0 becomes -1, so it wraps to 3.
            selected_player_sprite--;
            if (selected_player_sprite == -1) {
                selected_player_sprite = player_card_prefabs.Count - 1;
            }
            Destroy(current_card);
            current_card = Instantiate(player_card_prefabs[selected_player_sprite], this.transform);
            current_card.GetComponent<SkinPurchase>().active = true;
            SetLeft();
            SetRight();
        } 
    }

    /// <summary>
    /// Shows the previous index at 75% scale, offset to (-60, 35). With four prefabs and index 0
    /// selected, it shows index 3.
    /// </summary>
    public void SetLeft() 
    {
        Destroy(left_card);
        // displays smaller card version on the left


        if ((selected_player_sprite - 1) == -1) {
            left_card = Instantiate(player_card_prefabs[player_card_prefabs.Count - 1], this.transform);
            left_card.GetComponent<RectTransform>().localScale = new Vector3(.75f, .75f, 1);
            left_card.GetComponent<RectTransform>().localPosition = new Vector3(-60, 35, 0);
        } else {
            left_card = Instantiate(player_card_prefabs[selected_player_sprite - 1], this.transform);
            left_card.GetComponent<RectTransform>().localScale = new Vector3(.75f, .75f, 1);
            left_card.GetComponent<RectTransform>().localPosition = new Vector3(-60, 35, 0);
        }
    }

    public void SetRight() 
    {
        // Mirrors SetLeft at (60, 35). When the last index is selected, it wraps to index 0.
        Destroy(right_card);
        // displays smaller card version on the right

        if ((selected_player_sprite + 1) == player_card_prefabs.Count) {
            right_card = Instantiate(player_card_prefabs[0], this.transform);
            right_card.GetComponent<RectTransform>().localScale = new Vector3(.75f, .75f, 1);
            right_card.GetComponent<RectTransform>().localPosition = new Vector3(60, 35, 0);
        } else {
            right_card = Instantiate(player_card_prefabs[selected_player_sprite + 1], this.transform);
            right_card.GetComponent<RectTransform>().localScale = new Vector3(.75f, .75f, 1);
            right_card.GetComponent<RectTransform>().localPosition = new Vector3(60, 35, 0);
        }
    }
}
