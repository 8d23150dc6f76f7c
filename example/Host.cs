/*
 * Drives the game's scripts from text commands. The constructor resets the quit flag, seeds Random
 * when asked and loads a scene. Do then turns each command into input values, holds them for a
 * number of frames and runs those frames through Engine.Frame. The static quit flag is shared by
 * the Application.quitting handler, the quit command, Frames and the caller's read loop, and it
 * stops further frames as soon as it is set. Show and Format print scene objects and component
 * values by reflection; Format calls itself on list items and, through Members, on nested values.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Plays the engine's part: loads a scene, runs the frames and turns typed commands into mouse and
/// key input. It prints what the scripts print, each sound played, each scene load and the quit.
/// </summary>
public class Host
{
    /// <summary>
    /// Static, so it outlives any one Host and can be read by the read loop without an instance;
    /// set by Application.quitting or the quit command, cleared only by the constructor.
    /// </summary>
    public static bool quit;

    /// <summary>
    /// Runs once, before the first Host is built, so the scene builders are in Engine.scenes before
    /// the constructor's LoadScene looks one up.
    /// </summary>
    static Host()
    {
        Scenes.Register();
        Application.quitting += () =>
        {
            Console.WriteLine("Application.Quit");
            quit = true;
        };
        // Prints the clip's name, or the source object's own name when it has no clip.
        AudioSource.played = source => Console.WriteLine("sound: " + (source.clip == null ? source.name : source.clip.name));
    }

    /// <summary>
    /// Clears quit first because a previous Host may have set it. Without a seed, Random keeps
    /// whatever state it already had.
    /// </summary>
    public Host(string scene, int? seed = null)
    {
        quit = false;
        if (seed.HasValue)
        {
            UnityEngine.Random.InitState(seed.Value);
        }
        Engine.LoadScene(scene);
    }

    /// <summary>
    /// The first object with that exact name wins when names repeat; null when none matches.
    /// </summary>
    public static GameObject Find(string name) => Engine.sceneObjects.FirstOrDefault(g => g.name == name);

    /// <summary>
    /// Stops early once quit is set, so frames after a quit inside a frame are skipped; a count of
    /// zero or less runs none.
    /// </summary>
    public static void Frames(int count)
    {
        for (int i = 0; i < count && !quit; i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>
    /// Seconds over the frame time, rounded, but never below one frame: with a deltaTime of 0.02,
    /// "0.1" gives 5 frames and "0.01" gives round(0.5) = 0, raised to 1. Invariant culture keeps
    /// "0.5" parsing the same on any locale.
    /// </summary>
    static int FramesFor(string seconds) => Math.Max(1, (int)Math.Round(float.Parse(seconds, CultureInfo.InvariantCulture) / Time.deltaTime));

    /// <summary>Runs one command; each runs at least one frame.</summary>
    public void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            // Repeated spaces make no empty words, and a blank line yields no words, which falls
            // to the help text.
            string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (words.Length == 0 ? "" : words[0])
            {
                case "aim":
                    // The cursor is the first collider tagged "Cursor"; aiming moves that collider
                    // onto an object rather than sending any ray.
                    Transform cursor = GameObject.FindObjectsOfType<Collider>().FirstOrDefault(c => c.tag == "Cursor")?.transform;
                    GameObject target = words.Length > 1 ? Find(words[1]) : null;
                    // A name that matches nothing is reported, but no name at all is allowed and
                    // clears the aim.
                    if (cursor == null || (words.Length > 1 && target == null))
                    {
                        Console.WriteLine("nothing to aim with or at");
                        break;
                    }
                    // With no target the cursor goes to y -1000, far below every object, so it
                    // touches nothing.
                    cursor.position = target == null ? new Vector3(0, -1000, 0) : target.transform.position;
                    break;
                case "click":
                // Both words share one path: "click" takes the default 0.1 s, "hold 2" keeps the
                // button down for the frames of 2 s.
                case "hold":
                    // A click is a press of 0.1 s, as a player's is.
                    Input.SetMouseButton(true);
                    Frames(FramesFor(words.Length > 1 ? words[1] : "0.1"));
                    Input.SetMouseButton(false);
                    break;
                case "key":
                    // Enum.Parse is case-sensitive, so the name must match a KeyCode member
                    // exactly; an unknown name throws.
                    Input.ReleaseKey(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "mouse":
                    // Both axes are set for exactly one frame and zeroed before the trailing
                    // frame, so a mouse command is a single-frame movement.
                    Input.SetAxis("Mouse X", float.Parse(words[1], CultureInfo.InvariantCulture));
                    Input.SetAxis("Mouse Y", float.Parse(words[2], CultureInfo.InvariantCulture));
                    Frames(1);
                    Input.SetAxis("Mouse X", 0);
                    Input.SetAxis("Mouse Y", 0);
                    break;
                case "walk":
                    // The axes stay set for the frames of SECONDS and are zeroed before the
                    // trailing frame.
                    Input.SetAxis("Horizontal", float.Parse(words[1], CultureInfo.InvariantCulture));
                    Input.SetAxis("Vertical", float.Parse(words[2], CultureInfo.InvariantCulture));
                    Frames(FramesFor(words[3]));
                    Input.SetAxis("Horizontal", 0);
                    Input.SetAxis("Vertical", 0);
                    break;
                case "wait":
                    // One frame fewer, because the frame after the switch completes the wait: with
                    // a deltaTime of 0.02, "wait 1" runs 49 here plus 1 after.
                    Frames(FramesFor(words[1]) - 1);
                    break;
                case "show":
                    Show(words.Length > 1 ? words[1] : null);
                    break;
                case "quit":
                    // Returns instead of breaking, so no trailing frame runs and any later
                    // commands in the same call are dropped.
                    quit = true;
                    return;
                default:
                    Console.WriteLine("commands: aim [NAME], click, hold SECONDS, key NAME, mouse DX DY, walk H V SECONDS, wait SECONDS, show [NAME], quit");
                    break;
            }
            // Every command that reaches here, help and show included, advances the scene one
            // frame.
            Frames(1);
        }
    }

    /// <summary>The scene's objects, or the public fields of one object's components, as an inspector shows them.</summary>
    static void Show(string name)
    {
        if (name == null)
        {
            // Names that repeat are listed once with their count, e.g. three drops print "Drop
            // x3".
            foreach (var group in Engine.sceneObjects.GroupBy(g => g.name))
            {
                Console.WriteLine(group.Key + (group.Count() > 1 ? " x" + group.Count() : ""));
            }
            return;
        }
        GameObject g = Find(name);
        if (g == null)
        {
            Console.WriteLine("no object named " + name);
            return;
        }
        Console.WriteLine($"{g.name} ({(g.activeInHierarchy ? "active" : "inactive")}) at {g.transform.position} facing {g.transform.rotation.eulerAngles}");
        // Transform is skipped because the header line already gives position and rotation.
        foreach (Component c in g.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            Console.WriteLine("  " + c.GetType().Name + (c is Animator ? ": " + c : ""));
            bool script = c is MonoBehaviour;
            // Scripts list every public instance member, inherited ones included, but print only
            // fields; engine components list only members their own type declares, fields and
            // properties both.
            foreach (MemberInfo m in c.GetType().GetMembers(BindingFlags.Instance | BindingFlags.Public | (script ? 0 : BindingFlags.DeclaredOnly)))
            {
                if (m is FieldInfo f)
                {
                    Console.WriteLine($"    {f.Name}: {Format(f.GetValue(c))}");
                }
                else if (!script && m is PropertyInfo p && p.GetIndexParameters().Length == 0)
                {
                    Console.WriteLine($"    {p.Name}: {Format(p.GetValue(c))}");
                }
            }
        }
    }

    static string Format(object value)
    {
        switch (value)
        {
            case null:
                return "null";
            // Comes before the other engine-object cases so that an object which compares equal to
            // null prints "destroyed" rather than its name.
            case UnityEngine.Object o when o == null:
                return "destroyed";
            // A struct with no ToString of its own, and the post-processing profile and its models, show their members.
            case object plain when plain.GetType().Namespace == "UnityEngine.PostProcessing" || (plain is ValueType && plain.GetType().GetMethod("ToString", Type.EmptyTypes).DeclaringType == typeof(ValueType)):
                return Members(plain);
            // An audio source without a clip falls through to the general engine-object case and
            // prints its own name.
            case AudioSource a when a.clip != null:
                return a.clip.name;
            case Material m:
                return m.name + " " + m.color;
            case UnityEngine.Object o:
                return o.name;
            // Placed before IEnumerable because a string is also a sequence of chars and would
            // otherwise print as a bracketed list.
            case string s:
                return s;
            case IEnumerable list:
                return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
            default:
                return value.ToString();
        }
    }

    /// <summary>The public fields and properties that the value's own type declares, as {name: value, ...}.</summary>
    static string Members(object value)
    {
        // DeclaredOnly keeps base-type members out, so a value prints only the members its own
        // type adds.
        BindingFlags declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly;
        var fields = value.GetType().GetFields(declared).Select(f => f.Name + ": " + Format(f.GetValue(value)));
        var properties = value.GetType().GetProperties(declared).Where(p => p.GetIndexParameters().Length == 0).Select(p => p.Name + ": " + Format(p.GetValue(value)));
        return "{" + string.Join(", ", fields.Concat(properties)) + "}";
    }
}
