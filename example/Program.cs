// The start: plays the scenes with scripted buttons, keys and axes, as a player at the keyboard
// would, and prints a line for each thing that happens. Every result comes from the game's scripts.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// PlayerPrefs keys printed together on one line; a key never set reads 0.
    /// </summary>
    static readonly string[] Prefs = { "play1", "play2", "play3", "play4", "UIcardAmount", "colour1", "animation1", "colour2", "animation2" };
    static readonly Dictionary<string, string> shown = new();
    /// <summary>
    /// For players, the position at the previous frame, used to spot a revive; for cards a blank
    /// value; for platforms and power-ups, being a key marks them as already announced.
    /// </summary>
    static readonly Dictionary<Component, Vector2> known = new();

    static void Main()
    {
        Scenes.Register();
        // A fixed seed makes the spawned platforms and power-ups repeat from run to run.
        Random.InitState(3);
        SceneManager.LoadScene("Menu");
        // LoadScene only queues the scene: the first frame builds it at its end, and the second
        // runs Start on its behaviours.
        Play(2);
        Click(m => m.esceneOptions());
        Escape();
        Click(m => m.StoreGame());
        Escape();
        Escape();
        Click(m => m.CloseExitCanvas());
        Click(m => m.escenePlay());
        Click(m => m.Plays2());
        foreach (var panel in Object.FindObjectsOfType<PlayerSelection>())
        {
            panel.PlusColor();
            Play(1);
            panel.NegativeAnim();
            Play(1);
            panel.Save();
        }
        Click(m => m.EnterGame());
        // The first two players in creation order; the loop stops at 4000 frames or once neither
        // of them is in play.
        var players = Object.FindObjectsOfType<MinotroScript>().Take(2).ToArray();
        // Player one goes under what falls and hops now and then; player two walks to and fro and
        // jumps. From 30 s on, both walk off the ground.
        for (int frame = 0; frame < 4000 && players.Any(p => Engine.InPlay(p.gameObject)); frame++)
        {
            var falling = Object.FindObjectsOfType<PowersUp>().Where(p => p.transform.position.y < 4).Select(p => p.transform.position.x);
            // After frame 1500, which is 30 s, the target 9 lies past the ground's edge at 5.
            // Before that it is the first power-up fallen below y 4, clamped to ±4.5 to stay on
            // the ground, or -2.5 when none has.
            Steer(players[0], frame > 1500 ? 9 : falling.Any() ? System.Math.Clamp(falling.First(), -4.5f, 4.5f) : -2.5f);
            // The target flips every 200 frames, 4 s, between 3.5 and -3.5.
            Steer(players[1], frame > 1500 ? -9 : frame / 200 % 2 == 0 ? 3.5f : -3.5f);
            // Player one holds its key 5 frames of every 150, player two 30 of every 100.
            Input.SetKey(players[0].up.ToString(), frame % 150 < 5);
            Input.SetKey(players[1].up.ToString(), frame % 100 < 30);
            Play(1);
        }
        Escape();
        Click(m => m.esceneMenu());
        Click(m => m.ExitGame());
        Show("playing", Application.isPlaying);
    }

    // A button of the scene's EsceneManagemento, as the UI would call it.
    static void Click(System.Action<EsceneManagemento> button)
    {
        button(Object.FindObjectOfType<EsceneManagemento>());
        Play(2);
    }

    /// <summary>
    /// Sets the axis to -1, 0 or 1 toward x, with a 0.2 dead zone: at 3.4 aiming for 3.5 the gap of
    /// 0.1 gives 0, so the player stops instead of jittering.
    /// </summary>
    static void Steer(MinotroScript player, float x)
    {
        float gap = x - player.transform.position.x;
        Input.SetAxis(player.AxisInputHorizontal, System.Math.Abs(gap) < 0.2f ? 0 : System.Math.Sign(gap));
    }

    /// <summary>
    /// Escape is held for one frame only, so a scene it loads at that frame's end does not also see
    /// it held.
    /// </summary>
    static void Escape()
    {
        Input.SetKey("escape", true);
        Play(1);
        Input.SetKey("escape", false);
        Play(1);
    }

    // Runs frames, each followed by a line for everything that has changed.
    static void Play(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
            // Compared before Show updates the scene entry; once the scene changes the old
            // components are gone, so the follow table starts over.
            if (shown.GetValueOrDefault("scene") != Engine.scene) known.Clear();
            Show("scene", Engine.scene);
            Show("prefs", string.Join(" ", Prefs.Select(key => key + "=" + PlayerPrefs.GetInt(key))));
            foreach (var manager in Object.FindObjectsOfType<EsceneManagemento>().Where(m => m.canvasExit != null))
                Show("exit canvas shown", manager.canvasExit.activeSelf);
            foreach (var panel in Object.FindObjectsOfType<PlayerSelection>())
            {
                // A missing sprite gives null, which Show skips.
                Show(panel.gameObject.name + " colour", panel.color.GetComponent<Image>().sprite?.name);
                Show(panel.gameObject.name + " animation", panel.anim.GetComponent<Animator>().runtimeAnimatorController?.name);
            }
            foreach (var card in Object.FindObjectsOfType<PlayerInTheCard>()) known.TryAdd(card, new Vector2());
            foreach (var player in Object.FindObjectsOfType<MinotroScript>()) known.TryAdd(player, player.transform.position);
            foreach (var thing in Object.FindObjectsOfType<Plataforma>().Concat<Component>(Object.FindObjectsOfType<PowersUp>()))
                if (known.TryAdd(thing, thing.transform.position)) System.Console.WriteLine($"{thing.gameObject.name} made at {known[thing]}");
            // A copy, because Report removes entries while this loops.
            foreach (var thing in known.Keys.ToList()) Report(thing);
        }
    }

    static void Report(Component thing)
    {
        bool inPlay = Engine.InPlay(thing.gameObject);
        Vector2 at = thing.transform.position;
        if (thing is PlayerInTheCard card)
            Show(card.gameObject.name, inPlay ? card.anim.GetComponent<Animator>().runtimeAnimatorController?.name : "removed");
        else if (thing is MinotroScript player)
        {
            Show(player.PlayName, inPlay ? "in play" : "removed, heart " + player.HeartSP.sprite.name);
            if (!inPlay) return;
            var anim = player.GetComponent<Animator>();
            Show(player.PlayName + " walking", anim.GetBool("Walking"));
            Show(player.PlayName + " in the air", anim.GetBool("Jump"));
            Show(player.PlayName + " air jumps", player.doubleJumps);
            Show(player.PlayName + " coins shown", player.Contador.text);
            Show(player.PlayName + " hearts", player.HeartSP.sprite.name + " " + player.SecondHeartSP.sprite.name);
            // A rise of more than 3 within one 0.02 s frame is taken as a revive, not a jump.
            if (at.y - known[thing].y > 3) System.Console.WriteLine($"{player.PlayName} revived at {at}");
            known[thing] = at;
        }
        else if (!inPlay)
        {
            // Platforms and power-ups print once when gone and leave the table, so they are not
            // reported again.
            System.Console.WriteLine($"{thing.gameObject.name} {thing.tag} removed at {at}");
            known.Remove(thing);
        }
    }

    static void Show(string what, object value)
    {
        // A null value never prints and keeps the earlier text.
        string text = value?.ToString();
        if (text == null || shown.GetValueOrDefault(what) == text) return;
        shown[what] = text;
        System.Console.WriteLine($"{what}: {text}");
    }
}
