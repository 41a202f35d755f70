/*
 * Drives four on-screen touch buttons whose sprites and meaning depend on UIManager's current
 * menu. SwitchButtons copies the menu's inactive and active sprite sets into working lists and
 * shows the inactive ones. Down and Up take "left", "right", "throw" or "jump" and set that
 * button's sprite to its active or inactive version. In game and in the main menu, presses feed
 * PlayerInputHandler's touch fields; in submission they call SubmissionManager navigation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TouchController : MonoBehaviour
{
    public enum actions
    {
        LEFT,
        RIGHT,
        THROW,
        JUMP
    }

    /// <summary>
    /// Set by the first instance to wake; later copies destroy their whole game object.
    /// </summary>
    public static TouchController instance;

    public actions action;
    /// <summary>
    /// Indexed 0 left, 1 right, 2 throw, 3 jump; SetInactives, Down and Up need at least four
    /// entries.
    /// </summary>
    public List<GameObject> button_objects;

    /// <summary>
    /// Each list pairs with button_objects by index and needs at least four sprites.
    /// </summary>
    [Header("Button Layouts")]
    public List<Sprite> inactive_menu;
    public List<Sprite> active_menu;
    public List<Sprite> inactive_game;
    public List<Sprite> active_game;
    public List<Sprite> inactive_character_select;
    public List<Sprite> active_character_select;
    public List<Sprite> inactive_submission;
    public List<Sprite> active_submission;

    /// <summary>
    /// Checked only for the main menu, in the order in_cs, in_jb, in_chef; the first true flag
    /// replaces the sprites of the throw slot.
    /// </summary>
    public bool in_jb;
    public Sprite jukebox_inactive;
    public Sprite jukebox_active;
    public bool in_cs;
    public Sprite cs_inactive;
    public Sprite cs_active;
    public bool in_chef;
    public Sprite chef_inactive;
    public Sprite chef_active;

    /// <summary>
    /// Working copies filled by SwitchButtons. They are empty until then, so Down or Up before the
    /// first switch indexes past the end and throws.
    /// </summary>
    private List<Sprite> inactive_buttons = new List<Sprite>();
    private List<Sprite> active_buttons = new List<Sprite>();

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    public void SwitchButtons()
    {

        // Menus not listed here keep the previous lists and sprites.
        switch (UIManager.instance.current_menu)
        {
            case UIManager.menu.INGAME:
                inactive_buttons = new List<Sprite>(inactive_game);
                active_buttons = new List<Sprite>(active_game);
                SetInactives();
                break;
            case UIManager.menu.MAIN:
                // Copies are made so that the slot 2 replacement below never edits inactive_menu
                // or active_menu themselves.
                inactive_buttons = new List<Sprite>(inactive_menu);
                active_buttons = new List<Sprite>(active_menu);
                if (in_cs)
                {
                    inactive_buttons[2] = cs_inactive;
                    active_buttons[2] = cs_active;
                }
                else if (in_jb)
                {
                    inactive_buttons[2] = jukebox_inactive;
                    active_buttons[2] = jukebox_active;
                }
                else if (in_chef)
                {
                    inactive_buttons[2] = chef_inactive;
                    active_buttons[2] = chef_active;
                }
                SetInactives();
                break;
            case UIManager.menu.CHARACTERSELECT:
                inactive_buttons = new List<Sprite>(inactive_character_select);
                active_buttons = new List<Sprite>(active_character_select);
                SetInactives();
                break;
            case UIManager.menu.SUBMISSION:
                inactive_buttons = new List<Sprite>(inactive_submission);
                active_buttons = new List<Sprite>(active_submission);
                SetInactives();
                break;
        }
    }

    void SetInactives()
    {
        // Fixed at four buttons; any extra list entries are ignored.
        for (int i = 0; i < 4; i++)
        {
            button_objects[i].GetComponent<Image>().sprite = inactive_buttons[i];
        }
    }

    public void Down(string action)
    {
        // Action strings other than the four handled here match no branch and do nothing.
        if (action == "left")
        {
            button_objects[0].GetComponent<Image>().sprite = active_buttons[0];
            if (UIManager.instance.current_menu == UIManager.menu.INGAME || UIManager.instance.current_menu == UIManager.menu.MAIN)
            {
                // Left writes -1 and right writes 1 into separate fields, so holding both keeps
                // both values until each button is released.
                PlayerInputHandler.instance.touch_left = -1;
            }
            else if (UIManager.instance.current_menu == UIManager.menu.SUBMISSION)
            {
                // In submission, left maps to Up, right to Down, throw to Next and jump to Back;
                // other menus only change the sprite.
                SubmissionManager.instance.Up();
            }
        }
        else if (action == "right")
        {
            button_objects[1].GetComponent<Image>().sprite = active_buttons[1];
            if (UIManager.instance.current_menu == UIManager.menu.INGAME || UIManager.instance.current_menu == UIManager.menu.MAIN)
            {
                PlayerInputHandler.instance.touch_right = 1;
            }
            else if (UIManager.instance.current_menu == UIManager.menu.SUBMISSION)
            {
                SubmissionManager.instance.Down();
            }
        }
        else if (action == "throw")
        {
            button_objects[2].GetComponent<Image>().sprite = active_buttons[2];
            if (UIManager.instance.current_menu == UIManager.menu.INGAME || UIManager.instance.current_menu == UIManager.menu.MAIN)
            {
                PlayerInputHandler.instance.touch_attack = true;
            }
            else if (UIManager.instance.current_menu == UIManager.menu.SUBMISSION)
            {
                SubmissionManager.instance.Next();
            }
        }
        else if (action == "jump")
        {
            button_objects[3].GetComponent<Image>().sprite = active_buttons[3];
            if (UIManager.instance.current_menu == UIManager.menu.INGAME || UIManager.instance.current_menu == UIManager.menu.MAIN)
            {
                PlayerInputHandler.instance.touch_jump = true;
            }
            else if (UIManager.instance.current_menu == UIManager.menu.SUBMISSION)
            {
                SubmissionManager.instance.Back();
            }
        }
    }

    public void Up(string action)
    {
        if (action == "left")
        {
            // Axis fields are cleared only in game or in the main menu; in any other menu, release
            // only restores the sprite.
            if (UIManager.instance.current_menu == UIManager.menu.INGAME || UIManager.instance.current_menu == UIManager.menu.MAIN)
            {
                PlayerInputHandler.instance.touch_left = 0;
            }
            button_objects[0].GetComponent<Image>().sprite = inactive_buttons[0];
        }
        else if (action == "right")
        {
            if (UIManager.instance.current_menu == UIManager.menu.INGAME || UIManager.instance.current_menu == UIManager.menu.MAIN)
            {
                PlayerInputHandler.instance.touch_right = 0;
            }
            button_objects[1].GetComponent<Image>().sprite = inactive_buttons[1];
        }
        else if (action == "throw")
        {
            // Release restores only the sprite; touch_attack and touch_jump set in Down are not
            // cleared here.
            button_objects[2].GetComponent<Image>().sprite = inactive_buttons[2];
        }
        else if (action == "jump")
        {
            button_objects[3].GetComponent<Image>().sprite = inactive_buttons[3];
        }
    }
}
