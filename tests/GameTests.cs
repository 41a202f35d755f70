/*
 * Drives the game's scene 0 in-process with xunit facts, stepping the engine one frame at a time
 * through Engine.Frame and simulated Input, then asserting on scene objects, singleton managers,
 * PlayerPrefs and console output. The constructor resets Scene's static switches, seeds Unity's
 * random generator, registers and loads scene 0 and steps one frame, so each fact starts from the
 * same state. Shared helpers press buttons, find active objects by name, copy prefabs, open the
 * shop, start a run and touch a target with the pizza. Every fact measures time in frames, so the
 * frame counts below are part of what each test checks.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds scene 0 anew and drives it frame by frame, as the host does.
public class GameTests
{
    /// <summary>
    /// xunit builds a new GameTests for every fact, so this reset runs before each one.
    /// Scene.mobile and Scene.image_url are cleared here because TitleOpensShop and
    /// ImageImportPutsDownloadOnMaterial change them, and those values would otherwise carry into
    /// later facts.
    /// </summary>
    public GameTests()
    {
        Scene.mobile = false;
        Scene.image_url = null;
        // Seeding with 1 makes any behavior driven by UnityEngine.Random repeat identically on
        // every run, which the exact frame counts and positions asserted below depend on.
        UnityEngine.Random.InitState(1);
        Scene.Register();
        SceneManager.LoadScene(0);
        // Steps the freshly loaded scene once before a fact inspects or drives it.
        Frames(1);
    }

    /// <summary>
    /// Each count is one engine frame, e.g. Frames(30) after Submit is the wait OpenShop uses.
    /// </summary>
    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    /// <summary>
    /// Holds the button for exactly one frame, then releases it without stepping, so the release is
    /// only seen on the next Frames call.
    /// </summary>
    static void Press(string button)
    {
        Input.SetButton(button, true);
        Frames(1);
        Input.SetButton(button, false);
    }

    /// <summary>
    /// Returns the first object in Engine.Objects with this exact name that is active in the
    /// hierarchy, or null. Inactive objects are skipped, so the "== null" asserts pass for hidden
    /// objects as well as destroyed ones.
    /// </summary>
    static GameObject Find(string name)
    {
        return Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    static GameObject Spawn(string prefab, float x, float y)
    {
        // Prefabs are looked up among the children of the object named "prefabs"; First throws if
        // that holder is absent, and a wrong prefab name fails at .gameObject. Instantiate names
        // the copy with a "(Clone)" suffix, which facts use to tell spawned copies from scene
        // originals.
        GameObject original = Engine.Objects.First(o => o.name == "prefabs").transform.Find(prefab).gameObject;
        return UnityEngine.Object.Instantiate(original, new Vector3(x, y, 0), Quaternion.identity);
    }

    static void OpenShop()
    {
        // Submit on the title screen, then 30 frames, after which TitleOpensShop expects the MAIN
        // menu.
        Press("Submit");
        Frames(30);
    }

    static void StartRun()
    {
        // Starts from the shop, presses the start button, and waits 120 frames so the run is under
        // way before the caller looks.
        OpenShop();
        UIManager.instance.StartButton();
        Frames(120);
    }

    // The pizza touches the target for a frame, then leaves.
    static void HitWithPizza(GameObject target)
    {
        // Moving the pizza away afterwards makes every call a fresh contact, which the repeated
        // hits in the boss loops rely on.
        PizzaController.instance.transform.position = target.transform.position;
        Frames(1);
        PizzaController.instance.transform.position = new Vector3(50, 50, 0);
        Frames(1);
    }

    static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        // The finally restores the real console even if the action throws, so later output is not
        // lost into this writer.
        try { action(); } finally { Console.SetOut(console); }
        return output.ToString();
    }

    [Fact]
    public void TitleOpensShop()
    {
        OpenShop();
        Assert.Equal(UIManager.menu.MAIN, UIManager.instance.current_menu);
        Assert.Equal("player(Clone)", UIManager.instance.player.name);
        Assert.True(Find("animation_player") == null);
        Assert.True(Find("shop_outside").GetComponent<SpriteRenderer>().color.a <= 0);

        // The second half reloads with mobile on and starts through TouchToStart instead of
        // Submit, expecting the same MAIN menu plus the touch layout and camera position.
        Scene.mobile = true;
        SceneManager.LoadScene(0);
        Frames(1);
        UIManager.instance.TouchToStart();
        Frames(30);
        Assert.Equal(UIManager.menu.MAIN, UIManager.instance.current_menu);
        Assert.Equal(-140, Find("touch").transform.localPosition.y);
        Assert.Equal(-8.5f, Camera.main.transform.position.y);
        Assert.Equal("inactive_menu_0", Find("left").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void HoldingJumpStartsRun()
    {
        // No OpenShop here: holding Jump for 100 frames from the title alone is expected to reach
        // INGAME.
        Input.SetButton("Jump", true);
        Frames(100);
        Input.SetButton("Jump", false);
        Assert.Equal(UIManager.menu.INGAME, UIManager.instance.current_menu);
        Assert.Equal(AudioManager.song.INGAME, AudioManager.instance.current_song);
        Frames(100);
        // Vector3.ToString formats with two decimals, so comparing strings checks positions to two
        // decimal places.
        Assert.Equal("(0.00, 0.00, -10.00)", Camera.main.transform.position.ToString());
        Assert.Equal(15, Camera.main.orthographicSize);
        // The third argument compares to 3 decimal places, so the alpha must be within about
        // 0.0005 of 1.
        Assert.Equal(1, Find("shop_outside").GetComponent<SpriteRenderer>().color.a, 3);
        GameObject player = LevelManager.instance.current_player;
        Assert.True(player.activeSelf);
        Assert.Equal("player_spawn", player.transform.parent.name);
        Assert.Equal("(0.00, -12.50, 0.00)", player.transform.position.ToString());
        Assert.Equal(PlayerStateManager.player_states.IDLE, player.GetComponent<PlayerStateManager>().current_state);
        Assert.True(Find("start_region") == null && Find("animation_player") == null);
        Assert.True(LevelManager.instance.GetComponent<EnvironmentManager>().enabled);
    }

    [Fact]
    public void CharacterSelectBrowsesAndKeepsUnownedSkinOut()
    {
        OpenShop();
        UIManager.instance.EnterCharacterSelect();
        Assert.Equal(AudioManager.song.CHARACTERSELECT, AudioManager.instance.current_song);
        Frames(2);
        CharacterSelectController select = CharacterSelectController.instance;
        // With card 0 selected, its left neighbor is card 3, showing the card ring wraps around.
        Assert.Equal(new[] { "card_3(Clone)", "card_0(Clone)", "card_1(Clone)" }, new[] { select.left_card.name, select.current_card.name, select.right_card.name });
        Input.SetAxis("Horizontal", 1);
        Frames(1);
        Input.SetAxis("Horizontal", 0);
        Assert.Equal(1, select.selected_player_sprite);
        // Submitting while unowned skin 1 is selected still returns to MAIN, but the skin stays 0
        // and no animator controller is assigned.
        Press("Submit");
        Assert.Equal(UIManager.menu.MAIN, UIManager.instance.current_menu);
        Assert.Equal(AudioManager.song.MENU, AudioManager.instance.current_song);
        Assert.Equal(0, SkinController.instance.current_skin);
        Assert.Null(PlayerController.instance.transform.Find("player_sprite").GetComponent<Animator>().runtimeAnimatorController);
    }

    [Fact]
    public void CharacterSelectWrapsWaitsAndAppliesOwnedSkin()
    {
        // The test's own purchase of skin 1
        Engine.Objects.First(o => o.name == "card_1").GetComponent<SkinPurchase>().owned = true;
        OpenShop();
        UIManager.instance.EnterCharacterSelect();
        Frames(2);
        CharacterSelectController select = CharacterSelectController.instance;
        // Traced: holding left, 0 becomes 3 on the first frame and stays 3 for the next 10, then
        // reaches 2 six frames later. Switched to right, 2 reaches 0 after 32 frames and 1 after
        // 48, about one step per 16 held frames.
        Input.SetAxis("Horizontal", -1);
        Frames(1);
        Assert.Equal(3, select.selected_player_sprite);
        Frames(10);
        Assert.Equal(3, select.selected_player_sprite);
        Frames(6);
        Assert.Equal(2, select.selected_player_sprite);
        Input.SetAxis("Horizontal", 1);
        Frames(16);
        Frames(16);
        Assert.Equal(0, select.selected_player_sprite);
        Frames(16);
        Input.SetAxis("Horizontal", 0);
        Assert.Equal(1, select.selected_player_sprite);
        // Jump confirms the selection; because card 1 was marked owned, skin 1 and its
        // controllers_1 animator are applied.
        Press("Jump");
        Assert.Equal(1, SkinController.instance.current_skin);
        Assert.Equal("controllers_1", PlayerController.instance.transform.Find("player_sprite").GetComponent<Animator>().runtimeAnimatorController.name);
    }

    [Fact]
    public void SoundSlidersSetVolumes()
    {
        OpenShop();
        UIManager.instance.EnterSoundSelect();
        Frames(2);
        Assert.Equal(UIManager.menu.SOUND, UIManager.instance.current_menu);
        Assert.Equal(1, Find("music").GetComponent<Slider>().value);
        Find("music").GetComponent<Slider>().value = 0.5f;
        Find("sfx").GetComponent<Slider>().value = 0.3f;
        Frames(1);
        Assert.Equal(0.5f, AudioManager.instance.music_source.volume);
        Assert.Equal(0.3f, AudioManager.instance.sfx_volume);
        UIManager.instance.ExitSoundSelect();
        Assert.Equal(UIManager.menu.MAIN, UIManager.instance.current_menu);
        // The checkpoint copy and greek boss are created after the sliders moved, so the asserts
        // check that new AudioSources take the stored sfx volume of 0.3 within one frame.
        GameObject checkpoint = UnityEngine.Object.Instantiate(Find("checkpoint"), new Vector3(30, 0, 0), Quaternion.identity);
        GameObject boss = Spawn("greek", -20, -12.25f);
        Frames(1);
        Assert.Equal(0.3f, checkpoint.GetComponent<AudioSource>().volume);
        Assert.Equal(0.3f, boss.GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void ChefShopOpensAndCloses()
    {
        OpenShop();
        UIManager.instance.EnterChefSelect();
        Frames(1);
        Assert.True(Find("chef_ui") != null);
        UIManager.instance.ExitChefSelect();
        Frames(1);
        Assert.Equal(UIManager.menu.MAIN, UIManager.instance.current_menu);
        Assert.True(Find("chef_ui") == null);
    }

    [Fact]
    public void PauseCreditsLivesAndReturnToMenu()
    {
        StartRun();
        UIManager.instance.PauseGame();
        UIManager.instance.ShowCredits();
        Frames(1);
        // With credits shown, the pause panel swaps pause_0 for pause_3; hiding credits swaps them
        // back.
        Assert.True(Find("pause_ui") != null && Find("pause_3") != null && Find("pause_0") == null);
        UIManager.instance.HideCredits();
        Assert.True(Find("pause_0") != null && Find("pause_3") == null);

        // Lives are set directly and the game unpaused each time; traced results are no sprite
        // after 20 frames and life_sprites_1 after 40 for 2 lives, life_sprites_4 for 7 lives, and
        // a fully transparent image for 0.
        LevelManager.instance.lives = 2;
        UIManager.instance.UnpauseGame();
        Frames(20);
        Image lives = Find("lives_image").GetComponent<Image>();
        Assert.Null(lives.sprite);
        Frames(20);
        Assert.Equal("life_sprites_1", lives.sprite.name);

        LevelManager.instance.lives = 7;
        UIManager.instance.UnpauseGame();
        Frames(40);
        Assert.Equal("life_sprites_4", lives.sprite.name);
        LevelManager.instance.lives = 0;
        UIManager.instance.UnpauseGame();
        Frames(40);
        Assert.Equal(0, lives.color.a);

        UIManager old = UIManager.instance;
        UIManager.instance.ReturnToMenu();
        Frames(1);
        // Unity's == reports a destroyed object as null, so this checks the old UIManager was
        // destroyed and a new instance made at the START menu.
        Assert.True(old == null);
        Assert.Equal(UIManager.menu.START, UIManager.instance.current_menu);
    }

    [Fact]
    public void BossArrivalPlaysSongAndSlidesCards()
    {
        OpenShop();
        Spawn("chinese", 0, -12.25f);
        Frames(1);
        Assert.Equal(AudioManager.song.BOSSFIGHT, AudioManager.instance.current_song);
        Assert.True(Find("vs(Clone)") != null);
        Assert.Equal("boss_card_sprites_0", Find("boss_card(Clone)").GetComponent<Image>().sprite.name);
        Assert.Equal("player_card_sprites_0", Find("player_card(Clone)").GetComponent<Image>().sprite.name);
        // After 250 frames the player card is expected near its resting spot, within 20 units of
        // local y 0; 1320 more frames later the vs banner and both cards are gone.
        Frames(250);
        Assert.InRange(Find("player_card(Clone)").transform.localPosition.y, -20, 20);
        Frames(1320);
        Assert.True(Find("vs(Clone)") == null && Find("boss_card(Clone)") == null && Find("player_card(Clone)") == null);
    }

    [Fact]
    public void TouchButtonsSwapSpritesAndFeedInput()
    {
        OpenShop();
        TouchController touch = TouchController.instance;
        // Setting in_cs before SwitchButtons makes the throw button show its character-select
        // sprite.
        touch.in_cs = true;
        touch.SwitchButtons();
        Assert.Equal("cs_inactive", Find("throw").GetComponent<Image>().sprite.name);
        touch.Down("left");
        Assert.Equal("active_menu_0", Find("left").GetComponent<Image>().sprite.name);
        // attack is true for one frame after the press and false on the next, while h_dir follows
        // left for as long as it is held.
        touch.Down("throw");
        Frames(1);
        Assert.Equal(-1, PlayerInputHandler.instance.h_dir);
        Assert.True(PlayerInputHandler.instance.attack);
        Frames(1);
        Assert.False(PlayerInputHandler.instance.attack);
        touch.Up("left");
        Frames(1);
        Assert.Equal(0, PlayerInputHandler.instance.h_dir);
        Assert.Equal("inactive_menu_0", Find("left").GetComponent<Image>().sprite.name);

        // After StartButton the buttons switch to their in-game sprites and right now drives h_dir
        // to 1.
        UIManager.instance.StartButton();
        Assert.Equal("inactive_game_3", Find("jump").GetComponent<Image>().sprite.name);
        touch.Down("right");
        Frames(1);
        Assert.Equal(1, PlayerInputHandler.instance.h_dir);
    }

    [Fact]
    public void ScoreEntryEditsAndSavesInitials()
    {
        // Nothing in the game opens the score entry yet, so the test sets the menu itself.
        ScoreManager.instance.current_score = 1234;
        UIManager.instance.current_menu = UIManager.menu.SUBMISSION;
        TouchController.instance.SwitchButtons();
        Frames(2);
        Text text = Find("submission_ui").GetComponent<Text>();
        Assert.Equal("AAA", text.text);
        TouchController touch = TouchController.instance;
        // This sequence of five presses is expected to turn "AAA" into "CZA".
        touch.Down("left");
        touch.Down("throw");
        touch.Down("right");
        touch.Down("jump");
        touch.Down("left");
        Assert.Equal("CZA", text.text);
        // After three more throw presses, the initials and the score of 1234 are expected in
        // PlayerPrefs.
        touch.Down("throw");
        touch.Down("throw");
        touch.Down("throw");
        Assert.Equal("CZA", PlayerPrefs.GetString("initials"));
        Assert.Equal(1234, PlayerPrefs.GetInt("score"));
    }

    [Fact]
    public void CheckpointCountsOnceIsSavedAndMovesSpawn()
    {
        StartRun();
        int before = DataManager.instance.total_checkpoints;
        GameObject player = LevelManager.instance.current_player;
        // x 4 is on the checkpoint; within 5 frames it counts once, plays its sound, opens its
        // animator and moves player_spawn to x 6.5, while the player itself is not moved.
        player.transform.position = new Vector3(4, -12.5f, 0);
        Frames(5);
        Assert.Equal(before + 1, DataManager.instance.total_checkpoints);
        Assert.True(Find("checkpoint").GetComponent<AudioSource>().isPlaying);
        Assert.True(Find("sprite").GetComponent<Animator>().GetBool("open"));
        Assert.Equal("(6.50, -12.50, 0.00)", Find("player_spawn").transform.position.ToString());
        Assert.Equal("(4.00, -12.50, 0.00)", player.transform.position.ToString());

        // Leaving and touching again must not count a second time, and reloading the scene must
        // keep the count, so the total outlives the loaded scene.
        player.transform.position = new Vector3(0, -12.5f, 0);
        Frames(2);
        player.transform.position = new Vector3(4, -12.5f, 0);
        Frames(2);
        Assert.Equal(before + 1, DataManager.instance.total_checkpoints);
        SceneManager.LoadScene(0);
        Assert.Equal(before + 1, DataManager.instance.total_checkpoints);
    }

    [Fact]
    public void GroundAndPizzaFromAboveGroundThePlayer()
    {
        // A player dropped at y -10 is expected to be grounded at y -12.5 within 90 frames.
        GameObject player = Spawn("player", -20, -10);
        Frames(90);
        Assert.True(PlayerController.instance.grounded);
        Assert.Equal(-12.5f, player.transform.position.y, 3);

        // Beside the pizza, below its top
        player.transform.position = new Vector3(11.1f, -11, 0);
        Frames(1);
        Assert.False(PlayerController.instance.grounded);
        // On top of it
        player.transform.position = new Vector3(12, -9.9f, 0);
        Frames(30);
        Assert.True(PlayerController.instance.grounded);
        // Grounded on the pizza, the player rests at y -10, its top.
        Assert.Equal(-10, player.transform.position.y, 3);
    }

    [Fact]
    public void TakeOutBossJumpsThrowsAndFallsAfterFiveHits()
    {
        OpenShop();
        GameObject boss = Spawn("chinese", 0, -12.25f);
        ChineseController chinese = boss.GetComponent<ChineseController>();
        // boss_active is set by hand because the boss is spawned directly rather than reached in a
        // run.
        LevelManager.instance.boss_active = true;
        Frames(20);
        Assert.True(boss.GetComponent<Rigidbody2D>().velocity.y > 0);
        Assert.Equal(ChineseController.direction.LEFT, chinese.current_direction);
        Assert.True(boss.transform.Find("chinese_sprite").GetComponent<SpriteRenderer>().flipX);
        Frames(100);
        // By frame 120 the boss has thrown a takeout box.
        Assert.True(Find("takeout(Clone)").GetComponent<TakeOutController>().thrown);

        // A hit stores the action it cut off in interrupted_action; 42 frames later the boss is
        // back to JUMP_ATTACKING and still tinted.
        ChineseController.boss_action action = chinese.current_action;
        HitWithPizza(boss);
        Assert.Equal(action, chinese.interrupted_action);
        Frames(42);
        Assert.Equal(ChineseController.boss_action.JUMP_ATTACKING, chinese.current_action);
        Assert.NotEqual(Color.white, chinese.sprite.color);
        // Immune while flashing
        HitWithPizza(boss);
        Assert.NotEqual(ChineseController.boss_action.DAMAGED, chinese.current_action);
        // Four more hits 200 frames apart make five in all; after the fifth the boss is dead, 5000
        // points are scored, boss_active clears, and a "5000" popup appears under ui.
        for (int hit = 1; hit < 5; hit++)
        {
            Frames(200);
            HitWithPizza(boss);
        }
        Frames(1);
        Assert.True(chinese.dead);
        Assert.Equal(5000, ScoreManager.instance.current_score);
        Assert.False(LevelManager.instance.boss_active);
        Assert.Equal("5000", Find("score(Clone)").GetComponent<Text>().text);
        Assert.Equal("ui", Find("score(Clone)").transform.parent.name);
    }

    [Fact]
    public void KebabBossHopsThrowsChargesAndResumes()
    {
        OpenShop();
        GameObject boss = Spawn("greek", -2, -12.25f);
        GreekController greek = boss.GetComponent<GreekController>();
        // No kebab appears in the first 250 frames, but one exists by frame 460.
        Frames(250);
        Assert.True(Find("kebab(Clone)") == null);
        Frames(210);
        Assert.True(Find("kebab(Clone)") != null);

        Frames(60);
        GameObject player = UIManager.instance.player;
        // A player 20 units to the right triggers CHARGE, and on the next frame the x velocity
        // equals charge_speed.
        player.transform.position = new Vector3(boss.transform.position.x + 20, -12.5f, 0);
        Frames(1);
        Assert.Equal(GreekController.boss_action.CHARGE, greek.current_action);
        Frames(1);
        Assert.Equal(greek.charge_speed, boss.GetComponent<Rigidbody2D>().velocity.x);
        // After about 120 frames of charging the boss is at x 5 or beyond; with the player moved
        // to x 8 it switches to JUMPING.
        Frames(119);
        Assert.True(boss.transform.position.x >= 5);
        player.transform.position = new Vector3(8, -12.5f, 0);
        Frames(1);
        Assert.Equal(GreekController.boss_action.JUMPING, greek.current_action);

        // A hit shows DAMAGED, and 42 frames later the boss resumes JUMPING; the remaining four
        // hits come 360 frames apart.
        HitWithPizza(boss);
        Assert.Equal(GreekController.boss_action.DAMAGED, greek.current_action);
        Frames(42);
        Assert.Equal(GreekController.boss_action.JUMPING, greek.current_action);
        for (int hit = 1; hit < 5; hit++)
        {
            Frames(360);
            HitWithPizza(boss);
        }
        Frames(1);
        Assert.True(greek.dead);
        Assert.Equal(5000, ScoreManager.instance.current_score);
    }

    [Fact]
    public void EnemiesFlyThenGoAndDieToPizza()
    {
        GameObject chalupa = Spawn("chalupa", 20, 0);
        Frames(62);
        // Traced: 0.1 units left per frame for 62 frames gives 20 - 6.2 = 13.8, checked to one
        // decimal; after 10 more frames it has risen above y 0.
        Assert.Equal(20 - 0.1f * 62, chalupa.transform.position.x, 1);
        Frames(10);
        Assert.True(chalupa.transform.position.y > 0);
        GameObject dumpling = Spawn("dumpling", 20, 5);
        Frames(10);
        // The dumpling moves up and right and is gone within 40 frames; the chalupa is gone 100
        // frames after that.
        Assert.True(dumpling.transform.position.x > 20 && dumpling.transform.position.y > 5);
        Frames(30);
        Assert.True(dumpling == null);
        Frames(100);
        Assert.True(chalupa == null);

        GameObject kebab = Spawn("kebab", 20, 0);
        kebab.GetComponent<KebabController>().current_direction = KebabController.direction.RIGHT;
        GameObject thrown = Spawn("takeout", 20, 2);
        thrown.GetComponent<TakeOutController>().thrown = true;
        GameObject dropped = Spawn("takeout", 20, 4);
        Frames(30);
        // In 30 frames the kebab moves 4.5 right, the thrown box moves 3 left at constant height,
        // and the unthrown box falls.
        Assert.Equal(24.5f, kebab.transform.position.x, 1);
        Assert.Equal(17, thrown.transform.position.x, 1);
        Assert.Equal(2, thrown.transform.position.y, 1);
        Assert.True(dropped.transform.position.y < 4);

        // Each of the four enemy prefabs, spawned away from the play area and hit once, is
        // expected to be destroyed.
        foreach (string prefab in new[] { "chalupa", "dumpling", "kebab", "takeout" })
        {
            GameObject enemy = Spawn(prefab, 30, 10);
            Frames(1);
            HitWithPizza(enemy);
            Assert.True(enemy == null);
        }
    }

    [Fact]
    public void SceneryCloudsParallaxBuildingAndPopup()
    {
        StartRun();
        Frames(1);
        // The first cloud copy is parented to level, drifts toward larger x, and is gone 3600
        // frames later; two cloud copies exist at frame 300.
        GameObject cloud = Engine.Objects.First(o => o.name.StartsWith("cloud_") && o.name.EndsWith("(Clone)"));
        Assert.Equal("level", cloud.transform.parent.name);
        float x = cloud.transform.position.x;
        Frames(300);
        Assert.True(cloud.transform.position.x > x);
        Assert.Equal(2, Engine.Objects.Count(o => o.name.StartsWith("cloud_") && o.name.EndsWith("(Clone)")));
        Frames(3300);
        Assert.True(cloud == null);

        Camera.main.transform.position = new Vector3(0, 125, -10);
        Frames(1);
        // Traced with the camera at y 125: 10 + 10 × ln 2 ≈ 10 + 6.931 = 16.931, checked to 3
        // decimals.
        Assert.Equal(10 + 10 * (float)Math.Log(2), Find("parallax").transform.position.y, 3);

        BuildingManager building = Find("building").GetComponent<BuildingManager>();
        // "brick" maps to the brick_building sprite, while "glass" leaves the renderer with no
        // sprite.
        building.SetSprite("brick");
        Assert.Equal("brick_building", building.GetComponent<SpriteRenderer>().sprite.name);
        building.SetSprite("glass");
        Assert.Null(building.GetComponent<SpriteRenderer>().sprite);

        // The score popup still exists at frame 55 and is gone by frame 65.
        GameObject popup = Spawn("score", 0, 0);
        Frames(55);
        Assert.True(popup != null);
        Frames(10);
        Assert.True(popup == null);
    }

    [Fact]
    public void PigeonFleesAndFlowerPotsBreak()
    {
        OpenShop();
        GameObject pigeon = Find("pigeon");
        // A player at x -4.2 makes the pigeon fly right and upward within 10 frames.
        UIManager.instance.player.transform.position = new Vector3(-4.2f, -12.5f, 0);
        Frames(10);
        Assert.Equal(PigeonController.direction.RIGHT, pigeon.GetComponent<PigeonController>().current_direction);
        Assert.True(pigeon.transform.position.x > -3 && pigeon.transform.position.y > -12.5f);

        GameObject flower = Find("flower");
        // A pizza hit starts the pot falling; 120 frames later it is broken, tagged flower, and
        // resting at y -12.9.
        HitWithPizza(flower);
        Assert.True(flower.GetComponent<Animator>().GetBool("falling"));
        Frames(120);
        Assert.True(flower.GetComponent<Animator>().GetBool("broken"));
        Assert.Equal("flower", flower.tag);
        Assert.Equal(-12.9f, flower.transform.position.y, 3);

        // A pigeon's knock starts the fall too; the pot is an enemy until it breaks on the ground.
        SceneManager.LoadScene(0);
        Frames(1);
        flower = Find("flower");
        Find("pigeon").transform.position = flower.transform.position;
        Frames(1);
        Assert.False(flower.GetComponent<Animator>().GetBool("broken"));
        Assert.Equal("enemy", flower.tag);
        Frames(120);
        Assert.True(flower.GetComponent<Animator>().GetBool("broken"));
        Assert.Equal(-12.9f, flower.transform.position.y, 3);
    }

    [Fact]
    public void ImageImportPutsDownloadOnMaterial()
    {
        byte[] png = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "brick_building.png"));
        // Binding to port 0 lets the OS pick a free port; the listener is stopped so HttpListener
        // can bind that port on loopback.
        TcpListener port = new TcpListener(IPAddress.Loopback, 0);
        port.Start();
        string prefix = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
        port.Stop();
        using HttpListener server = new HttpListener();
        server.Prefixes.Add(prefix);
        server.Start();
        // Only the first request is answered, with the PNG bytes, so the scene gets a single
        // download.
        server.GetContextAsync().ContinueWith(request =>
        {
            request.Result.Response.OutputStream.Write(png);
            request.Result.Response.Close();
        });
        // The URL is set before reloading, and two frames later the texture is expected to be
        // named after the URL's last path segment, "icon.png", at 1x1.
        Scene.image_url = prefix + "img/icon.png";
        SceneManager.LoadScene(0);
        Frames(2);
        Texture texture = Find("image").GetComponent<SpriteRenderer>().material.mainTexture;
        Assert.Equal("icon.png 1x1", texture.name + " " + texture.width + "x" + texture.height);
    }

    [Fact]
    public void AdButtonShowsAdAndRewardsOnlyFinished()
    {
        Button button = Find("ad_button").GetComponent<Button>();
        Assert.True(button.interactable);
        // With the default Skipped result the ad callback writes the no-reward message; Output
        // captures it from the console.
        Assert.Contains("Video was skipped - Do NOT reward the player", Output(button.onClick.Invoke));
        Advertisement.test_result = ShowResult.Finished;
        try
        {
            Assert.Contains("Video completed - Offer a reward to the player", Output(button.onClick.Invoke));
        }
        finally
        {
            // test_result is static, so it is put back to Skipped even if the assert fails,
            // keeping later facts on the default.
            Advertisement.test_result = ShowResult.Skipped;
        }
    }
}
