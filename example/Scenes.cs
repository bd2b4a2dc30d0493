// The game's scenes, built as their scene files would be: the objects that the scripts use, with
// their serialized fields set. Sprites and sounds are blank placeholders.
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Must run before the first LoadScene; each entry is a builder that runs anew on every load,
    /// so a reloaded scene gets fresh objects.
    /// </summary>
    public static void Register()
    {
        Engine.scenes["MainMenu"] = MainMenu;
        Engine.scenes["Levels"] = Levels;
        // Settings only gets the sound player and the level loader.
        Engine.scenes["Settings"] = Common;
        for (int i = 1; i <= 30; i++)
        {
            // Each lambda needs its own copy: the for variable is shared across iterations, so
            // capturing i would give every level 31.
            int number = i;
            Engine.scenes["lv" + number] = () => Level(number);
        }
    }

    private static void Common()
    {
        GameObject sound = Make("SoundPlayer");
        sound.AddComponent<AudioSource>();
        SoundPlayer player = sound.AddComponent<SoundPlayer>();
        foreach (string clip in new[] { "jump", "button", "figure", "star", "death", "win" })
        {
            // Each clip name doubles as the SoundPlayer field it is stored in; Set throws on a
            // name the class lacks.
            Set(player, clip, new AudioClip { name = clip });
        }
        Make("LevelLoader").AddComponent<LevelLoader>();
    }

    private static void MainMenu()
    {
        Common();
        Make("SDK").AddComponent<SDKManager>();
        DataDisplay display = Make("Data Display").AddComponent<DataDisplay>();
        // A null parent makes the label a root object.
        display.totalScore = Label("Total Score", null);
        display.currentLevel = Make("Current Level").AddComponent<Text>();
    }

    private static void Levels()
    {
        Common();
        for (int i = 1; i <= 30; i++)
        {
            GameObject icon = Make("lv" + i);
            GameObject info = Make(icon.name + " Info", icon);
            LevelIco levelIco = icon.AddComponent<LevelIco>();
            // The info and lock objects start active as children of the icon, so hiding the icon
            // hides them too.
            Set(levelIco, "levelName", icon.name, "infoObj", info, "lockObj", Make(icon.name + " Lock", icon));
            // Star objects are named after the info object, e.g. lv1 Info Star 2 Lit.
            Stars(levelIco, info);
        }
        GameObject list = Make("Level List");
        ScrollFix scrollFix = list.AddComponent<ScrollFix>();
        scrollFix.content = list.AddComponent<ScrollRect>();
        scrollFix.slider = Make("Slider").AddComponent<Slider>();
    }

    private static void Level(int number)
    {
        Common();
        GameObject cat = Make("Cat", null, true, new Vector3(-8, -1, 0));
        cat.tag = "Player";
        cat.AddComponent<Rigidbody2D>();
        cat.AddComponent<Collider2D>();
        Make("Cat Body", cat).AddComponent<Animator>();
        Cat script = cat.AddComponent<Cat>();
        script.jumpForce = 2000;
        script.sideForce = 750;
        SpriteRenderer catSprite = cat.AddComponent<SpriteRenderer>();
        catSprite.sprite = new Sprite { name = "cat" };
        Set(script, "mySprite", catSprite, "tail", cat.AddComponent<TrailRenderer>(), "jumpParticles", cat.AddComponent<ParticleSystem>());
        Make("Tap Screen").AddComponent<Text>().text = "Tap Screen";

        Color[] colours = { new Color(1, 0.4f, 0.4f), new Color(0.4f, 1, 0.4f), new Color(0.4f, 0.6f, 1) };
        // Explosion sits under an inactive Prefabs root, so it is not found, listed or run;
        // Instantiate copies it as a new active root object.
        GameObject explosion = Make("Explosion", Make("Prefabs", null, false));
        explosion.AddComponent<ParticleSystem>();
        for (int i = 1; i <= 3; i++)
        {
            // Figures step right and up: i = 1 at (-8, -4), 2 at (0, 1), 3 at (8, 6); each star
            // sits 4 right and 5 above its figure.
            GameObject figure = Make("Figure " + i, null, true, new Vector3(8 * (i - 2), 5 * i - 9, 0));
            figure.tag = "Figure";
            SpriteRenderer sprite = figure.AddComponent<SpriteRenderer>();
            sprite.sprite = new Sprite { name = "figure" };
            sprite.color = colours[i - 1];
            figure.AddComponent<Collider2D>();
            // The particles start hidden under their figure.
            GameObject particles = Make("Figure " + i + " Particles", figure, false);
            particles.AddComponent<ParticleSystem>();
            Set(figure.AddComponent<Figure>(), "activeSprite", new Sprite { name = "figure lit" }, "particles", particles, "figureColor", colours[i - 1]);

            GameObject star = Make("Star " + i, null, true, new Vector3(8 * (i - 2) + 4, 5 * i - 4, 0));
            star.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "star" };
            star.AddComponent<Collider2D>().isTrigger = true;
            Set(star.AddComponent<Star>(), "explosion", explosion);
        }
        GameObject deathZone = Make("Death Zone", null, true, new Vector3(0, -30, 0));
        deathZone.AddComponent<Collider2D>().isTrigger = true;
        deathZone.AddComponent<DeathZone>();

        GameObject camera = Make("Main Camera", null, true, new Vector3(-8, 3, -10));
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>().orthographicSize = 16;
        CameraFollow follow = camera.AddComponent<CameraFollow>();
        // Frames skip disabled behaviours, so the camera stays put until a script enables this.
        follow.enabled = false;
        Set(follow, "target", cat.transform, "offset", new Vector3(0, 4, -10));
        GameObject background = Make("Background", camera);
        background.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "background" };
        camera.AddComponent<CameraResize>().bg = background.transform;

        GameObject manager = Make("Game Manager");
        manager.AddComponent<GameData>();
        GameManager game = manager.AddComponent<GameManager>();
        // Level 30 names lv31, which Register never adds, so loading it logs an error and leaves
        // the current scene in place.
        game.thisLevel = "lv" + number;
        game.nextLevel = "lv" + (number + 1);
        // The three end panels start inactive, which also hides the labels and star bar made under
        // them.
        game.wonPanel = Make("Won Panel", null, false);
        game.loseAdsPanel = Make("Lose Ads Panel", null, false);
        game.losePanel = Make("Lose Panel", null, false);
        game.gamePanel = Make("Game Panel");
        game.progress = Make("Progress", game.gamePanel).AddComponent<Slider>();
        game.scoreText1 = Label("Won Score", game.wonPanel);
        game.bestScoreText1 = Label("Won Best Score", game.wonPanel);
        game.scoreText2 = Label("Lose Score", game.losePanel);
        game.bestScoreText2 = Label("Lose Best Score", game.losePanel);
        game.starBar = Make("Star Bar", game.wonPanel).AddComponent<StarDisplay>();
        Stars(game.starBar, game.starBar.gameObject);
        // SecondChance gets the same panel object as GameManager.
        Make("Second Chance").AddComponent<SecondChance>().loseAdsPanel = game.loseAdsPanel;
    }

    private static GameObject Make(string name, GameObject parent = null, bool active = true, Vector3 position = default)
    {
        GameObject gameObject = new GameObject(name);
        // SetParent keeps the world pose, so the position set next counts as local coordinates;
        // with no parent they are world ones.
        gameObject.transform.SetParent(parent?.transform);
        gameObject.transform.localPosition = position;
        // Active is set before any component exists; scripts are only woken after the whole
        // builder returns.
        gameObject.SetActive(active);
        return gameObject;
    }

    private static TMP_Text Label(string name, GameObject parent)
    {
        return Make(name, parent).AddComponent<TMP_Text>();
    }

    // The six star objects of a LevelIco or StarDisplay: lit ones hidden, dark ones shown.
    private static void Stars(Component owner, GameObject parent)
    {
        for (int i = 1; i <= 3; i++)
        {
            string star = parent.name + " Star " + i;
            // Sets the owner fields star1Light and star1Dark through star3Dark, so both LevelIco
            // and StarDisplay must declare all six.
            Set(owner, "star" + i + "Light", Make(star + " Lit", parent, false), "star" + i + "Dark", Make(star + " Dark", parent));
        }
    }

    // Sets serialized fields, public or private, by name and value pairs.
    private static void Set(object target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
        {
            // Looks up public and private instance fields of the runtime type; an unknown name
            // gives null and SetValue then throws, as does a value of the wrong type.
            target.GetType().GetField((string)fields[i], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, fields[i + 1]);
        }
    }
}
