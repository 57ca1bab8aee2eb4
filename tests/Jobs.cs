using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Run
{
    /// <summary>
    /// The spawner of the last loaded scene; Drop copies its prefabs, so Drop needs the Game scene
    /// to be loaded.
    /// </summary>
    static PlataformSpawner spawner;

    static Run() => Scenes.Register();

    // Loads the example's scene with these prefs and no keys down, and starts it.
    public static void Load(string scene, params (string key, int value)[] prefs)
    {
        // PlayerPrefs and Input outlive a test, so each Load starts from cleared prefs and no keys
        // or axes before setting its own prefs.
        PlayerPrefs.DeleteAll();
        Input.ResetInputAxes();
        foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
        SceneManager.LoadScene(scene);
        // The scene is built at the end of the first frame and its behaviours get Start in the
        // second.
        Engine.Frame(2);
        spawner = Find<PlataformSpawner>();
    }

    public static T Find<T>() where T : Component => Object.FindObjectOfType<T>();

    public static void Press(Action<EsceneManagemento> button, string scene)
    {
        button(Find<EsceneManagemento>());
        Engine.Frame();
        Assert.Equal(scene, Engine.scene);
    }

    public static MinotroScript Player(int n) => Object.FindObjectsOfType<MinotroScript>().Single(p => p.PlayName == "play" + n);

    public static GameObject Drop(string prefab, Vector2 at) =>
        Object.Instantiate(spawner.Plataforms.Concat(spawner.PowerUps).First(p => p.name == prefab), at, new Quaternion());

    public static string Shown(GameObject obj) => obj.GetComponent<Animator>().runtimeAnimatorController.name;

    public static string Shown(PlayerSelection panel) => panel.color.GetComponent<Image>().sprite.name + " " + Shown(panel.anim);
}

public class MenuTests
{
    [Fact]
    public void ButtonsLoadTheirScenesAndExitQuits()
    {
        Run.Load("Menu");
        Run.Press(m => m.esceneOptions(), "Options");
        Run.Press(m => m.esceneMenu(), "Menu");
        Run.Press(m => m.StoreGame(), "Store");
        Run.Press(m => m.esceneMenu(), "Menu");
        Run.Press(m => m.escenePlay(), "Players");
        Run.Load("Selection1");
        Run.Press(m => m.EnterGame(), "Game");
        Run.Find<EsceneManagemento>().ExitGame();
        Assert.False(Application.isPlaying);
        // isPlaying is static, so it is set back for the tests that follow.
        Application.isPlaying = true;
    }

    [Fact]
    public void EscapeLeavesToMenuThenShowsTheExitCanvas()
    {
        Run.Load("Options");
        // Held over two frames: in the first, Options leaves for Menu; the new Menu is started and
        // updated in the second, sees the key still held and shows its exit canvas.
        Input.SetKey("escape", true);
        Engine.Frame();
        var menu = Run.Find<EsceneManagemento>();
        Assert.Equal(("Menu", false), (Engine.scene, menu.canvasExit.activeSelf));
        Engine.Frame();
        Assert.True(menu.canvasExit.activeSelf);
        Input.SetKey("escape", false);
        menu.CloseExitCanvas();
        Assert.False(menu.canvasExit.activeSelf);
    }

    [Fact]
    public void PlayerCountSetsWhoPlaysAndHowManyCards()
    {
        var counts = new Action<EsceneManagemento>[] { m => m.Plays1(), m => m.Plays2(), m => m.Plays3(), m => m.Plays4() };
        for (int count = 1; count <= 4; count++)
        {
            Run.Load("Players");
            Run.Press(counts[count - 1], "Selection" + count);
            Assert.Equal(count, PlayerPrefs.GetInt("UIcardAmount"));
            // Players within the count are flagged 0 and those beyond it 1; a 1 removes that
            // player in the Game scene, as PlayerTests checks.
            for (int n = 1; n <= 4; n++) Assert.Equal(n <= count ? 0 : 1, PlayerPrefs.GetInt("play" + n));
        }
    }
}

