using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part for the game and no more: builds the Loading scene, registers the Game
/// scene, runs the frame clock, and carries out one command a line (taps, typing, the screen
/// press, the physics events), printing what the screen shows.
/// </summary>
public class GameHost
{
    private readonly TextWriter Out;

    public GameHost(TextWriter output)
    {
        Out = output;
    }

    public static void Main(string[] args)
    {
        GameHost host = new GameHost(Console.Out);
        host.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!host.Exec(line))
            {
                return;
            }
        }
        host.Exec("quit");
    }

    /// <summary>
    /// The first scene: an object with LoadingScene showing the health notice.
    /// </summary>
    public void Start()
    {
        SceneManager.Register("Game", BuildGame);
        GameObject loading = new GameObject("Loading");
        Image heath = loading.transform.Find("Heath").GetComponent<Image>();
        loading.AddComponent<LoadingScene>().m_Heath = heath;
    }

    static void BuildGame()
    {
        GameObject game = new GameObject("Game");
        game.transform.Find("floor");
        game.transform.Find("Canvas");
        game.transform.Find("PeoCamera").position = new Vector3(0, 3f, -0.21f);
        game.AddComponent<GameManager>();
    }

    /// <summary>
    /// Carries out one command; false once the game has quit. An exception thrown by the game's
    /// code is logged, as the engine logs a frame's, and the session goes on.
    /// </summary>
    public bool Exec(string line)
    {
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return true;
        }
        Out.WriteLine("> " + line.Trim());
        try
        {
            return Exec(words);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            return true;
        }
    }

    bool Exec(string[] words)
    {
        string arg = words.Length > 1 ? words[1] : string.Empty;
        switch (words[0])
        {
            case "wait":
                Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                break;
            case "tap":
                Button button = Find<Button>(arg, true);
                if (button == null)
                {
                    Out.WriteLine("no button " + arg);
                }
                else
                {
                    button.onClick.Invoke();
                }
                break;
            case "type":
                InputField input = Find<InputField>(arg, true);
                if (input == null)
                {
                    Out.WriteLine("no input " + arg);
                }
                else
                {
                    input.text = words.Length > 2 ? words[2] : string.Empty;
                }
                break;
            case "hold":
                Input.SetMouseButton(0, true);
                break;
            case "release":
                Input.SetMouseButton(0, false);
                break;
            case "trigger":
            case "collide":
                Transform touched = Touch(arg);
                if (touched == null)
                {
                    Out.WriteLine("no object " + arg);
                }
                else if (!touched.gameObject.activeInHierarchy)
                {
                    // A hidden collider touches nothing.
                    Out.WriteLine("inactive " + arg);
                }
                else if (words[0] == "trigger")
                {
                    PeopleController.Self.gameObject.SendMessage("OnTriggerEnter", touched.GetComponent<Collider>());
                }
                else
                {
                    PeopleController.Self.gameObject.SendMessage("OnCollisionExit", new Collision(touched.gameObject));
                }
                break;
            case "fall":
                // What gravity does to a car that leaves the road.
                Transform car = PeopleController.Self.transform;
                car.position = new Vector3(car.position.x, -4f, car.position.z);
                break;
            case "ad":
                SdkManager.Self.VideoAdWatched = arg != "no";
                break;
            case "show":
                Show(arg);
                break;
            case "quit":
                Engine.Quit();
                return false;
            default:
                Out.WriteLine("unknown command " + words[0]);
                break;
        }
        return true;
    }

    /// <summary>
    /// Prints every active Button, every active Text that holds text, every active InputField and
    /// every active Image with its picture and fill, whose path holds filter.
    /// </summary>
    void Show(string filter)
    {
        foreach (GameObject root in Engine.Roots())
        {
            foreach (Button button in root.GetComponentsInChildren<Button>())
            {
                if (button.gameObject.activeInHierarchy && PathOf(button.transform).Contains(filter))
                {
                    Out.WriteLine("button " + PathOf(button.transform));
                }
            }
            foreach (Text text in root.GetComponentsInChildren<Text>())
            {
                if (text.gameObject.activeInHierarchy && text.text != string.Empty && PathOf(text.transform).Contains(filter))
                {
                    Out.WriteLine("text " + PathOf(text.transform) + ": " + text.text);
                }
            }
            foreach (InputField input in root.GetComponentsInChildren<InputField>())
            {
                if (input.gameObject.activeInHierarchy && PathOf(input.transform).Contains(filter))
                {
                    Out.WriteLine("input " + PathOf(input.transform) + ": " + input.text);
                }
            }
            foreach (Image image in root.GetComponentsInChildren<Image>())
            {
                if (image.gameObject.activeInHierarchy && PathOf(image.transform).Contains(filter))
                {
                    Out.WriteLine("image " + PathOf(image.transform) + ": " + (image.sprite != null ? image.sprite.name + " " : string.Empty) + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
                }
            }
        }
    }

    /// <summary>
    /// The first component T (an active one when active) whose object's path ends with path; a
    /// part NAME[N] of path is the N-th sibling of that name, a part without [N] the first.
    /// </summary>
    static T Find<T>(string path, bool active) where T : Component
    {
        path = Regex.Replace(path, @"\[1\](?=/|$)", string.Empty);
        foreach (GameObject root in Engine.Roots())
        {
            foreach (T item in root.GetComponentsInChildren<T>())
            {
                if ((!active || item.gameObject.activeInHierarchy) && EndsWith(PathOf(item.transform), path))
                {
                    return item;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The object at path, for the player's car to touch: an existing one, else made blank below
    /// the longest part of the path that exists, as a prefab's content; null where none does.
    /// </summary>
    static Transform Touch(string path)
    {
        string[] names = path.Split('/');
        for (int i = names.Length; i > 0; i--)
        {
            Transform found = Find<Transform>(string.Join("/", names, 0, i), false);
            if (found != null)
            {
                return i == names.Length ? found : found.Find(string.Join("/", names, i, names.Length - i));
            }
        }
        return null;
    }

    static bool EndsWith(string fullpath, string path)
    {
        return fullpath == path || fullpath.EndsWith("/" + path);
    }

    /// <summary>
    /// The object's path from its root, each name as NameOf gives it.
    /// </summary>
    static string PathOf(Transform ts)
    {
        string path = NameOf(ts);
        for (Transform p = ts.parent; p != null; p = p.parent)
        {
            path = NameOf(p) + "/" + path;
        }
        return path;
    }

    /// <summary>
    /// The object's name, "(Clone)" left out, with [N] after it where it is the N-th sibling of
    /// that name (N from 2).
    /// </summary>
    static string NameOf(Transform ts)
    {
        string name = ts.name.Replace("(Clone)", string.Empty);
        List<Transform> siblings = new List<Transform>();
        if (ts.parent == null)
        {
            foreach (GameObject root in Engine.Roots())
            {
                siblings.Add(root.transform);
            }
        }
        else
        {
            for (int i = 0; i < ts.parent.childCount; i++)
            {
                siblings.Add(ts.parent.GetChild(i));
            }
        }
        int n = 1;
        int index = siblings.IndexOf(ts);
        for (int i = 0; i < index; i++)
        {
            if (siblings[i].name.Replace("(Clone)", string.Empty) == name)
            {
                n++;
            }
        }
        return n == 1 ? name : name + "[" + n + "]";
    }
}
