// The host's part, in place of the engine's player: loads the level, then plays it from commands read
// one a line (see README.md), turning them into input, frames and the engine's events.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
SceneManager.Register(Level.Name, Level.Build);
SceneManager.LoadScene(Level.Name);
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0 || words[0].StartsWith("#"))
    {
        continue;
    }
    try
    {
        Run(words);
    }
    catch (Exception e)
    {
        Console.WriteLine("error: " + e.Message);
    }
}

static void Run(string[] words)
{
    switch (words[0])
    {
        case "press":
            Input.Press(words[1]);
            break;
        case "axis":
            Input.SetAxis(words[1], float.Parse(words[2]));
            break;
        case "run":
            for (int i = int.Parse(words[1]); i > 0; i--)
            {
                Engine.Step(0.02f);
            }
            break;
        case "send":
            // What the engine's physics or animations would call: a trigger gets the other's collider,
            // a collision a Collision2D with the other.
            GameObject other = words.Length > 3 ? Find(words[3]) : null;
            object argument = other == null ? null : words[2].StartsWith("OnCollision") ? new Collision2D(other) : other.GetComponent<Collider2D>();
            Find(words[1]).SendMessage(words[2], argument);
            break;
        case "show":
            Console.WriteLine(Describe(Find(string.Join(" ", words.Skip(1)))));
            break;
        default:
            throw new ArgumentException("unknown command " + words[0]);
    }
}

// An active object by name, or a path from one such as Player1/Bottom.
static GameObject Find(string path)
{
    string[] names = path.Split('/', 2);
    Transform found = GameObject.Find(names[0])?.transform;
    if (found != null && names.Length > 1)
    {
        found = found.Find(names[1]);
    }
    return found?.gameObject ?? throw new ArgumentException("no object " + path);
}

// What a player sees or hears of the object.
static string Describe(GameObject shown)
{
    Vector3 position = shown.transform.position;
    string text = $"{shown.name} at ({position.x:0.00}, {position.y:0.00}) in {shown.transform.parent?.name ?? "the scene"}";
    if (!shown.activeSelf)
    {
        text += ", hidden";
    }
    string written = shown.GetComponent<TextMesh>()?.text ?? shown.GetComponent<Text>()?.text;
    if (written != null)
    {
        text += $", text \"{written}\"";
    }
    Animator animator = shown.GetComponent<Animator>();
    if (animator != null)
    {
        text += ", animator " + (animator.lastTrigger ?? "-") + string.Concat(animator.values.Select(v => $" {v.Key}={v.Value}"));
    }
    if (shown.GetComponent<SpriteRenderer>()?.flipX == true)
    {
        text += ", flipX";
    }
    AudioSource audio = shown.GetComponent<AudioSource>();
    if (audio?.played.Count > 0)
    {
        text += $", played {audio.played.Last().name} (sound {audio.played.Count})";
    }
    Rigidbody2D body = shown.GetComponent<Rigidbody2D>();
    if (body != null)
    {
        text += $", force ({body.force.x:0.00}, {body.force.y:0.00})";
    }
    return text;
}
