// The host's part: the assets and scene 0 as the editor would hold them, frames, and typed
// commands turned into the input that the engine would send to the scripts in src/.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Holds the scene's objects in static fields, so every call works on whichever scene start or a
/// restart loaded last; there is one game at a time.
/// </summary>
public static class Host
{
    /// <summary>
    /// Sent after every refusal, so a mistyped command always shows the whole list of what can be
    /// typed.
    /// </summary>
    public const string commands = "commands: frames N | down add|del | up add|del | exit add|del | hit N | hit hazard | sound | about | close | restart | show | quit";
    /// <summary>
    /// Half the ball's height: a ball resting on a brick sits at the brick's y plus half its g plus
    /// this, so with the first brick's g of 2 it sits at 0 + 1 + 0.25 = 1.25.
    /// </summary>
    const float ball_radius = 0.25f;

    /// <summary>
    /// scene_0 assigns these each time scene 0 loads, so after a restart they point at the new
    /// objects and any reference taken earlier no longer names what is in the scene.
    /// </summary>
    public static GameObject camera, ball, title, best, score, play_again, jump, add_button, del_button, sound_button, about_button, about_panel, close_button;
    /// <summary>
    /// Templates for copies: they are made in start and then dropped from the scene by LoadScene,
    /// so frames never run them and tag searches never find them, yet Instantiate can still copy
    /// them with their components.
    /// </summary>
    static GameObject brick, die_ball;

