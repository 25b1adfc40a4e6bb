/*
 * Drives the game from the outside: each test loads scene 0 with Host.start, types commands
 * through Host.command, then reads the ball, bricks, texts, hazards and music through the helpers
 * below. Every command passed to run must print nothing, so a refusal fails the test at that step.
 * Expected numbers follow the frame of 0.02 s, with a force adding force / mass * 0.02 to velocity
 * each frame. PlayerPrefs stay in memory for the whole run, so a round that beats the stored best
 * changes what later tests read, and the tests that depend on it read best first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game through the example's host and drives it with its typed commands.
/// </summary>
public class Game_tests
{
    /// <summary>
    /// These look the objects up on every use, so after a restart or a new start they reach the new
    /// scene's ball and camera.
    /// </summary>
    static Rigidbody2D body => Host.ball.GetComponent<Rigidbody2D>();
    static Ball_control control => Host.ball.GetComponent<Ball_control>();
    static List<GameObject> bricks => Host.camera.GetComponent<Brick_control>().brick_list;
    static AudioSource audio => Load_audio.bgm_audio.GetComponent<AudioSource>();
    static List<AudioClip> clips => Load_audio.bgm_audio.GetComponent<Audio_control>().bgm_list;
    /// <summary>
    /// 0 when no best has been saved yet in this run.
    /// </summary>
    static int best => PlayerPrefs.GetInt("best_num", 0);
    /// <summary>
    /// The score text expected for a round that sets a new best of n.
    /// </summary>
    static string record(int n) => "恭喜: " + n + "个，新的最高记录";

    static void run(params string[] lines)
    {
        foreach (var line in lines){
            Assert.Equal("", Host.command(line));
        }
    }

    static string text(GameObject g) => g.GetComponent<Text>().text;
    /// <summary>
    /// Brick numbers in list order; a fresh course reads 0 to 5.
    /// </summary>
    static IEnumerable<int> nums() => bricks.Select(b => b.GetComponent<Brick_data>().num);
    /// <summary>
    /// Only hazards that are in the scene and shown, so the prefab is never counted.
    /// </summary>
    static GameObject[] hazards() => GameObject.FindGameObjectsWithTag("die_ball");

    /// <summary>
    /// Starts a round and lands on the last brick until the jump number passes the stored best.
    /// </summary>
    static void climb_past_best()
    {
        Host.start();
        // One frame with the add button down starts the round and turns the ball's collider on,
        // which hit needs.
        run("down add", "frames 1");
        var target = best;
        // Landing on brick 5 moves the course on by five; the loop stops once the jump number
        // passes the best read before it, or after 100 landings.
        for (var i = 0; i < 100 && control.jump_brick_num <= target; i++){
            run("hit 5");
        }
        // Releasing the button leaves the callers to end the round by running frames with no more
        // landings.
        run("up add");
    }

    [Fact]
    public void Start_screen_holds_the_ball_until_a_speed_button_is_pressed()
    {
        Host.start();
        var start = Host.ball.transform.position;
        run("frames 20");
        // Twenty frames leave the position unchanged, since FreezeAll zeroes the velocity at each
        // step.
        Assert.Equal(start, Host.ball.transform.position);
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, body.constraints);
        Assert.False(Host.ball.GetComponent<CircleCollider2D>().enabled);
        Assert.True(Host.title.activeSelf && Host.best.activeSelf && Host.about_button.activeSelf);
        Assert.Equal(Enumerable.Range(0, 6), nums());
        Assert.True(audio.isPlaying);
        run("down del", "frames 1");
        Assert.Equal(RigidbodyConstraints2D.None, body.constraints);
        Assert.True(Host.ball.GetComponent<CircleCollider2D>().enabled);
        Assert.False(Host.title.activeSelf || Host.best.activeSelf || Host.about_button.activeSelf);
    }

    [Fact]
    public void Holding_a_speed_button_pushes_the_ball_until_it_is_released_or_left()
    {
        Host.start();
        run("down add", "frames 10");
        // One frame of force 3.84 on mass 1 adds 3.84 * 0.02 = 0.0768, so ten frames give 0.768.
        Assert.Equal(10 * 3.84f * 0.02f, body.velocity.x, 3);
        run("up add", "frames 10");
        // Nothing slows the ball sideways, so once the button is released it keeps 0.768.
        Assert.Equal(10 * 3.84f * 0.02f, body.velocity.x, 3);
        run("down del", "frames 20");
        // Twenty frames of del take 0.768 down by 1.536 to -0.768.
        Assert.Equal(-10 * 3.84f * 0.02f, body.velocity.x, 3);
        run("exit del", "frames 10");
        // Leaving the button counts as letting go.
        Assert.Equal(-10 * 3.84f * 0.02f, body.velocity.x, 3);
    }

    [Fact]
    public void Both_buttons_brake_until_one_is_let_go()
    {
        Host.start();
        run("down add", "down del", "frames 5");
        // With both buttons held there is no sideways speed, and only rotation is frozen.
        Assert.Equal(0, body.velocity.x);
        Assert.Equal(RigidbodyConstraints2D.FreezeRotation, body.constraints);
        run("up del", "frames 1");
        Assert.Equal(RigidbodyConstraints2D.None, body.constraints);
        // With del let go, one frame of add from rest gives 0.0768.
        Assert.Equal(3.84f * 0.02f, body.velocity.x, 3);
    }

    [Fact]
    public void Landing_on_a_brick_bounces_and_scores_it_once()
    {
        Host.start();
        run("down add", "frames 1");
        var g = bricks[2].GetComponent<Brick_data>().g;
        run("hit 2");
        // With a g of 2 the expected bounce is (250 + 50) * 0.02 = 6.
        Assert.Equal((250 + (g - 1) * 50) * 0.02f, body.velocity.y, 3);
        Assert.Equal("2", text(Host.jump));
        // Landing on brick 2 drops the two bricks before it, so the list now starts at number 2.
        Assert.Equal(2, nums().First());
        var course = bricks.ToArray();
        // bricks[0] is now the brick just landed on; with the jump text blanked, landing there
        // again must leave both the text and the course as they were.
        Host.jump.GetComponent<Text>().text = "";
        run("hit 0");
        Assert.Equal((250 + (g - 1) * 50) * 0.02f, body.velocity.y, 3);
        Assert.Equal("", text(Host.jump));
        Assert.Equal(course, bricks);
    }

    [Fact]
    public void The_course_starts_with_six_bricks_left_to_right()
    {
        // The course is random, so twenty fresh courses are checked.
        for (var round = 0; round < 20; round++){
            Host.start();
            Assert.Equal(Enumerable.Range(0, 6), nums());
            for (var i = 0; i < 6; i++){
                var d = bricks[i].GetComponent<Brick_data>();
                Assert.Equal(0.2f * d.k, bricks[i].transform.localScale.x, 4);
                Assert.Equal(0.2f * d.g, bricks[i].transform.localScale.y, 4);
                if (i > 0){
                    var l = bricks[i - 1].GetComponent<Brick_data>();
                    // Each brick's left edge lies right of the previous brick's right edge, so
                    // bricks never overlap.
                    Assert.True(bricks[i].transform.position.x - d.k / 2 > bricks[i - 1].transform.position.x + l.k / 2);
                }
            }
        }
    }

    [Fact]
    public void The_course_moves_on_and_puts_hazards_only_on_wide_bricks()
    {
        Host.start();
        run("down add", "frames 1");
        var placed = 0;
        for (var round = 0; round < 20; round++){
            // n runs from 1 to 5 in turn; the brick at index n becomes the first one after the
            // ball lands on it.
            var n = 1 + round % 5;
            var first = nums().ElementAt(n);
            var before = hazards().Length;
            run("hit " + n);
            Assert.Equal(Enumerable.Range(first, 6), nums());
            // The n bricks added at the end are each at least 0.5 wide.
            Assert.All(bricks.Skip(6 - n), b => Assert.True(b.GetComponent<Brick_data>().k >= 0.5f));
            foreach (var h in hazards().Skip(before)){
                placed++;
                var p = h.transform.position;
                Assert.Contains(bricks, b => {
                    var d = b.GetComponent<Brick_data>();
                    var q = b.transform.position;
                    // A new hazard must sit on the top of a brick wider than 2.5, at least 0.5 in
                    // from either edge, within 1e-4 to allow for float error.
                    return d.k > 2.5f && Math.Abs(q.y + d.g / 2 - p.y) < 1e-4 && p.x >= q.x - d.k / 2 + 0.5f - 1e-4 && p.x <= q.x + d.k / 2 - 0.5f + 1e-4;
                });
            }
        }
        // Guards against the loop passing without a single hazard to check.
        Assert.True(placed > 0);
    }

    [Fact]
    public void A_dropped_brick_fades_out_and_goes()
    {
        Host.start();
        run("down add", "frames 1");
        var old = bricks[0];
        run("hit 1", "frames 1");
        // One frame takes 0.008 off the alpha; at that rate 125 frames empty it, so the brick is
        // still there after 121 frames and gone by 131.
        Assert.Equal(1 - 0.008f, old.GetComponent<SpriteRenderer>().color.a, 4);
        run("frames 120");
        Assert.Contains(old, GameObject.FindGameObjectsWithTag("brick"));
        run("frames 10");
        Assert.DoesNotContain(old, GameObject.FindGameObjectsWithTag("brick"));
    }

    [Fact]
    public void Touching_a_hazard_ends_the_round()
    {
        Host.start();
        run("down add", "frames 1");
        // Keeps landing on the last brick, at most 50 times, until a hazard exists to touch.
        for (var i = 0; i < 50 && hazards().Length == 0; i++){
            run("hit 5");
        }
        run("hit hazard");
        Assert.Equal(new Color(0, 0, 0, 1), Host.ball.GetComponent<SpriteRenderer>().color);
        Assert.Equal(10, body.mass);
        Assert.True(control.is_game_end && Host.score.activeSelf && Host.play_again.activeSelf);
    }

    [Fact]
    public void Falling_20_below_the_last_brick_ends_the_round_once()
    {
        climb_past_best();
        // The round should end on the frame in which the ball first drops to 20 below the last
        // brick it landed on.
        var floor = control.now_brick_y - 20;
        var y = 0f;
        for (var i = 0; i < 500 && !Host.play_again.activeSelf; i++){
            y = Host.ball.transform.position.y;
            run("frames 1");
        }
        // y is the height before the last frame run, so the ball crossed the floor in exactly that
        // frame.
        Assert.True(y > floor && Host.ball.transform.position.y <= floor);
        // Ten more frames must not end the round again: the ball stays frozen and the record text
        // stays.
        run("frames 10");
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, body.constraints);
        Assert.Equal(record(control.jump_brick_num), text(Host.score));
    }

    [Fact]
    public void Only_a_round_past_the_best_saves_it()
    {
        climb_past_best();
        // 300 frames are 6 s of falling, enough for the round to end.
        run("frames 300");
        var n = control.jump_brick_num;
        Assert.Equal(n, best);
        Assert.Equal(record(n), text(Host.score));
        run("restart", "down add", "frames 1");
        // The second round stops at n, only equalling the best, so the score shows the plain
        // number and the best is unchanged.
        for (var i = 0; i < 100 && control.jump_brick_num < n; i++){
            run("hit 1");
        }
        run("up add", "frames 300");
        Assert.Equal(n + "", text(Host.score));
        Assert.Equal(n, best);
    }

    [Fact]
    public void The_start_screen_shows_the_stored_best()
    {
        // Test order is not fixed, so a best is made here if none is stored yet.
        if (best == 0){
            climb_past_best();
            run("frames 300");
        }
        var stored = best;
        Host.start();
        Assert.Equal("最佳" + stored + "  ", text(Host.best));
    }

    [Fact]
    public void The_camera_has_a_light_background_and_eases_to_its_target()
    {
        for (var round = 0; round < 10; round++){
            Host.start();
            var c = Host.camera.GetComponent<Camera>().backgroundColor;
            // Each channel of the background lies between 160/255 and 1.
            Assert.All(new[]{ c.r, c.g, c.b }, channel => Assert.InRange(channel, 160 / 255f, 1f));
        }
        run("frames 5");
        var p = Host.camera.transform.position;
        var first = bricks[0].transform.position;
        // The ball is still frozen, so its position now is its position during the frame. The
        // target is 1.92 right of the midpoint between the first brick and the ball, and 1 above
        // that brick's top; each frame the camera moves 5% of the way there.
        var x = (first.x + Host.ball.transform.position.x) / 2 + 1.92f;
        var y = first.y + bricks[0].GetComponent<Brick_data>().g / 2 + 1;
        run("frames 1");
        Assert.Equal(p.x * 0.95f + x * 0.05f, Host.camera.transform.position.x, 4);
        Assert.Equal(p.y * 0.95f + y * 0.05f, Host.camera.transform.position.y, 4);
    }

    [Fact]
    public void The_music_plays_the_clips_in_turn_through_a_restart()
    {
        Host.start();
        var music = Load_audio.bgm_audio;
        // Plays a round to its end and then restarts, to check that the music object survives the
        // reload.
        run("down add", "frames 1", "hit 1", "up add", "frames 300", "restart");
        Assert.Same(music, Load_audio.bgm_audio);
        for (var turn = 0; turn < 3; turn++){
            var i = clips.IndexOf(audio.clip);
            // The clips last 3, 4 and 5 s, which is 150 to 250 frames, so 300 frames reach the end
            // of any of them.
            for (var frame = 0; frame < 300 && audio.clip == clips[i]; frame++){
                run("frames 1");
            }
            // The next clip in list order, wrapping to the first after the last.
            Assert.Same(clips[(i + 1) % clips.Count], audio.clip);
            Assert.True(audio.isPlaying);
        }
    }

    [Fact]
    public void The_sound_button_pauses_the_music_and_moves_on_to_the_next_clip()
    {
        Host.start();
        var i = clips.IndexOf(audio.clip);
        // Frames run after a pause must not start the music again.
        run("sound", "frames 5");
        Assert.Equal("声音：关", Host.sound_button.GetComponentInChildren<Text>().text);
        Assert.False(audio.isPlaying);
        run("sound");
        Assert.Equal("声音：开", Host.sound_button.GetComponentInChildren<Text>().text);
        Assert.True(audio.isPlaying);
        // Resuming moves on to the next clip instead of the paused one.
        Assert.Same(clips[(i + 1) % clips.Count], audio.clip);
    }

    [Fact]
    public void The_about_panel_opens_and_closes()
    {
        Host.start();
        run("about");
        Assert.True(Host.about_panel.activeSelf);
        run("close");
        Assert.False(Host.about_panel.activeSelf);
    }

    [Fact]
    public void Play_again_loads_a_new_round()
    {
        climb_past_best();
        run("frames 300");
        var course = bricks.ToArray();
        run("restart");
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, body.constraints);
        Assert.False(Host.ball.GetComponent<CircleCollider2D>().enabled);
        // The start spot: the first brick's g is 2, so the ball sits at 2/2 + 0.25 = 1.25.
        Assert.Equal(new Vector3(0, 1.25f, 0), Host.ball.transform.position);
        Assert.Equal(Enumerable.Range(0, 6), nums());
        // None of the old round's bricks are carried over.
        Assert.Empty(bricks.Intersect(course));
        Assert.Equal("最佳" + best + "  ", text(Host.best));
        Assert.False(Host.play_again.activeSelf || Host.score.activeSelf);
    }

    [Fact]
    public void A_knocked_hazard_ball_loses_its_update()
    {
        Host.start();
        var fast = GameObject.Instantiate(Host.camera.GetComponent<Brick_control>().die_ball);
        var slow = GameObject.Instantiate(Host.camera.GetComponent<Brick_control>().die_ball);
        // Speeds of 3.1 and 2.9 lie on either side of the point where a hazard loses its
        // Die_ball_update, so after one frame only the faster one has lost it.
        fast.GetComponent<Rigidbody2D>().velocity = new Vector2(3.1f, 0);
        slow.GetComponent<Rigidbody2D>().velocity = new Vector2(2.9f, 0);
        run("frames 1");
        Assert.Null(fast.GetComponent<Die_ball_update>());
        Assert.NotNull(slow.GetComponent<Die_ball_update>());
    }
}
