// The host's scene 0: builds in code what the Unity scene holds, with placeholder sprites, clips and
// animator controllers named after their field (and index).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// Build copies this into GameManager.mobile_game each time it runs, so a change reaches the
    /// game on the next build.
    /// </summary>
    public static bool mobile;
    /// <summary>
    /// Left null, Build makes no image object; set, it becomes the url of a new ImageImport.
    /// </summary>
    public static string image_url;

    /// <summary>
    /// Registers the builder as scene 0, so that UIManager.ReturnToMenu builds it anew.
    /// </summary>
    public static void Register()
    {
        // LoadScene(0) clears all objects and then calls Build, so everything below is made afresh
        // on each load.
        SceneManager.Register(0, Build);
    }

    // The parent is set before the components are added, so nothing under the inactive prefabs wakes.
    static GameObject Make(string name, GameObject parent, float x, float y, params Type[] components)
    {
        // Make gives a plain object; MakeUI passes RectTransform to the constructor so the UI
        // object has it from the start.
        GameObject obj = new GameObject(name);
        return Place(obj, parent, x, y, components);
    }

    static GameObject MakeUI(string name, GameObject parent, float x, float y, params Type[] components)
    {
        GameObject obj = new GameObject(name, typeof(RectTransform));
        return Place(obj, parent, x, y, components);
    }

    static GameObject Place(GameObject obj, GameObject parent, float x, float y, Type[] components)
    {
        // With a null parent the object stays at the root; otherwise the position below is local,
        // so ground_check at (0, -0.5) sits half a unit below its player.
        if (parent != null) obj.transform.SetParent(parent.transform);
        obj.transform.localPosition = new Vector3(x, y, 0);
        foreach (Type type in components) obj.AddComponent(type);
        return obj;
    }

    static T Asset<T>(string field) where T : UnityEngine.Object, new()
    {
        // Each call makes a fresh object named after the field, so two calls with one name give
        // two distinct assets with equal names.
        return new T { name = field };
    }

    static List<T> Assets<T>(string field, int count) where T : UnityEngine.Object, new()
    {
        // Names take an index suffix: Assets<Sprite>("life_sprites", 5) gives life_sprites_0 to
        // life_sprites_4.
        return Enumerable.Range(0, count).Select(i => Asset<T>(field + "_" + i)).ToList();
    }

    static BoxCollider2D Box(GameObject obj, float width, float height, bool trigger = false)
    {
        // Trigger boxes report overlaps instead of blocking; a box is solid unless trigger is
        // passed as true.
        BoxCollider2D box = obj.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    static void Build()
    {
        // Prefabs, under an inactive parent
        GameObject prefabs = Make("prefabs", null, 0, 0);
        // Only the parent is inactive; its children keep their own active flag, so a copy made
        // from one of them is active. Program's spawn command finds this object by the name
        // prefabs.
        prefabs.SetActive(false);

        // This prefab is handed to LevelManager.player and UIManager.player_prefab below, and its
        // Player tag is set here on the prefab.
        GameObject player = Make("player", prefabs, 0, 0, typeof(PlayerController), typeof(PlayerStateManager), typeof(Rigidbody2D));
        player.tag = "Player";
        Box(player, 1, 1);
        Make("player_sprite", player, 0, 0, typeof(SpriteRenderer), typeof(Animator));
        // The ground check is a 0.8 by 0.2 trigger centred on the bottom edge of the 1 by 1 player
        // box, half a unit down.
        Box(Make("ground_check", player, 0, -0.5f, typeof(PlayerGroundCheck)), 0.8f, 0.2f, true);

        // The four cards, card_0 to card_3, become CharacterSelectController.player_card_prefabs;
        // the player card sprites, anim controllers and skin controllers below also come in fours.
        List<GameObject> cards = Enumerable.Range(0, 4).Select(i => MakeUI("card_" + i, prefabs, 0, 0, typeof(Image), typeof(SkinPurchase))).ToList();
        // Only the default skin is owned.
        cards[0].GetComponent<SkinPurchase>().owned = true;
        GameObject boss_card = MakeUI("boss_card", prefabs, 0, 0, typeof(Image));
        GameObject player_card = MakeUI("player_card", prefabs, 0, 0, typeof(Image));
        GameObject vs = MakeUI("vs", prefabs, 0, 0, typeof(Image));
        // The score popup is given to PizzaController.score below; it carries a Text and a Destroy
        // component.
        GameObject score = MakeUI("score", prefabs, 0, 0, typeof(Text), typeof(Destroy));
        List<GameObject> clouds = Enumerable.Range(0, 2).Select(i => Make("cloud_" + i, prefabs, 0, 0, typeof(CloudController), typeof(SpriteRenderer))).ToList();

        // The take-out keeps its default gravity here, and TakeOutController.Start turns it off
        // only for a thrown one; the kebab and chalupa get zero gravity outright.
        GameObject takeout = Make("takeout", prefabs, 0, 0, typeof(TakeOutController), typeof(Rigidbody2D), typeof(SpriteRenderer));
        takeout.GetComponent<TakeOutController>().speed = 0.1f;
        Box(takeout, 0.5f, 0.5f);
        GameObject kebab = Make("kebab", prefabs, 0, 0, typeof(KebabController), typeof(Rigidbody2D), typeof(SpriteRenderer));
        kebab.GetComponent<KebabController>().speed = 0.15f;
        kebab.GetComponent<Rigidbody2D>().gravityScale = 0;
        Box(kebab, 0.8f, 0.3f);
        GameObject chalupa = Make("chalupa", prefabs, 0, 0, typeof(ChalupaController), typeof(Rigidbody2D), typeof(SpriteRenderer));
        chalupa.GetComponent<ChalupaController>().speed = 0.1f;
        chalupa.GetComponent<Rigidbody2D>().gravityScale = 0;
        Box(chalupa, 0.5f, 0.5f);
        GameObject dumpling = Make("dumpling", prefabs, 0, 0, typeof(DumplingController), typeof(Rigidbody2D), typeof(SpriteRenderer));
        dumpling.GetComponent<DumplingController>().x_mod = 2;
        dumpling.GetComponent<DumplingController>().y_mod = 5;
        Box(dumpling, 0.5f, 0.5f);

        GameObject chinese = Make("chinese", prefabs, 0, 0, typeof(ChineseController), typeof(Rigidbody2D), typeof(AudioSource));
        Box(chinese, 1.5f, 1.5f);
        ChineseController chinese_boss = chinese.GetComponent<ChineseController>();
        // The boss's Animator sits on a child sprite object and is assigned here rather than
        // looked up.
        chinese_boss.anim = Make("chinese_sprite", chinese, 0, 0, typeof(SpriteRenderer), typeof(Animator)).GetComponent<Animator>();
        chinese_boss.jump_force = 8;
        chinese_boss.takeout_prefab = takeout;
        // Asset makes new clips, so the Chinese and Greek bosses get separate damage clips that
        // share a name.
        chinese_boss.damage = Asset<AudioClip>("damage");
        chinese_boss.death = Asset<AudioClip>("death");
        chinese_boss.jump_sound = Asset<AudioClip>("jump_sound");
        chinese_boss.throw_sound = Asset<AudioClip>("throw_sound");

        GameObject greek = Make("greek", prefabs, 0, 0, typeof(GreekController), typeof(Rigidbody2D), typeof(AudioSource));
        Box(greek, 1.5f, 1.5f);
        GreekController greek_boss = greek.GetComponent<GreekController>();
        greek_boss.anim = Make("greek_sprite", greek, 0, 0, typeof(SpriteRenderer), typeof(Animator)).GetComponent<Animator>();
        greek_boss.jump_force = 8;
        // The Greek boss differs by its charge_speed and by holding the kebab prefab instead of
        // the take-out.
        greek_boss.charge_speed = 10;
        greek_boss.kebab_prefab = kebab;
        greek_boss.damage = Asset<AudioClip>("damage");
        greek_boss.death = Asset<AudioClip>("death");
        greek_boss.jump_sound = Asset<AudioClip>("jump_sound");
        greek_boss.throw_sound = Asset<AudioClip>("throw_sound");

        // UI
        GameObject ui = MakeUI("ui", null, 0, 0, typeof(Canvas), typeof(UIManager));
        UIManager ui_manager = ui.GetComponent<UIManager>();
        ui_manager.menu_ui = MakeUI("menu_ui", ui, 0, 0);
        ui_manager.character_select_ui = MakeUI("character_select_ui", ui, 0, 0);
        // Of the children of ui, only start_ui, touch and ad_button stay active; the other panels
        // are turned off here or in the foreach below.
        ui_manager.character_select_ui.SetActive(false);
        // The controller is added after the panel is turned off, so it does not wake until the
        // panel is shown.
        ui_manager.character_select_ui.AddComponent<CharacterSelectController>().player_card_prefabs = cards;
        ui_manager.start_ui = MakeUI("start_ui", ui, 0, 0);
        ui_manager.in_game_ui = MakeUI("in_game_ui", ui, 0, 0);
        // The lives holder sits at (-150, 80) inside in_game_ui and holds lives_image.
        MakeUI("lives_image", MakeUI("lives", ui_manager.in_game_ui, -150, 80), 0, 0, typeof(Image));
        ui_manager.submission_ui = MakeUI("submission_ui", ui, 0, 0);
        ui_manager.submission_ui.SetActive(false);
        // SubmissionManager writes the initials through GetComponent<Text>() on its own object, so
        // the Text must sit on submission_ui itself.
        ui_manager.submission_ui.AddComponent<SubmissionManager>();
        ui_manager.submission_ui.AddComponent<Text>();
        ui_manager.sound_ui = MakeUI("sound_ui", ui, 0, 0);
        ui_manager.sound_ui.SetActive(false);
        SoundSelectController sound = ui_manager.sound_ui.AddComponent<SoundSelectController>();
        // The two sliders sit 20 units above and below the panel's centre.
        sound.music = MakeUI("music", ui_manager.sound_ui, 0, 20, typeof(Slider)).GetComponent<Slider>();
        sound.sfx = MakeUI("sfx", ui_manager.sound_ui, 0, -20, typeof(Slider)).GetComponent<Slider>();
        ui_manager.pause_ui = MakeUI("pause_ui", ui, 0, 0);
        // Five children at y 40, 20, 0, -20 and -40; pause_0 to pause_2 start active, pause_3 and
        // pause_4 inactive.
        for (int i = 0; i < 5; i++)
        {
            // Children 3 and 4 are the credits.
            MakeUI("pause_" + i, ui_manager.pause_ui, 0, 40 - 20 * i).SetActive(i < 3);
        }
        ui_manager.chef_ui = MakeUI("chef_ui", ui, 0, 0);
        foreach (GameObject panel in new[] { ui_manager.menu_ui, ui_manager.in_game_ui, ui_manager.pause_ui, ui_manager.chef_ui }) panel.SetActive(false);

        // The name touch is what Program's touch command looks up.
        ui_manager.touch = MakeUI("touch", ui, 0, -190, typeof(TouchController));
        TouchController touch = ui_manager.touch.GetComponent<TouchController>();
        // The four touch buttons, in the order left, right, throw, jump, sit at x -120, -40, 40
        // and 120.
        touch.button_objects = new[] { "left", "right", "throw", "jump" }.Select((n, i) => MakeUI(n, ui_manager.touch, -120 + 80 * i, 0, typeof(Image))).ToList();
        // Each of these lists holds four sprites, as many as there are touch buttons.
        touch.inactive_menu = Assets<Sprite>("inactive_menu", 4);
        touch.active_menu = Assets<Sprite>("active_menu", 4);
        touch.inactive_game = Assets<Sprite>("inactive_game", 4);
        touch.active_game = Assets<Sprite>("active_game", 4);
        touch.inactive_character_select = Assets<Sprite>("inactive_character_select", 4);
        touch.active_character_select = Assets<Sprite>("active_character_select", 4);
        touch.inactive_submission = Assets<Sprite>("inactive_submission", 4);
        touch.active_submission = Assets<Sprite>("active_submission", 4);
        touch.jukebox_inactive = Asset<Sprite>("jukebox_inactive");
        touch.jukebox_active = Asset<Sprite>("jukebox_active");
        touch.cs_inactive = Asset<Sprite>("cs_inactive");
        touch.cs_active = Asset<Sprite>("cs_active");
        touch.chef_inactive = Asset<Sprite>("chef_inactive");
        touch.chef_active = Asset<Sprite>("chef_active");
        MakeUI("ad_button", ui, 150, 80, typeof(Button), typeof(UnityAdsExample));

        // Five life sprites against a starting count of three lives; two boss card sprites, as
        // many as the boss prefabs above.
        ui_manager.life_sprites = Assets<Sprite>("life_sprites", 5);
        ui_manager.boss_card_sprites = Assets<Sprite>("boss_card_sprites", 2);
        ui_manager.player_card_sprites = Assets<Sprite>("player_card_sprites", 4);
        ui_manager.anim_controllers = Assets<RuntimeAnimatorController>("anim_controllers", 4);
        ui_manager.boss_card_prefab = boss_card;
        ui_manager.player_card_prefab = player_card;
        ui_manager.vs_prefab = vs;
        ui_manager.player_prefab = player;

        // Managers
        GameObject game_manager = Make("game_manager", null, 0, 0, typeof(GameManager), typeof(LevelManager), typeof(EnvironmentManager),
            typeof(ScoreManager), typeof(DataManager), typeof(SkinController), typeof(PlayerInputHandler));
        // All seven manager components share this one object, which UIManager keeps as
        // game_manager.
        ui_manager.game_manager = game_manager;
        game_manager.GetComponent<GameManager>().mobile_game = mobile;
        LevelManager level_manager = game_manager.GetComponent<LevelManager>();
        level_manager.enabled = false;
        level_manager.player = player;
        level_manager.lives = 3;
        EnvironmentManager environment = game_manager.GetComponent<EnvironmentManager>();
        environment.enabled = false;
        environment.clouds = clouds;
        game_manager.GetComponent<SkinController>().controllers = Assets<RuntimeAnimatorController>("controllers", 4);

        GameObject audio_manager = Make("audio_manager", null, 0, 0, typeof(AudioManager), typeof(AudioSource));
        audio_manager.GetComponent<AudioManager>().songs = Assets<AudioClip>("songs", 4);
        audio_manager.GetComponent<AudioManager>().sfx_volume = 1;

        // Make set z to 0, so the position is set again to put the camera at z -10; the MainCamera
        // tag is what Camera.main looks for.
        GameObject camera = Make("Main Camera", null, -6, -6, typeof(Camera));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(-6, -6, -10);

        // The shop front and the start of the level
        Make("animation_player", null, -6, -12.5f, typeof(SpriteRenderer), typeof(Animator));
        ui_manager.shop_outside = Make("shop_outside", null, -6, -10, typeof(SpriteRenderer));
        Make("shop_sign", ui_manager.shop_outside, 0, 2, typeof(SpriteRenderer));
        Make("start_region", null, -6, -12.5f);
        // LevelManager.Start finds the spawn by this tag, so the player appears at (0, -12.5).
        Make("player_spawn", null, 0, -12.5f).tag = "player_spawn";
        ui_manager.death_zone = Make("death_zone", null, 0, -20);
        level_manager.level = Make("level", null, 0, 0);

        // The ground's top edge is at -13, half its height above -13.5, where the bottom of the
        // 1-unit player spawned at -12.5 rests.
        GameObject ground = Make("ground", null, 0, -13.5f);
        ground.tag = "ground";
        Box(ground, 200, 1);

        GameObject pizza = Make("pizza", null, 12, -11, typeof(PizzaController), typeof(SpriteRenderer));
        pizza.tag = "pizza";
        pizza.layer = 13;
        pizza.GetComponent<PizzaController>().score = score;
        Box(pizza, 1, 1);

        GameObject checkpoint = Make("checkpoint", null, 5, -12.5f, typeof(CheckpointController), typeof(AudioSource));
        checkpoint.GetComponent<CheckpointController>().checkpoint = Asset<AudioClip>("checkpoint");
        Box(checkpoint, 1, 1);
        Make("sprite", checkpoint, 0, 0, typeof(SpriteRenderer), typeof(Animator));

        // The pigeon notices the player with its wide trigger; its small solid box knocks flower pots.
        GameObject pigeon = Make("pigeon", null, -3, -12.5f, typeof(PigeonController), typeof(Animator), typeof(Rigidbody2D));
        pigeon.tag = "pigeon";
        pigeon.GetComponent<PigeonController>().anim = pigeon.GetComponent<Animator>();
        // Zero gravity keeps the pigeon from falling to the ground.
        pigeon.GetComponent<Rigidbody2D>().gravityScale = 0;
        Box(pigeon, 0.5f, 0.5f);
        Box(pigeon, 2, 2, true);
        Make("pigeon_sprite", pigeon, 0, 0, typeof(SpriteRenderer));

        GameObject ac_unit = Make("ac_unit", null, 8, -10, typeof(SpriteRenderer));
        ac_unit.tag = "ac_unit";
        Box(ac_unit, 1, 0.2f);
        // The flower sits 0.2 above the unit with its own Rigidbody2D and box, so it can be
        // knocked off.
        Box(Make("flower", ac_unit, 0, 0.2f, typeof(FlowerController), typeof(Animator), typeof(Rigidbody2D), typeof(SpriteRenderer)), 0.2f, 0.2f);

        Make("building", null, -10, 0, typeof(BuildingManager), typeof(SpriteRenderer));
        Make("parallax", null, 0, 10, typeof(ParallaxController), typeof(SpriteRenderer)).GetComponent<ParallaxController>().growth_rate = 10;

        // Only with --image-url does the scene hold an ImageImport, whose url is the given text.
        if (image_url != null)
        {
            Make("image", null, 0, 0, typeof(SpriteRenderer), typeof(ImageImport)).GetComponent<ImageImport>().url = image_url;
        }
    }
}