public class SelectionTests
{
    [Fact]
    public void PanelShowsTheSavedChoiceCyclesWrappingAtBothEndsAndSaves()
    {
        // Colour 3 and animation 9 are the last of four and of ten. One step up wraps both to 0,
        // red red0, and a second gives 1, yellow yellow1, while the pref stays 3 until Save writes
        // 1 and 1. Two steps down from 1 pass 0 and wrap to pink pink9.
        Run.Load("Selection1", ("colour1", 3), ("animation1", 9));
        var panel = Run.Find<PlayerSelection>();
        Assert.Equal("pink pink9", Run.Shown(panel));
        panel.PlusColor();
        panel.PlusAnim();
        Assert.Equal("red red0", Run.Shown(panel));
        panel.PlusColor();
        panel.PlusAnim();
        Assert.Equal(("yellow yellow1", 3), (Run.Shown(panel), PlayerPrefs.GetInt("colour1")));
        panel.Save();
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("colour1"), PlayerPrefs.GetInt("animation1")));
        for (int i = 0; i < 2; i++)
        {
            panel.NegativeColor();
            panel.NegativeAnim();
        }
        Assert.Equal("pink pink9", Run.Shown(panel));
    }

    [Fact]
    public void CardsAboveTheCountGoAndTheRestShowTheChoice()
    {
        // With the count at 3 only cards 1 to 3 stay; card 3 shows colour 1, yellow, with
        // animation set 2.
        Run.Load("Game", ("UIcardAmount", 3), ("colour3", 1), ("animation3", 2));
        var cards = Object.FindObjectsOfType<PlayerCardUI>();
        Assert.Equal(new[] { 1, 2, 3 }, cards.Select(c => c.playerNumber));
        Assert.Equal("yellow2", Run.Shown(cards[2].GetComponent<PlayerInTheCard>().anim));
    }
}

public class PlayerTests
{
    [Fact]
    public void PlayerTakesItsLooksWalksAndJumps()
    {
        Run.Load("Game", ("colour1", 3), ("animation1", 5));
        var player = Run.Player(1);
        var body = player.GetComponent<Rigidbody2D>();
        var anim = player.GetComponent<Animator>();
        Assert.Equal("pink5", Run.Shown(player.gameObject));
        // Speed 4 with axis -1 gives velocity x -4, and facing left flips the sprite.
        Input.SetAxis("Horizontal1", -1);
        Engine.Frame(5);
        Assert.Equal((-4f, true, true, false), (body.velocity.x, player.GetComponent<SpriteRenderer>().flipX, anim.GetBool("Walking"), anim.GetBool("Jump")));
        Input.SetKey("W", true);
        Engine.Frame(5);
        Assert.True(body.velocity.y > 0 && anim.GetBool("Jump"));
        Assert.Equal(("HeartOn", "0"), (player.HeartSP.sprite.name, player.Contador.text));
    }

    [Fact]
    public void FlaggedPlayerGoesWithItsHeartOffAndTheOthersStay()
    {
        Run.Load("Game", ("play2", 1));
        Assert.Equal(new[] { "play1", "play3", "play4" }, Object.FindObjectsOfType<MinotroScript>().Select(p => p.PlayName));
        var hearts = Object.FindObjectsOfType<SpriteRenderer>().Where(r => r.gameObject.name.StartsWith("Heart"));
        // Second hearts are named "Second heart", so this filter keeps only the four first hearts;
        // the removed player's shows HeartOff.
        Assert.Equal(new[] { "HeartOn", "HeartOff", "HeartOn", "HeartOn" }, hearts.Select(h => h.sprite.name));
    }

    /// <summary>
    /// Counts frames where vertical velocity rose above both its previous value and zero; gravity
    /// only lowers it, so a rise means a jump: -0.5 to 7 counts, 7 to 6.8 does not.
    /// </summary>
    static int Jumps(Rigidbody2D body, int frames)
    {
        int jumps = 0;
        for (int i = 0; i < frames; i++)
        {
            float before = body.velocity.y;
            Engine.Frame();
            if (body.velocity.y > Math.Max(before, 0)) jumps++;
        }
        return jumps;
    }

    [Fact]
    public void AirJumpsWaitForTheDelayAndRunOutUntilAPowerUp()
    {
        Run.Load("Game");
        Object.Destroy(Run.Find<PlataformSpawner>().gameObject);
        var body = Run.Player(1).GetComponent<Rigidbody2D>();
        Input.SetKey("W", true);
        // W stays held: the first 20 frames give the ground jump, the next 40 the one air jump
        // after its delay, and two more come only after the power-up.
        Assert.Equal(1, Jumps(body, 20));
        Assert.Equal(1, Jumps(body, 40));
        Run.Drop("JumpPorwerUp", body.position);
        Assert.Equal(2, Jumps(body, 40));
    }

    [Fact]
    public void MovingPlatformPushesTowardItsTag()
    {
        Run.Load("Game");
        var player = Run.Player(1);
        // The moving platform spans y -0.5 to -0.1 at the player's x; its tag alone decides which
        // way the player is pushed.
        var platform = Run.Drop("Moving platform", new Vector2(player.transform.position.x, -0.3f));
        Engine.Frame();
        foreach (var (tag, side) in new[] { ("Left", -1), ("Right", 1) })
        {
            platform.tag = tag;
            Engine.Frame();
            float x = player.transform.position.x;
            Engine.Frame(3);
            Assert.Equal((side, tag == "Right"), (Math.Sign(player.transform.position.x - x), platform.GetComponent<Animator>().GetBool("right")));
        }
    }
}

