/*
 * Drives the game's screen flow from a start screen, through a shop hub with character, sound and
 * chef sub-menus, to gameplay and pause. Other methods change screens only by setting
 * current_menu, and each Update activates the single UI root that matches it. Coroutines animate
 * the transitions: fading the shop exterior, sliding the touch panel and camera together on
 * mobile, panning and zooming the camera into play, and flying the versus cards. EnterShop spawns
 * the shop player that StartButton later destroys, and StartButton's StartGame waits for
 * LevelManager to produce a player before it runs the intro.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Each value maps to exactly one UI root in Update's switch, so a new value needs a new root
    /// and a case that disables all the others.
    /// </summary>
    public enum menu {START,
                        MAIN,    // Main menu 
                        CHARACTERSELECT, // Character select menu
                        SOUND,  // Volume select
                        INGAME, // Game doesn't have a super complex UI, only being used for lives so far
                        SUBMISSION,  // Submission menu (low priority)
                        PAUSE, // Pause screen
                        CHEF // Chef shop
    }
    
    // everyone loves singletons
    // holds track of reference to this singleton self
    public static UIManager instance = null; 

    // Current active menu to be displayed
    public menu current_menu;

    /// <summary>
    /// UpdateLives reads indices 0 to 4, one per life from 1 up to 5 or more, so the list needs at
    /// least five sprites.
    /// </summary>
    public List<Sprite> life_sprites;
    /// <summary>
    /// Indexed directly by the boss argument of BossFightCards.
    /// </summary>
    public List<Sprite> boss_card_sprites;
    /// <summary>
    /// Indexed by SkinController's current_skin, so the order must match the skin order.
    /// </summary>
    public List<Sprite> player_card_sprites;

    public GameObject boss_card_prefab;
    public GameObject player_card_prefab;
    public GameObject vs_prefab;

    /// <summary>
    /// Slid between local y -190 (hidden) and -140 (shown) in steps of 5 by DisableTouch and
    /// EnableTouch.
    /// </summary>
    public GameObject touch;
    /// <summary>
    /// Switched off while the touch panel and camera are moving, then switched back on.
    /// </summary>
    public GameObject death_zone;
    /// <summary>
    /// Counts consecutive frames with Jump held and resets on release, so the threshold in Update
    /// is a frame count rather than a time: 100 frames is about 1.7 seconds at 60 fps.
    /// </summary>
    public int start_counter;

    public GameObject menu_ui;
    public GameObject character_select_ui;
    public GameObject start_ui;
    public GameObject in_game_ui;
    public GameObject submission_ui;
    public GameObject sound_ui;
    public GameObject pause_ui;
    public GameObject chef_ui;

    /// <summary>
    /// Indexed by current_skin when StartButton sets up animation_player.
    /// </summary>
    public List<RuntimeAnimatorController> anim_controllers;

    // Input manager for player
    Rewired.Player input_manager;

    // Animation player
    GameObject animation_player;

    // Player in the Chef shop
    public GameObject player;
    public GameObject player_prefab;

    /// <summary>
    /// Set by StartButton so holding Jump cannot start the game a second time.
    /// </summary>
    public bool started = false;

    public GameObject game_manager;

    // Outside the shop
    public GameObject shop_outside;

    /// <summary>
    /// The first instance to wake claims the static slot, and any later copy destroys its own
    /// GameObject.
    /// </summary>
    void Awake() {
        // Make sure only one singleton of this object exists
        if (instance == null) {
            instance = this;
        }
        else if (instance != this) {
            Destroy(this.gameObject);
        }
    }

    void Start()
    {
        // Canvas cam
        if (GetComponent<Canvas>().worldCamera == null) {
            // Falls back to the main camera when no camera was assigned to the canvas.
            GetComponent<Canvas>().worldCamera = Camera.main;
        }

        // Rewired player 0 supplies the "attack" button that Update also accepts on the start
        // screen.
        input_manager = Rewired.ReInput.players.GetPlayer(0);
        // Looked up by exact name; StartButton, EnterShop and StartGame use this field without a
        // null check.
        animation_player = GameObject.Find("animation_player");

        start_counter = 0;

        current_menu = menu.START;
    }

    void Update()
    {
        if (Input.GetButton("Jump")) {
            start_counter++;
        }
        else {
            start_counter = 0;
        }

        // This runs whatever the current menu is. Pressing Jump on the start screen opens the shop
        // that same frame, and holding it for 100 frames then starts the game.
        if (start_counter >= 100 && !started) {
            StartButton();
        }

        // Enable/disable menus
        switch (current_menu) {
            // Every case enables one root and disables the other seven, so only one screen is ever
            // shown at a time.
            case menu.START:
                menu_ui.SetActive(false);
                character_select_ui.SetActive(false);
                start_ui.SetActive(true);
                in_game_ui.SetActive(false);
                submission_ui.SetActive(false);
                sound_ui.SetActive(false);
                pause_ui.SetActive(false);
                chef_ui.SetActive(false);

                break;
            
            case menu.MAIN:
                menu_ui.SetActive(true);
                character_select_ui.SetActive(false);
                start_ui.SetActive(false);
                in_game_ui.SetActive(false);
                submission_ui.SetActive(false);
                sound_ui.SetActive(false);
                pause_ui.SetActive(false);
                chef_ui.SetActive(false);

                break;

            case menu.CHARACTERSELECT:
                menu_ui.SetActive(false);
                character_select_ui.SetActive(true);
                start_ui.SetActive(false);
                in_game_ui.SetActive(false);
                submission_ui.SetActive(false);
                sound_ui.SetActive(false);
                pause_ui.SetActive(false);
                chef_ui.SetActive(false);

                break;

            case menu.INGAME:
                menu_ui.SetActive(false);
                character_select_ui.SetActive(false);
                start_ui.SetActive(false);
                in_game_ui.SetActive(true);
                submission_ui.SetActive(false);
                sound_ui.SetActive(false);
                pause_ui.SetActive(false);
                chef_ui.SetActive(false);

                break;

            case menu.SUBMISSION:
                menu_ui.SetActive(false);
                character_select_ui.SetActive(false);
                start_ui.SetActive(false);
                in_game_ui.SetActive(false);
                submission_ui.SetActive(true);
                sound_ui.SetActive(false);
                pause_ui.SetActive(false);
                chef_ui.SetActive(false);

                break;

            case menu.SOUND:
                menu_ui.SetActive(false);
                character_select_ui.SetActive(false);
                start_ui.SetActive(false);
                in_game_ui.SetActive(false);
                submission_ui.SetActive(false);
                sound_ui.SetActive(true);
                pause_ui.SetActive(false);
                chef_ui.SetActive(false);

                break;

            case menu.PAUSE:
                menu_ui.SetActive(false);
                character_select_ui.SetActive(false);
                start_ui.SetActive(false);
                in_game_ui.SetActive(false);
                submission_ui.SetActive(false);
                sound_ui.SetActive(false);
                pause_ui.SetActive(true);
                chef_ui.SetActive(false);

                break;

            case menu.CHEF:
                menu_ui.SetActive(false);
                character_select_ui.SetActive(false);
                start_ui.SetActive(false);
                in_game_ui.SetActive(false);
                submission_ui.SetActive(false);
                sound_ui.SetActive(false);
                pause_ui.SetActive(false);
                chef_ui.SetActive(true);

                break;
        }
        
        // GetButtonDown fires once per press. EnterShop switches current_menu to MAIN before its
        // first yield, so the check below cannot launch the shop twice.
        if (Input.GetButtonDown("Submit") || input_manager.GetButtonDown("attack") || Input.GetButtonDown("Jump")) {
            if (current_menu == menu.START) {
                StartCoroutine(EnterShop());
            }
        }
    }

    /// <summary>
    /// Each frame, raises the panel by 5 local units while it is below -140 and lowers the camera
    /// by 0.5 while it is above ypos. The loop runs until both are done. For example, a panel at
    /// -190 takes 10 frames and a camera moving from -6 to -8.5 takes 5, so the loop lasts 10
    /// frames. The steps are not clamped, so each value can overshoot by up to one step.
    /// </summary>
    public IEnumerator EnableTouch(float ypos) {
        death_zone.SetActive(false);
        touch.SetActive(true);

        while (touch.GetComponent<RectTransform>().localPosition.y < -140 || Camera.main.transform.position.y > ypos) {
            
            // UI
            if (touch.GetComponent<RectTransform>().localPosition.y < -140)
                touch.GetComponent<RectTransform>().localPosition = new Vector3(touch.GetComponent<RectTransform>().localPosition.x,
                                                                                touch.GetComponent<RectTransform>().localPosition.y + 5,
                                                                                touch.GetComponent<RectTransform>().localPosition.z);
            // Camera
            if (Camera.main.transform.position.y > ypos) {
                Camera.main.transform.position = new Vector3(Camera.main.transform.position.x,
                                            Camera.main.transform.position.y - 0.5f,
                                            Camera.main.transform.position.z);
            }
                
            yield return null;
        }
        death_zone.SetActive(true);
    }

    /// <summary>
    /// Mirror of EnableTouch: it lowers the panel until it reaches -190 and raises the camera to
    /// ypos. It only deactivates the panel after both movements finish.
    /// </summary>
    public IEnumerator DisableTouch(float ypos) {
        death_zone.SetActive(false);

        while (touch.GetComponent<RectTransform>().localPosition.y > -190 || Camera.main.transform.position.y < ypos) {
            
            // UI
            if (touch.GetComponent<RectTransform>().localPosition.y > -190)
                touch.GetComponent<RectTransform>().localPosition = new Vector3(touch.GetComponent<RectTransform>().localPosition.x,
                                                                                touch.GetComponent<RectTransform>().localPosition.y - 5,
                                                                                touch.GetComponent<RectTransform>().localPosition.z);
            // Camera
            if (Camera.main.transform.position.y < ypos) {
                Camera.main.transform.position = new Vector3(Camera.main.transform.position.x,
                                            Camera.main.transform.position.y + 0.5f,
                                            Camera.main.transform.position.z);
            }
                
            yield return null;
        }

        touch.SetActive(false);
        death_zone.SetActive(true);
    }

    /// <summary>
    /// Only acts in the INGAME state. After half a second it shows sprite index lives minus one,
    /// capped at index 4; at zero it makes the icon fully transparent. Negative lives match no
    /// branch and leave the icon unchanged.
    /// </summary>
    public IEnumerator UpdateLives() {
        if (current_menu == menu.INGAME) {
            // The menu check happens before this wait, so the icon still updates if the menu
            // changes during the half second.
            yield return new WaitForSeconds(0.5f);

            if (LevelManager.instance.lives > 4) {
                // The "lives" object is found by name on every call, and its first child holds the
                // Image.
                GameObject.Find("lives").transform.GetChild(0).GetComponent<Image>().sprite = life_sprites[4];
            }
            else if (LevelManager.instance.lives == 4) {
                GameObject.Find("lives").transform.GetChild(0).GetComponent<Image>().sprite = life_sprites[3];
            }
            else if (LevelManager.instance.lives == 3) {
                GameObject.Find("lives").transform.GetChild(0).GetComponent<Image>().sprite = life_sprites[2];
            }
            else if (LevelManager.instance.lives == 2) {
                GameObject.Find("lives").transform.GetChild(0).GetComponent<Image>().sprite = life_sprites[1];
            }
            else if (LevelManager.instance.lives == 1) {
                GameObject.Find("lives").transform.GetChild(0).GetComponent<Image>().sprite = life_sprites[0];
            }
            else if (LevelManager.instance.lives == 0) {
                GameObject.Find("lives").transform.GetChild(0).GetComponent<Image>().color = new Color(0, 0, 0, 0);
            }
        }
    }

    /// <summary>
    /// Spawns the versus graphic and two cards as children of this UI, with the boss card mirrored
    /// from the player card. The cards move quickly, then slowly, then quickly, in world units
    /// while progress is tested in local units, so timing depends on canvas scale. At a scale of 1,
    /// the first phase takes 240 frames and the second about 1067. All three objects are destroyed
    /// at the end.
    /// </summary>
    public IEnumerator BossFightCards(int boss) {
        GameObject vs = Instantiate(vs_prefab, transform);
        vs.GetComponent<RectTransform>().localPosition = Vector3.zero;

        GameObject player_card = Instantiate(player_card_prefab, transform);
        player_card.GetComponent<RectTransform>().localPosition = new Vector3(51, -260, 0);
        player_card.GetComponent<Image>().sprite = player_card_sprites[SkinController.instance.current_skin];

        GameObject boss_card = Instantiate(boss_card_prefab, transform);
        boss_card.GetComponent<Image>().sprite = boss_card_sprites[boss];
        boss_card.GetComponent<RectTransform>().localPosition = new Vector3(-51, 260, 0);

        while (player_card.GetComponent<RectTransform>().localPosition.y < -20) {
            player_card.transform.position = new Vector3(player_card.transform.position.x, 
                                                        player_card.transform.position.y + 1,
                                                        player_card.transform.position.z);
            // Moves by the same amount in the opposite direction, so the boss card stays mirrored
            // about the centre.
            boss_card.transform.position = new Vector3(boss_card.transform.position.x, 
                                                        boss_card.transform.position.y - 1,
                                                        boss_card.transform.position.z);
            yield return null;
        }

        while (player_card.GetComponent<RectTransform>().localPosition.y < 20) {
            player_card.transform.position = new Vector3(player_card.transform.position.x, 
                                                        player_card.transform.position.y + 0.0375f,
                                                        player_card.transform.position.z);
            boss_card.transform.position = new Vector3(boss_card.transform.position.x, 
                                                        boss_card.transform.position.y - 0.0375f,
                                                        boss_card.transform.position.z);
            yield return null;
        }

        while (player_card.GetComponent<RectTransform>().localPosition.y < 260) {
            player_card.transform.position = new Vector3(player_card.transform.position.x, 
                                                        player_card.transform.position.y + 1,
                                                        player_card.transform.position.z);
            boss_card.transform.position = new Vector3(boss_card.transform.position.x, 
                                                        boss_card.transform.position.y - 1,
                                                        boss_card.transform.position.z);
            yield return null;
        }

        Destroy(vs); 
        Destroy(player_card);
        Destroy(boss_card);
    }
           
    /// <summary>
    /// Opens the shop the same way as the start-screen buttons, for use from a UI event, but
    /// without the START-state check.
    /// </summary>
    public void TouchToStart() {
        StartCoroutine(EnterShop());
    }

    /// <summary>
    /// Applies the chosen skin to the intro animation player, removes the controllable shop player,
    /// fades the shop exterior back in, and starts the camera intro.
    /// </summary>
    public void StartButton() {
        // Animation/Skin
        animation_player.GetComponent<Animator>().runtimeAnimatorController = anim_controllers[SkinController.instance.current_skin];
        // ExitShop, started below, launches another DisableTouch on mobile, so two coroutines step
        // the panel and camera toward the same targets at once.
        if (GameManager.instance.mobile_game) {
            instance.StartCoroutine(instance.DisableTouch(-6));
        }

        Destroy(player.gameObject);
        // Unity appends "(Clone)" to instantiated objects, so this removes an instance whose
        // source object is named "player".
        Destroy(GameObject.Find("player(Clone)"));
        
        StartCoroutine(ExitShop());
        animation_player.SetActive(true);
        started = true;

        StartCoroutine(StartGame());
    }

    /// <summary>
    /// Switches the screen to gameplay and toggles the touch buttons once. On mobile it also slides
    /// the panel away and toggles the buttons a second time. The sprite tint is forced to white
    /// while only alpha rises.
    /// </summary>
    public IEnumerator ExitShop() {
        current_menu = menu.INGAME;
        TouchController.instance.SwitchButtons();

        if (GameManager.instance.mobile_game) {
            instance.StartCoroutine(instance.DisableTouch(-6));
            TouchController.instance.SwitchButtons();
        }

        // Fades the outside of the shop and its child back in at 0.05 alpha per frame, which takes
        // about 20 frames.
        while (shop_outside.GetComponent<SpriteRenderer>().color.a < 1) {
            shop_outside.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, shop_outside.GetComponent<SpriteRenderer>().color.a + 0.05f);
            // The child copies the parent's alpha after the parent's step, so both finish
            // together.
            shop_outside.transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, shop_outside.GetComponent<SpriteRenderer>().color.a);
            yield return null;
        }

    }

    /// <summary>
    /// Shows the main menu and, on mobile, brings up the touch panel while the camera drops to
    /// -8.5. It spawns a controllable player where the intro animation player stands and hides that
    /// animation player. Then it fades the shop exterior out at 0.05 alpha per frame, about 20
    /// frames from fully opaque.
    /// </summary>
    public IEnumerator EnterShop() {
        current_menu = menu.MAIN;

        if (GameManager.instance.mobile_game) {
            instance.StartCoroutine(instance.EnableTouch(-8.5f));
            TouchController.instance.SwitchButtons();
        }

        player = Instantiate(player_prefab, animation_player.transform.position, Quaternion.identity);
        animation_player.SetActive(false);

        while (shop_outside.GetComponent<SpriteRenderer>().color.a > 0) {
            shop_outside.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, shop_outside.GetComponent<SpriteRenderer>().color.a - 0.05f);
            // The child subtracts its step from the parent's alpha after the parent has already
            // stepped, so the child stays one step ahead of the parent.
            shop_outside.transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, shop_outside.GetComponent<SpriteRenderer>().color.a - 0.05f);
            yield return null;
        }

        yield return null;
    }

    /// <summary>
    /// Only works from the main menu. It switches the music and screen, toggles the touch buttons,
    /// opens the character controller if one exists, and freezes player input.
    /// </summary>
    public void EnterCharacterSelect() {
        if (current_menu == menu.MAIN) {
            AudioManager.instance.SwitchSong(AudioManager.song.CHARACTERSELECT);

            current_menu = menu.CHARACTERSELECT;
            TouchController.instance.SwitchButtons();

            if (CharacterSelectController.instance != null)
                CharacterSelectController.instance.Enter();

            PlayerInputHandler.instance.player_active = false;
        }       
    }

    public void ExitCharacterSelect() {
        if (current_menu == menu.CHARACTERSELECT) {
            AudioManager.instance.SwitchSong(AudioManager.song.MENU);

            current_menu = menu.MAIN;
            TouchController.instance.SwitchButtons();

            PlayerInputHandler.instance.player_active = true;
            CharacterSelectController.instance.Exit();

            // Only an owned selection becomes the current skin. The shop player's sprite animator
            // then receives the matching controller from SkinController.
            if (CharacterSelectController.instance.owned) {
                SkinController.instance.current_skin = CharacterSelectController.instance.selected_player_sprite;
                PlayerController.instance.transform.Find("player_sprite").GetComponent<Animator>().runtimeAnimatorController = SkinController.instance.controllers[SkinController.instance.current_skin];
            }
        }
    }

    /// <summary>
    /// The sound and chef sub-menus below share one pattern. They open only from MAIN and return
    /// only to MAIN. On mobile they slide the touch panel away with the camera rising to -6, and
    /// bring it back with the camera at -8.5. Player input is frozen while they are open.
    /// </summary>
    public void EnterSoundSelect() {
        if (current_menu == menu.MAIN) {
            current_menu = menu.SOUND;
            if (GameManager.instance.mobile_game) {
                instance.StartCoroutine(instance.DisableTouch(-6));
            }

            PlayerInputHandler.instance.player_active = false;
        }  
    }

    public void ExitSoundSelect() {
        if (current_menu == menu.SOUND) {
            current_menu = menu.MAIN;
            if (GameManager.instance.mobile_game) {
                instance.StartCoroutine(instance.EnableTouch(-8.5f));
            }
            
            PlayerInputHandler.instance.player_active = true;
        }
    }

    public void EnterChefSelect() {
        if (current_menu == menu.MAIN) {
            current_menu = menu.CHEF;
            if (GameManager.instance.mobile_game) {
                instance.StartCoroutine(instance.DisableTouch(-6));
            }

            PlayerInputHandler.instance.player_active = false;
        }       
    }

    public void ExitChefSelect() {
        if (current_menu == menu.CHEF) {
            current_menu = menu.MAIN;
            if (GameManager.instance.mobile_game) {
                instance.StartCoroutine(instance.EnableTouch(-8.5f));
            }

            PlayerInputHandler.instance.player_active = true;
        }
    }

    /// <summary>
    /// Only swaps the displayed screen; nothing else about gameplay is changed here.
    /// </summary>
    public void PauseGame() {
        current_menu = menu.PAUSE;

    }

    public void UnpauseGame() {
        current_menu = menu.INGAME;
        // Refreshes the life icon after half a second, because the in-game UI was inactive during
        // the pause.
        StartCoroutine(UpdateLives());
    }

    public void ReturnToMenu() {
        // Loads the scene at build index 0.
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Relies on pause_ui's child order: the first three children form the pause menu and the
    /// fourth and fifth form the credits. HideCredits reverses the same toggles.
    /// </summary>
    public void ShowCredits() {
        pause_ui.transform.GetChild(0).gameObject.SetActive(false);
        pause_ui.transform.GetChild(1).gameObject.SetActive(false);
        pause_ui.transform.GetChild(2).gameObject.SetActive(false);
        pause_ui.transform.GetChild(3).gameObject.SetActive(true);
        pause_ui.transform.GetChild(4).gameObject.SetActive(true);
    }

    public void HideCredits() {
        pause_ui.transform.GetChild(0).gameObject.SetActive(true);
        pause_ui.transform.GetChild(1).gameObject.SetActive(true);
        pause_ui.transform.GetChild(2).gameObject.SetActive(true);
        pause_ui.transform.GetChild(3).gameObject.SetActive(false);
        pause_ui.transform.GetChild(4).gameObject.SetActive(false);
    }

    /// <summary>
    /// Enables LevelManager on the game manager and polls each frame until it has produced
    /// current_player. That player is hidden while the camera pans right, zooms out and rises, and
    /// the intro character walks in.
    /// </summary>
    public IEnumerator StartGame() {
        AudioManager.instance.SwitchSong(AudioManager.song.INGAME);
        game_manager.GetComponent<LevelManager>().enabled= true;
        while (LevelManager.instance.current_player == null) {
            yield return null;
        }
        LevelManager.instance.current_player.SetActive(false);

        Camera cam = Camera.main;
        animation_player.GetComponent<Animator>().SetBool("run", true);

        Vector3 target = new Vector3(0, 0, -10);

        // Exact comparisons can end this loop because x and size are snapped to their targets. It
        // assumes the camera starts left of x 0 and below size 15; y only needs to reach 0 or
        // above.
        while (cam.transform.position.x != target.x || cam.orthographicSize != 15 || cam.transform.position.y < 0) {
            if (cam.transform.position.x != target.x) {
                cam.transform.position = new Vector3(cam.transform.position.x + 0.09f, cam.transform.position.y, cam.transform.position.z);
                if (cam.transform.position.x + 0.09f > target.x) {
                    // Snaps the whole position, not just x, so y also jumps to 0 and z to -10. For
                    // example, from x -0.11 the step gives -0.02, and since -0.02 + 0.09 would
                    // pass 0, the next frame snaps to 0.
                    cam.transform.position = target;
                }

                if (animation_player.transform.position.x < 0.25) {
                    animation_player.transform.position = new Vector3(animation_player.transform.position.x + 0.1f,  animation_player.transform.position.y, animation_player.transform.position.z);
                    // Once the walker would pass -0.25, it is pinned at (-0.25, -12.5) and its run
                    // animation stops. Later frames step it forward and snap it straight back, so
                    // it stays at -0.25.
                    if (animation_player.transform.position.x + 0.1f > -0.25) {
                        animation_player.transform.position = new Vector3(-0.25f, -12.5f, 0);
                        animation_player.GetComponent<Animator>().SetBool("run", false);
                    }
                }
            }

            if (cam.orthographicSize != 15) {
                cam.orthographicSize += 0.1f;
                // Snaps to exactly 15 when the next 0.1 step would pass it, which lets the
                // equality check end the loop.
                if (cam.orthographicSize + 0.1f > 15) {
                    cam.orthographicSize = 15;
                }
            }

            if (cam.transform.position.y < 0) {
                cam.transform.position = new Vector3(cam.transform.position.x, cam.transform.position.y + 0.1f, cam.transform.position.z);
            }

            yield return null;
        }

        // Removes the intro objects; "start_region" is found by name.
        Destroy(animation_player);
        Destroy(GameObject.Find("start_region").gameObject);

        LevelManager.instance.current_player.SetActive(true);
        LevelManager.instance.gameObject.GetComponent<EnvironmentManager>().enabled = true;

        if (GameManager.instance.mobile_game) {
            // The camera, now at y 0 or above, is lowered to -4.5 while the panel returns. The
            // death zone is repositioned after EnableTouch has already switched it off, and that
            // coroutine switches it back on when it finishes.
            instance.StartCoroutine(instance.EnableTouch(-4.5f));
            instance.death_zone.transform.position = new Vector3(0, 4, 10);
        }
    }
}                                                    
