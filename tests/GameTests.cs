/*
 * Plays MainGame for each xUnit test: the constructor sends Console output into a log, registers
 * the scenes, resets Time.timeScale and loads MainGame, and each test then drives the scene
 * through Host.Run commands and reads single fields of Host.Status. Engine, Input, Time and
 * ControllerPila keep static state from one test to the next, so the assembly attribute turns off
 * parallel runs. Helpers step frames until a loose item appears, catch pieces until the stack
 * reaches a given count, and cut one value out of the status line.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays MainGame as the example does: its scenes, its commands, and what its status line shows.
public class GameTests
{
    /// <summary>
    /// Collects Debug.Log output and the exceptions that Engine.Send prints, so tests can search
    /// for "GANASTE !!!!" or for "Exception".
    /// </summary>
    readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        Console.SetOut(log);
        Scenes.Register();
        // A test that pauses or ends the game leaves timeScale at 0, and Load does not reset it;
        // Time.time and the held keys are not reset either.
        Time.timeScale = 1;
        Engine.Load("MainGame");
    }

    static void Run(params string[] commands)
    {
        // Every command must run, so a non-null reply from Host.Run fails the test.
        foreach (var command in commands) Assert.Null(Host.Run(command));
    }

    /// <summary>
    /// Returns the text after "key="; a value with a space is cut at it, so the pause text shows as
    /// "\"Game". First throws when the key is absent.
    /// </summary>
    static string Status(string key) =>
        Host.Status().Split(' ').First(word => word.StartsWith(key + "=")).Substring(key.Length + 1);

    /// <summary>
    /// Unlike Host.Piece this checks neither the count nor whether the piece is gone, so it can
    /// return a destroyed piece for DoesNotContain checks.
    /// </summary>
    static GameObject Piece(int id) => GameObject.FindWithTag("PilaController").GetComponent<ControllerPila>().arr[id];
    /// <summary>
    /// Rigidbodies are never moved by physics here, so a clone stays at the x it was made at: 8 for
    /// RandomItems, 9 for the wave spawners.
    /// </summary>
    static GameObject[] Clones(float x) => Engine.objects.Where(g => g.name.EndsWith("(Clone)") && g.transform.position.x == x).ToArray();

    // Runs frames until a loose item of that kind is there, and returns the newest, as the commands take it.
    static GameObject Loose(Func<GameObject, bool> loose)
    {
        // Checks before each step, for at most 2000 frames (40 s of game time), then gives up.
        for (int frames = 0; frames < 2000; frames++, Engine.Step())
            if (Engine.objects.LastOrDefault(loose) is GameObject item) return item;
        throw new InvalidOperationException("nothing loose");
    }

    static void Stack(int count)
    {
        // One frame first, so every behaviour of the freshly loaded scene has had OnEnable and
        // Start before contadorPila is read.
        Engine.Step();
        while (ControllerPila.contadorPila < count)
        {
            // A catch that fails to add a piece just repeats the loop with the next loose piece.
            Loose(Host.LoosePiece);
            Run("catch");
        }
    }

    [Fact]
    public void Play_on_the_main_menu_loads_the_game()
    {
        Engine.Load("MainMenu");
        Run("click Play");
        Assert.Equal("MainGame", Status("scene"));
    }

    /// <summary>
    /// D for 1 s is 50 frames at speed 5, so x goes from 0 to 5; A alone for 0.4 s (20 frames)
    /// brings it to 3; with both held x stays at 3 and MovingLeft stays set until one frame after
    /// release.
    /// </summary>
    [Fact]
    public void D_and_A_move_the_player_and_only_A_sets_MovingLeft()
    {
        Run("hold D 1");
        Assert.Equal(("5", "False"), (Status("x"), Status("left")));
        Input.held.Add(KeyCode.A);
        Run("wait 0.4");
        Assert.Equal(("3", "True"), (Status("x"), Status("left")));
        Input.held.Add(KeyCode.D);
        Run("wait 1");
        Input.held.Clear();
        Assert.Equal(("3", "True"), (Status("x"), Status("left")));
        Run("wait 0.02");
        Assert.Equal("False", Status("left"));
    }

    [Fact]
    public void Follow_keeps_the_view_and_the_stack_base_on_the_player()
    {
        Run("hold A 1");
        Assert.Equal(-5, Host.Find("PlayerView").transform.position.x, 3);
        Assert.Equal(-5, Host.Find("Pila").transform.position.x, 3);
    }

    /// <summary>
    /// The first item comes after one frame, a second within 2.1 s; while paused timeScale is 0, so
    /// deltaTime is 0 and Time.time stands still, and nothing timed comes due in 3 s.
    /// </summary>
    [Fact]
    public void Random_items_spawn_at_once_then_every_two_seconds_but_not_while_paused()
    {
        Run("wait 0.02");
        Assert.Single(Clones(8));
        Run("wait 2.1");
        Assert.Equal(2, Clones(8).Length);
        Run("click Pause", "wait 3");
        Assert.Equal(2, Clones(8).Length);
    }

    /// <summary>
    /// No physics runs, so each clone still has exactly the velocity it was launched with.
    /// </summary>
    [Fact]
    public void Thrown_items_fly_left_at_a_whole_speed_of_2_to_14()
    {
        Run("wait 3");
        var speeds = Engine.objects.Where(g => g.name.EndsWith("(Clone)")).Select(g => g.GetComponent<Rigidbody2D>().velocity).ToArray();
        Assert.NotEmpty(speeds);
        Assert.All(speeds, v => Assert.True(v.y == 0 && v.x == MathF.Round(v.x) && v.x <= -2 && v.x >= -14));
    }

    [Fact]
    public void Waves_spawn_at_both_spawners_and_hide_the_system()
    {
        Run("wait 2");
        Assert.False(Host.Find("SpawnSystem").GetComponent<Renderer>().enabled);
        Assert.Contains(Clones(9), g => g.transform.position.y == 3);
        Assert.Contains(Clones(9), g => g.transform.position.y == 1);
    }

    /// <summary>
    /// The caught piece becomes a child of the base, so holding D for 1 s moves it by the player's
    /// 5 units.
    /// </summary>
    [Fact]
    public void A_caught_piece_joins_the_stack_and_follows_the_player()
    {
        Stack(1);
        var piece = Piece(0);
        Assert.Same(Host.Find("Pila").transform, piece.transform.parent);
        Assert.Equal(Color.green, piece.GetComponent<MeshRenderer>().material.color);
        Assert.True(piece.GetComponent<Rigidbody2D>().isKinematic);
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, piece.GetComponent<Rigidbody2D>().constraints);
        Assert.True(piece.GetComponent<UnirObjetos>().child.GetComponent<Animator>().GetBool("Pegado"));
        var x = piece.transform.position.x;
        Run("hold D 1");
        Assert.Equal(x + 5, piece.transform.position.x, 3);
    }

    [Fact]
    public void A_missed_piece_is_destroyed_and_the_count_stays()
    {
        Stack(1);
        var piece = Loose(Host.LoosePiece);
        Run("miss");
        Assert.True(piece.GetComponent<UnirObjetos>().child.GetComponent<Animator>().GetBool("Destroyed"));
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, piece.GetComponent<Rigidbody2D>().constraints);
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, piece.GetComponent<UnirObjetos>().child.GetComponent<Rigidbody2D>().constraints);
        Run("wait 1");
        Assert.DoesNotContain(piece, Engine.objects);
        Assert.Equal("1", Status("stack"));
    }

    /// <summary>
    /// E on an empty stack must leave the count at 0 and log no exception.
    /// </summary>
    [Fact]
    public void E_drops_the_top_piece_and_does_nothing_on_an_empty_stack()
    {
        Run("press E");
        Assert.Equal("0", Status("stack"));
        Stack(2);
        var top = Piece(1);
        Run("press E");
        Assert.Equal("1", Status("stack"));
        Assert.False(top.GetComponent<Rigidbody2D>().isKinematic);
        Assert.Equal(RigidbodyConstraints2D.None, top.GetComponent<Rigidbody2D>().constraints);
        Assert.True(top.GetComponent<UnirObjetos>().child.GetComponent<Animator>().GetBool("Destroyed"));
        Run("wait 1");
        Assert.DoesNotContain(top, Engine.objects);
        Assert.Contains(Piece(0), Engine.objects);
        Assert.DoesNotContain("Exception", log.ToString());
    }

    /// <summary>
    /// While loose the breaker's z angle grows over five frames; smashing piece 2 of six leaves
    /// pieces 0 and 1 (count 2), both broken piece and breaker are gone a second later, and a catch
    /// makes 3.
    /// </summary>
    [Fact]
    public void A_breaker_breaks_the_touched_piece_and_all_above_it()
    {
        Stack(6);
        var breaker = Loose(Host.LooseBreaker);
        var angle = breaker.transform.rotation.eulerAngles.z;
        Run("wait 0.1");
        Assert.True(breaker.transform.rotation.eulerAngles.z > angle);
        breaker = Loose(Host.LooseBreaker);
        Run("smash 2");
        Assert.True(breaker.GetComponent<RomperObj>().child.GetComponent<Animator>().GetBool("Touch"));
        Assert.Equal("2", Status("stack"));
        var broken = Piece(2);
        Run("wait 1");
        Assert.DoesNotContain(broken, Engine.objects);
        Assert.DoesNotContain(breaker, Engine.objects);
        Assert.Contains(Piece(1), Engine.objects);
        Run("catch");
        Assert.Equal("3", Status("stack"));
        // A breaker that meets a piece that E let go of, still falling, leaves the count as it is.
        var dropped = Piece(2);
        breaker = Loose(Host.LooseBreaker);
        // The two presses drop pieces 2 and 1, leaving 1; Collide is called directly because smash
        // finds only pieces still in the count.
        Run("press e", "press e");
        Engine.Collide(breaker, dropped, false);
        Engine.Step();
        Assert.Equal("1", Status("stack"));
    }

    [Fact]
    public void A_breaker_on_the_base_breaks_nothing()
    {
        Stack(2);
        Loose(Host.LooseBreaker);
        Run("smash base", "wait 1");
        Assert.Equal("2", Status("stack"));
        Assert.Contains(Piece(1), Engine.objects);
    }

    /// <summary>
    /// The top of seven crossing turns the line green, space then logs the win, and 1.5 s later the
    /// line is red again.
    /// </summary>
    [Fact]
    public void The_win_line_turns_green_on_the_top_of_a_stack_of_seven()
    {
        Stack(7);
        Run("cross 6");
        Assert.Equal("green", Status("line"));
        Run("press space");
        Assert.Contains("GANASTE !!!!", log.ToString());
        Run("wait 1.5");
        Assert.Equal("red", Status("line"));
    }

    /// <summary>
    /// With six stacked the top crossing stays red; with eight, crossing piece 6 and then the base
    /// stays red, yet dropping to seven with E turns it green without another crossing.
    /// </summary>
    [Fact]
    public void The_win_line_needs_the_top_of_a_stack_over_six_and_keeps_the_last_height()
    {
        Stack(6);
        Run("cross 5");
        Assert.Equal("red", Status("line"));
        Stack(8);
        Run("cross 6", "cross base");
        Assert.Equal("red", Status("line"));
        Run("press E");
        Assert.Equal("green", Status("line"));
    }

    /// <summary>
    /// After game over, Restart starts anew: one frame later the slider shows that frame's 0.02 s
    /// and time runs again.
    /// </summary>
    [Fact]
    public void The_death_timer_fills_the_slider_then_ends_the_game_and_Restart_starts_anew()
    {
        Run("wait 5");
        Assert.Equal("5", Status("slider"));
        Run("wait 5");
        Assert.Equal(("True", "\"Game", "0"), (Status("panel"), Status("text"), Status("timeScale")));
        Run("click Restart", "wait 0.02");
        Assert.Equal(("False", "0.02", "1"), (Status("panel"), Status("slider"), Status("timeScale")));
    }

    [Fact]
    public void A_new_game_starts_with_an_empty_stack()
    {
        Stack(3);
        Run("wait 10", "click Restart", "press E");
        Assert.Equal("0", Status("stack"));
        Assert.DoesNotContain("Exception", log.ToString());
    }

    /// <summary>
    /// While paused, Restart resumes instead of restarting: the slider goes on from 1 to 2; Menu
    /// leaves timeScale at 1.
    /// </summary>
    [Fact]
    public void Pause_stops_time_its_button_resumes_and_Menu_loads_the_menu()
    {
        Run("wait 1", "click Pause", "wait 1");
        Assert.Equal(("True", "1", "0"), (Status("panel"), Status("slider"), Status("timeScale")));
        Run("click Restart", "wait 1");
        Assert.Equal(("False", "2", "1"), (Status("panel"), Status("slider"), Status("timeScale")));
        Run("click Pause", "click Menu");
        Assert.Equal(("MainMenu", "1"), (Status("scene"), Status("timeScale")));
    }

    /// <summary>
    /// With song2 and song4WIN raised together, track2 plays; the instance flag pista3 switches to
    /// track3 within two frames.
    /// </summary>
    [Fact]
    public void Music_plays_the_default_then_the_first_raised_flag()
    {
        Run("wait 0.02");
        Assert.Equal(("default", "True"), (Status("music"), Status("playing")));
        Run("song 1");
        Assert.Equal(("track1", "True"), (Status("music"), Status("loop")));
        MusicBox.song2 = MusicBox.song4WIN = true;
        Run("wait 0.02");
        Assert.Equal(("track2", "True"), (Status("music"), Status("loop")));
        Run("song 5");
        Assert.Equal(("lose", "False"), (Status("music"), Status("loop")));
        Host.Find("MusicBox").GetComponent<MusicBox>().pista3 = true;
        Run("wait 0.04");
        Assert.Equal("track3", Status("music"));
    }

    /// <summary>
    /// 17.78 is 10 × 16 / 9 rounded to two places, the scaler's 16 by 9 applied to a height of 10.
    /// </summary>
    [Fact]
    public void The_background_scrolls_and_is_sized_to_the_camera()
    {
        Run("wait 1");
        Assert.Equal("0.1", Status("bg"));
        Assert.Equal((17.78f, 10f), (MathF.Round(Host.Find("Background").transform.localScale.x, 2), Host.Find("Background").transform.localScale.y));
        Assert.Equal((20.78f, 5f), (MathF.Round(Host.Find("Hills").transform.localScale.x, 2), Host.Find("Hills").transform.localScale.y));
    }
}