public class PickUpTests
{
    [Fact]
    public void PowerUpsAndCoinsGoToThePlayerAndVanish()
    {
        Run.Load("Game");
        var player = Run.Player(1);
        foreach (var name in new[] { "JumpPorwerUp", "HearthPowerUp", "1coin", "5coin", "10coin", "15coin" }) Run.Drop(name, player.transform.position);
        Engine.Frame();
        Assert.Empty(Object.FindObjectsOfType<PowersUp>());
        // Coins add up to 1 + 5 + 10 + 15 = 31; the jump power-up raises doubleJumps from 1 to 2
        // and the heart turns the second heart on.
        Assert.Equal((2, "HeartOn", "31"), (player.doubleJumps, player.SecondHeartSP.sprite.name, player.Contador.text));
    }

    [Fact]
    public void KillRevivesOnceAboveTheLatestPlatformThenRemoves()
    {
        Run.Load("Game");
        var player = Run.Player(1);
        Run.Drop("HearthPowerUp", player.transform.position);
        Engine.Frame();
        // The latest platform is set at (2, 7), then the player is put inside the Kill box at y
        // -9; it is expected back at (2, 8), one above, with its second heart spent.
        PlataformSpawner.PlatformPosicion = new Vector2(2, 7);
        player.transform.position = new Vector2(0, -9);
        Engine.Frame();
        Assert.Equal((new Vector2(2, 8), "HeartOff", true), ((Vector2)player.transform.position, player.SecondHeartSP.sprite.name, Engine.InPlay(player.gameObject)));
        player.transform.position = new Vector2(0, -9);
        Engine.Frame();
        Assert.Equal(("HeartOff", false), (player.HeartSP.sprite.name, Engine.InPlay(player.gameObject)));
    }
}

public class PlatformTests
{
    [Fact]
    public void WavesComeEveryOneAndAHalfToTwoSecondsOnOppositeSides()
    {
        Random.InitState(5);
        Run.Load("Game");
        var seen = new System.Collections.Generic.HashSet<GameObject>();
        int powerUps = 0;
        for (int wave = 0; wave < 20; wave++)
        {
            int frames = 0;
            GameObject[] made;
            do
            {
                Engine.Frame();
                frames++;
                // HashSet.Add is true only for an object not seen before, so this picks the
                // platforms made this frame and marks them.
                made = Object.FindObjectsOfType<Plataforma>().Select(p => p.gameObject).Where(seen.Add).ToArray();
            } while (made.Length == 0);
            // 75 to 100 frames is 1.5 to 2 s at 0.02 s a frame.
            Assert.InRange(frames, 75, 100);
            Vector2 first = made[0].transform.position, second = made[1].transform.position;
            Assert.Equal((2, 7f, 7f), (made.Length, first.y, second.y));
            // A product of 0 or less puts the two platforms on opposite sides of x 0, or one of
            // them at 0.
            Assert.True(Math.Abs(first.x - second.x) >= 5.5f && first.x * second.x <= 0);
            foreach (var powerUp in Object.FindObjectsOfType<PowersUp>().Where(p => seen.Add(p.gameObject)))
            {
                powerUps++;
                Assert.Equal(new Vector2(second.x, 8), (Vector2)powerUp.transform.position);
            }
        }
        Assert.InRange(powerUps, 1, 19);
        Engine.Frame();
        Assert.All(Object.FindObjectsOfType<Plataforma>(), p => Assert.Contains(p.tag, new[] { "Left", "Right" }));
    }

    [Fact]
    public void PlatformsAndPowerUpsFallAndGoAtSixBelow()
    {
        Run.Load("Game");
        var fallers = new[] { Run.Drop("Platform", new Vector2(0, -5.95f)), Run.Drop("5coin", new Vector2(3, -5.95f)) };
        Engine.Frame();
        // One frame moves both from -5.95 to -5.98 and leaves them in play; the next frame removes
        // them.
        Assert.All(fallers, f => Assert.Equal((-5.98f, true), ((float)Math.Round(f.transform.position.y, 3), Engine.InPlay(f))));
        Engine.Frame();
        Assert.All(fallers, f => Assert.False(Engine.InPlay(f)));
    }

    [Fact]
    public void BackgroundScrollsDownAndWrapsToTheTop()
    {
        Run.Load("Game");
        var background = Run.Find<BackgroungParallax>();
        // -9.985 moves to -9.995 in one frame; the next passes the bottom margin -10 and puts it
        // at the top margin 10, with x reset to 0.
        background.transform.position = new Vector2(3, -9.985f);
        Engine.Frame();
        Assert.Equal(-9.995f, background.transform.position.y, 4);
        Engine.Frame();
        Assert.Equal(new Vector2(0, 10), (Vector2)background.transform.position);
    }
}