    /// <summary>
    /// Reads one command per line until input ends; quit is caught here before command ever sees
    /// it.
    /// </summary>
    static void Main()
    {
        start();
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit"){
            Console.Write(command(line));
        }
    }

    // Loading scene 0 takes the prefabs out of the scene; its first frame runs before any input.
    public static void start()
    {
        brick = new GameObject("brick"){ tag = "brick" };
        brick.AddComponent<SpriteRenderer>();
        brick.AddComponent<BoxCollider2D>();
        brick.AddComponent<Brick_data>();
        brick.AddComponent<Brick_update>();
        die_ball = new GameObject("die_ball"){ tag = "die_ball" };
        die_ball.AddComponent<SpriteRenderer>();
        die_ball.AddComponent<CircleCollider2D>();
        die_ball.AddComponent<Rigidbody2D>();
        die_ball.AddComponent<Die_ball_update>();
        // The music object is registered as an asset, and Resources.Add takes it out of the scene,
        // so frames don't run its components while it sits there.
        var bgm_audio = new GameObject("bgm_audio");
        bgm_audio.AddComponent<AudioSource>();
        bgm_audio.AddComponent<Audio_control>().bgm_list = new List<AudioClip>{ new AudioClip("bgm_0", 3), new AudioClip("bgm_1", 4), new AudioClip("bgm_2", 5) };
        Resources.Add("bgm_audio", bgm_audio);
        // Clearing first keeps the list to one scene 0 however often start is called, as each test
        // does; loading then drops every object not marked as kept, which includes the two prefabs
        // above and any earlier run's objects.
        SceneManager.scenes.Clear();
        SceneManager.scenes.Add(scene_0);
        SceneManager.LoadScene(0);
        // One frame lets every behaviour in the new scene run its Start before the first command
        // is read.
        PlayerLoop.Frame();
    }

    static void scene_0()
    {
        camera = new GameObject("Main Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        // The first brick is a copy of the prefab with fixed k 3 and g 2; its scale of 0.6 by 0.4
        // is 0.2 times k and g, the same ratio the tests check for every brick.
        var first = GameObject.Instantiate(brick);
        var data = first.GetComponent<Brick_data>();
        data.k = 3;
        data.g = 2;
        first.transform.localScale = new Vector3(0.6f, 0.4f, 0);
        var brick_control = camera.AddComponent<Brick_control>();
        brick_control.brick_list = new List<GameObject>{ first };
        brick_control.brick = brick;
        brick_control.die_ball = die_ball;
        ball = new GameObject("ball");
        ball.transform.position = new Vector3(0, data.g / 2 + ball_radius, 0);
        ball.AddComponent<SpriteRenderer>();
        // With every axis frozen, the physics step zeroes both velocities each frame after adding
        // gravity, so the ball stays where it was put.
        ball.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        ball.AddComponent<CircleCollider2D>().enabled = false;
        camera.AddComponent<Camera_control>().ball = ball;
        title = text("title", "按住按钮开始", true);
        best = text("best_num", "", true);
        best.AddComponent<Best_num_text>();
        score = text("score", "", false);
        jump = text("jump_num", "0", true);
        play_again = new GameObject("play_again");
        play_again.AddComponent<Restart>();
        play_again.SetActive(false);
        // Made here, before it has any component, because Ball_control's list of objects to hide
        // needs it; Open_about is added further down.
        about_button = new GameObject("about_button");
        var ball_control = ball.AddComponent<Ball_control>();
        ball_control.text_score = score.GetComponent<Text>();
        ball_control.play_again = play_again;
        ball_control.need_close_object_list = new List<GameObject>{ title, best, about_button };
        var ball_collider = ball.AddComponent<Ball_collider>();
        ball_collider.main_camera = camera.GetComponent<Camera>();
        ball_collider.jump_num = jump.GetComponent<Text>();
        // The speed buttons read ball when they are made, so they must come after the ball is
        // created.
        add_button = speed_button("add_speed", true);
        del_button = speed_button("del_speed", false);
        sound_button = new GameObject("bgm_button");
        sound_button.AddComponent<Bgm_open_close_button>();
        // The label is a child of the sound button, so show finds it through
        // GetComponentInChildren, which also searches objects parented to the button.
        text("bgm_text", "声音：开", true).transform.parent = sound_button.transform;
        new GameObject("load_audio").AddComponent<Load_audio>().bgm_button = sound_button;
        about_panel = new GameObject("about");
        about_button.AddComponent<Open_about>().about_object = about_panel;
        close_button = new GameObject("close_about");
        // Parenting the close button to the panel makes it count as hidden while the panel is, so
        // close is refused until about has opened the panel.
        close_button.transform.parent = about_panel.transform;
        close_button.AddComponent<Close_about>().about_object = about_panel;
        about_panel.SetActive(false);
    }

    static GameObject text(string name, string value, bool shown)
    {
        var t = new GameObject(name);
        t.AddComponent<Text>().text = value;
        t.SetActive(shown);
        return t;
    }

    static GameObject speed_button(string name, bool add_or_del_speed)
    {
        var b = new GameObject(name);
        var button = b.AddComponent<Add_del_speed_button>();
        button.add_or_del_speed = add_or_del_speed;
        button.ball = ball;
        return b;
    }

    // Runs one typed command and returns what it prints.
    public static string command(string line)
    {
        // Splits on spaces only and drops empty pieces, so extra spaces between words are fine but
        // a tab does not separate words.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var verb = w.Length > 0 ? w[0] : "";
        // Verbs that take an argument need exactly two words and the rest exactly one; frames on
        // its own, for example, is refused as taking one word after it.
        var wanted = verb is "frames" or "down" or "up" or "exit" or "hit" ? 2 : 1;
        if (w.Length != wanted){
            return refuse(w.Length == 0 ? "no command" : verb + (wanted == 2 ? " takes one word after it" : " takes nothing after it"));
        }
        switch (verb){
            case "frames":
                // A count of 0 is allowed and runs no frames.
                if (!int.TryParse(w[1], out var n) || n < 0){
                    return refuse("frames needs a number of frames, 0 or more");
                }
                for (var i = 0; i < n; i++){
                    PlayerLoop.Frame();
                }
                return "";
            case "down": case "up": case "exit":
                if (w[1] != "add" && w[1] != "del"){
                    return refuse(verb + " needs add or del");
                }
                // The pointer handlers are called directly and get null for their event data.
                var button = (w[1] == "add" ? add_button : del_button).GetComponent<Add_del_speed_button>();
                if (verb == "down"){
                    button.OnPointerDown(null);
                }else if (verb == "up"){
                    button.OnPointerUp(null);
                }else{
                    button.OnPointerExit(null);
                }
                return "";
            case "hit": return hit(w[1]);
            case "sound": return click(sound_button, () => sound_button.GetComponent<Bgm_open_close_button>().click());
            case "about": return click(about_button, () => about_button.GetComponent<Open_about>().click());
            case "close": return click(close_button, () => close_button.GetComponent<Close_about>().click());
            // Restart's click is followed by one frame, as start follows its load with one, so the
            // new round's behaviours have started before the next command.
            case "restart": return click(play_again, () => { play_again.GetComponent<Restart>().click(); PlayerLoop.Frame(); });
            case "show": return show();
            default: return refuse("unknown command: " + verb);
        }
    }

    /// <summary>
    /// Every refusal is non-empty, and success returns an empty string; that is how callers such as
    /// the tests tell the two apart.
    /// </summary>
    static string refuse(string why) => why + "\n" + commands + "\n";

    static string click(GameObject button, Action click)
    {
        // activeInHierarchy also checks the parents, so a button under a hidden panel counts as
        // not shown.
        if (!button.activeInHierarchy){
            return refuse(button.name + " is not shown");
        }
        click();
        return "";
    }

    // The stand-in has no contacts: the ball lands on a brick or touches a hazard only here.
    static string hit(string what)
    {
        if (!ball.GetComponent<CircleCollider2D>().enabled){
            return refuse("the ball's collider is off until a speed button is pressed");
        }
        Collider2D target;
        if (what == "hazard"){
            // The search returns only objects in the scene that are active through their parents,
            // so the prefab never counts; the last one is the most recently made, because new
            // objects are appended to the scene list.
            var hazards = GameObject.FindGameObjectsWithTag("die_ball");
            if (hazards.Length == 0){
                return refuse("there is no hazard ball");
            }
            target = hazards[^1].GetComponent<CircleCollider2D>();
        }else{
            var list = camera.GetComponent<Brick_control>().brick_list;
            // With six bricks the valid numbers are 0 to 5.
            if (!int.TryParse(what, out var n) || n < 0 || n >= list.Count){
                return refuse("hit needs hazard or a brick from 0 to " + (list.Count - 1));
            }
            var p = list[n].transform.position;
            // Puts the ball on top of brick n and clears its vertical speed while keeping the
            // horizontal one, as if it had just landed there.
            ball.transform.position = new Vector3(p.x, p.y + list[n].GetComponent<Brick_data>().g / 2 + ball_radius, 0);
            var body = ball.GetComponent<Rigidbody2D>();
            body.velocity = new Vector2(body.velocity.x, 0);
            target = list[n].GetComponent<BoxCollider2D>();
        }
        // Every component on the ball with a method of this name, public or private, is called
        // with a collision holding the target collider.
        ball.SendMessage("OnCollisionEnter2D", new Collision2D(target));
        return "";
    }

    static string show()
    {
        var body = ball.GetComponent<Rigidbody2D>();
        var s = new StringBuilder();
        s.AppendLine($"ball at {v(ball.transform.position)}, velocity {v(body.velocity)}, mass {f(body.mass)}, colour {colour(ball.GetComponent<SpriteRenderer>().color)}, constraints {body.constraints}, collider {(ball.GetComponent<CircleCollider2D>().enabled ? "on" : "off")}");
        s.AppendLine($"jump number {label(jump)}; score {label(score)}; best {label(best)}");
        s.AppendLine($"start screen {shown(title)}; play again {shown(play_again)}; about panel {shown(about_panel)}");
        foreach (var b in camera.GetComponent<Brick_control>().brick_list){
            var d = b.GetComponent<Brick_data>();
            s.AppendLine($"brick {d.num} at {v(b.transform.position)}, k {f(d.k)}, g {f(d.g)}");
        }
        // Counts the bricks still in the scene and shown whose Brick_update has is_Destroy set.
        s.AppendLine("bricks fading: " + GameObject.FindGameObjectsWithTag("brick").Count(b => b.GetComponent<Brick_update>().is_Destroy));
        foreach (var h in GameObject.FindGameObjectsWithTag("die_ball")){
            // Shows off once the hazard's Die_ball_update component has been destroyed, since
            // GetComponent then finds none.
            s.AppendLine($"hazard ball at {v(h.transform.position)}, speed {f(h.GetComponent<Rigidbody2D>().velocity.magnitude)}, Die_ball_update {(h.GetComponent<Die_ball_update>() != null ? "on" : "off")}");
        }
        s.AppendLine($"camera at {v(camera.transform.position)}, background {colour(camera.GetComponent<Camera>().backgroundColor)}");
        var audio = Load_audio.bgm_audio.GetComponent<AudioSource>();
        s.AppendLine($"music {audio.clip?.name ?? "none"} {(audio.isPlaying ? "playing" : "not playing")}; sound button \"{sound_button.GetComponentInChildren<Text>().text}\"");
        return s.ToString();
    }

    /// <summary>
    /// Two decimals in the invariant culture, so the output reads 0.50 whatever the machine's
    /// locale.
    /// </summary>
    static string f(float x) => x.ToString("0.00", CultureInfo.InvariantCulture);
    /// <summary>
    /// Only x and y are printed; z is left out of this 2D view.
    /// </summary>
    static string v(Vector3 p) => $"({f(p.x)}, {f(p.y)})";
    static string v(Vector2 p) => $"({f(p.x)}, {f(p.y)})";
    static string colour(Color c) => $"({f(c.r)}, {f(c.g)}, {f(c.b)}, {f(c.a)})";
    static string shown(GameObject g) => g.activeInHierarchy ? "shown" : "hidden";
    static string label(GameObject g) => $"\"{g.GetComponent<Text>().text}\" {shown(g)}";
}
