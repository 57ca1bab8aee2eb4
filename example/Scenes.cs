// The engine's part: builds each scene that the game's scripts name, with the objects and the
// Inspector values that the engine's scene files would hold. The art is blank placeholders.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each builder runs inside Engine.Frame after the old objects are cleared, under the name that
/// LoadScene is given.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Layer numbers; masks are 1 &lt;&lt; layer, so Ground or Moving gives 256 + 512 = 768.
    /// </summary>
    public const int Ground = 8, Moving = 9;
    /// <summary>
    /// Indexed by player number minus one: player 1 gets W and S, player 2 the arrow keys.
    /// </summary>
    static readonly KeyCode[] Ups = { KeyCode.W, KeyCode.UpArrow, KeyCode.I, KeyCode.Keypad8 };
    static readonly KeyCode[] Downs = { KeyCode.S, KeyCode.DownArrow, KeyCode.K, KeyCode.Keypad5 };

    public static void Register()
    {
        Engine.scenes["Menu"] = () =>
        {
            var menu = Manager(escToExitGame: true);
            menu.Play = "Players";
            menu.Options = "Options";
            menu.Store = "Store";
        };
        Engine.scenes["Options"] = Engine.scenes["Store"] = () => Manager(escToExitMenu: true);
        Engine.scenes["Players"] = () =>
        {
            var players = Manager(escToExitMenu: true);
            players.players1 = "Selection1";
            players.players2 = "Selection2";
            players.players3 = "Selection3";
            players.players4 = "Selection4";
        };
        for (int count = 1; count <= 4; count++)
        {
            // A copy per pass: a C# for variable is one variable for the whole loop, so lambdas
            // capturing count would all see 5 when they run.
            int panels = count;
            Engine.scenes["Selection" + count] = () => Selection(panels);
        }
        Engine.scenes["Game"] = Game;
    }

    static EsceneManagemento Manager(bool escToExitMenu = false, bool escToExitGame = false)
    {
        var manager = new GameObject("Scene manager").AddComponent<EsceneManagemento>();
        manager.Menu = "Menu";
        manager.escToExitMenu = escToExitMenu;
        manager.escToExitGame = escToExitGame;
        // Only a manager that exits the game gets an exit canvas, hidden at first; the others keep
        // it null, which Program filters out.
        if (escToExitGame)
        {
            manager.canvasExit = new GameObject("Exit canvas");
            manager.canvasExit.SetActive(false);
        }
        return manager;
    }

    static void Selection(int panels)
    {
        for (int n = 1; n <= panels; n++)
        {
            var panel = new GameObject("Panel " + n).AddComponent<PlayerSelection>();
            panel.colors = new[] { "red", "yellow", "blue", "pink" }.Select(colour => new Sprite { name = colour }).ToArray();
            panel.color = new GameObject("Colour " + n);
            panel.color.AddComponent<Image>();
            panel.anim = Animated("Animation " + n);
            panel.animations = Animations<PlayerSelection.animObj>();
            // The same keys that the Game scene's players and cards read, so a saved choice
            // carries over.
            panel.PlayerPrefColor = "colour" + n;
            panel.PlayerPrefAnimation = "animation" + n;
        }
        Manager().game = "Game";
    }

    static void Game()
    {
        var heartOn = new Sprite { name = "HeartOn" };
        var heartOff = new Sprite { name = "HeartOff" };
        // All four players and cards are always built; the tests expect flagged players and cards
        // above the count to be removed.
        for (int n = 1; n <= 4; n++)
        {
            var body = new GameObject("Player " + n) { tag = "Player" };
            // x comes out as -2.5, -0.5, 1.5 and 3.5; a body 1 tall at y 0 has its feet at -0.5,
            // the ground's top.
            body.transform.position = new Vector2(2 * n - 4.5f, 0);
            body.AddComponent<Rigidbody2D>();
            body.AddComponent<CapsuleCollider2D>().size = new Vector2(0.8f, 1);
            body.AddComponent<SpriteRenderer>();
            body.AddComponent<Animator>();
            var player = body.AddComponent<MinotroScript>();
            player.PlayName = "play" + n;
            player.AxisInputHorizontal = "Horizontal" + n;
            player.up = Ups[n - 1];
            player.down = Downs[n - 1];
            player.speed = 4;
            player.jumpForce = 7;
            player.extraHeight = 0.1f;
            player.doubleJumps = 1;
            player.moveSpeedOnPlatform = 2;
            Serialized(player, "escenaryLayerMask", 1 << Ground | 1 << Moving);
            Serialized(player, "MovementPlatform", 1 << Moving);
            player.HeartOn = heartOn;
            player.HeartOff = heartOff;
            player.HeartSP = Renderer("Heart " + n, heartOn);
            player.SecondHeartSP = Renderer("Second heart " + n, heartOff);
            player.Contador = new GameObject("Coins " + n).AddComponent<Text>();
            player.animations = Animations<MinotroScript.animObj>();
            player.PlayerPrefColor = "colour" + n;
            player.PlayerPrefAnimation = "animation" + n;

            var card = new GameObject("Card " + n);
            card.AddComponent<PlayerCardUI>().playerNumber = n;
            var shown = card.AddComponent<PlayerInTheCard>();
            shown.anim = Animated("Card animation " + n);
            shown.animations = Animations<PlayerInTheCard.animObj>();
            shown.PlayerPrefColor = "colour" + n;
            shown.PlayerPrefAnimation = "animation" + n;
        }
        var spawner = new GameObject("Spawner").AddComponent<PlataformSpawner>();
        spawner.Plataforms = new[] { Platform("Platform", false), Platform("Moving platform", true) };
        spawner.PowerUps = new[] { "JumpPorwerUp", "HearthPowerUp", "1coin", "5coin", "10coin", "15coin" }.Select(PowerUp).ToArray();
        // 10 by 1 at y -1: it spans x -5 to 5 with its top at -0.5.
        Box(new GameObject("Ground") { layer = Ground }, new Vector2(0, -1), new Vector2(10, 1));
        // A trigger 40 by 2 spanning y -10 to -8, wide enough to catch a player walking off either
        // end of the ground.
        Box(new GameObject("Kill") { tag = "Kill" }, new Vector2(0, -9), new Vector2(40, 2)).isTrigger = true;
        var background = new GameObject("Background").AddComponent<BackgroungParallax>();
        background.velocity = 10;
        background.TopMargin = 10;
        background.DownMargin = -10;
        Manager(escToExitGame: true);
    }

    static GameObject Platform(string name, bool moving)
    {
        var platform = Engine.Prefab(name);
        platform.layer = moving ? Moving : Ground;
        platform.AddComponent<Rigidbody2D>().gravityScale = 0;
        Box(platform, new Vector2(), new Vector2(2, 0.4f));
        platform.AddComponent<Plataforma>().MovementPlatform = moving;
        // Only the moving platform has an Animator, whose "right" flag a test reads.
        if (moving) platform.AddComponent<Animator>();
        return platform;
    }

    static GameObject PowerUp(string tag)
    {
        var powerUp = Engine.Prefab(tag);
        // The tag is the prefab's name, and the trigger box lets a player pass through while
        // firing trigger enters.
        powerUp.tag = tag;
        powerUp.AddComponent<Rigidbody2D>().gravityScale = 0;
        Box(powerUp, new Vector2(), new Vector2(0.5f, 0.5f)).isTrigger = true;
        powerUp.AddComponent<PowersUp>();
        return powerUp;
    }

    static BoxCollider2D Box(GameObject obj, Vector2 position, Vector2 size)
    {
        obj.transform.position = position;
        var box = obj.AddComponent<BoxCollider2D>();
        box.size = size;
        return box;
    }

    static GameObject Animated(string name)
    {
        var obj = new GameObject(name);
        obj.AddComponent<Animator>();
        return obj;
    }

    static SpriteRenderer Renderer(string name, Sprite sprite)
    {
        var renderer = new GameObject(name).AddComponent<SpriteRenderer>();
        renderer.sprite = sprite;
        return renderer;
    }

    // A private field that the Inspector sets.
    static void Serialized(MinotroScript player, string field, LayerMask mask) =>
        typeof(MinotroScript).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(player, mask);

    // Ten sets of blank controllers named by colour and number, such as "blue3".
    static T[] Animations<T>() where T : struct
    {
        var sets = new T[10];
        for (int i = 0; i < sets.Length; i++)
        {
            // Boxed once so every SetValue changes the same copy; setting a field on the struct
            // itself would box a fresh copy each time and lose the change.
            object set = new T();
            foreach (var field in typeof(T).GetFields()) field.SetValue(set, new RuntimeAnimatorController { name = field.Name + i });
            sets[i] = (T)set;
        }
        return sets;
    }
}
