/*
 * Runs the game's Unity scenes from text commands. SceneTable maps each scene name to root object
 * paths and the component types to put on them. Start resets the engine and the game's static
 * fields, registers a builder for every scene, builds Start plus a loader root, and steps one
 * frame. Execute then takes one command line at a time, finds objects by path through FindPath,
 * and acts on them through pointer events, SendMessage, input fields, keys, the network flag or
 * pause. After each acting command it steps one frame. Print writes the active tree, with texts
 * and partial fills, for "show".
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The host's part of the Unity player: the scene table, the first scene, the frames and the typed commands.
public class GameHost
{
    // Per scene, its root objects and the game classes on each; scenes are not written, only what the code finds there.
    public static readonly Dictionary<string, string[][]> SceneTable = new Dictionary<string, string[][]>
    {
        { "Start", new[]
            {
                new[] { "InitSet", "InitSet" },
                new[] { "LogPageManager", "LogPageManager" },
                new[] { "StepLoggerManager", "StepLoggerManager" },
                new[] { "Data", "Data" },
                new[] { "JavaInterface", "Payment", "SDKBaseLink", "SetDontDestroyOnLoad" },
                new[] { "AldeniaManager", "AldeniaManager" },
                new[] { "SoundEffectMgr", "SoundEffectMgr" },
                new[] { "EnargyMgr", "EnargyMgr" },
                new[] { "GamePlayers", "GamePlayers" },
                new[] { "BattleModeManager", "BattleModeManager" },
                new[] { "CommonObj", "CommonObj" },
                new[] { "GameData", "Constant", "RoleCostData", "PaymentData", "LuckyData", "ItemManager", "TeachMgr", "StoryDialogMgr", "Logment", "LogmentMgr" },
                new[] { "ChapterMgr", "ChapterMgr" },
                new[] { "SDK", "SDKManager", "AnZhi", "BaiduInit", "OppoInit", "SanLiuLing" },
                new[] { "ShowGiftBox", "ShowGiftBox", "SetDontDestroyOnLoad" },
            }
        },
        { "UIScene", new[]
            {
                new[] { "UiMgr/uiCanvas/PanelTeach", "PanelTeach" },
                new[] { "UiPool", "Pool", "SetDontDestroyOnLoad" },
                new[] { "PathPool", "Pool", "SetDontDestroyOnLoad" },
            }
        },
        { "Clear", new[] { new[] { "PanelCarport", "PanelCarport" }, new[] { "Main Camera", "UnityEngine.Camera" } } },
        { "Data", new[] { new[] { "ObjectPool", "Pool", "SetDontDestroyOnLoad" } } },
        { "EndLessLevel", new[] { new[] { "Main Camera", "UnityEngine.Camera", "CameraMgr" }, new[] { "WeatherMgr", "WeatherMgr" }, new[] { "EndLessModeMgr", "EndLessModeMgr" }, new[] { "PlayerCombinationMgr", "PlayerCombinationMgr" } } },
        { "PKLevel", new[] { new[] { "Main Camera", "UnityEngine.Camera" }, new[] { "PlayerCombinationMgr", "PlayerCombinationMgr" }, new[] { "BattleMode", "BattleMode" }, new[] { "pkSpAtt" } } },
    };

    /// <summary>
    /// Runs once, before any Start, so that the scene builders registered in Start also cover
    /// Level1 to Level25.
    /// </summary>
    static GameHost()
    {
        for (int i = 1; i <= 25; i++)
        {
            // Each level gets its own arrays with the same four roots: a camera with CameraMgr,
            // weather, the player combination and FlyShootModel.
            SceneTable["Level" + i] = new[] { new[] { "Main Camera", "UnityEngine.Camera", "CameraMgr" }, new[] { "WeatherMgr", "WeatherMgr" }, new[] { "PlayerCombinationMgr", "PlayerCombinationMgr" }, new[] { "FlyShootModel", "FlyShootModel" } };
        }
    }

    /// <summary>
    /// Program's read loop checks this after every command and stops reading once the engine has
    /// quit.
    /// </summary>
    public bool Quitted { get { return Engine.Quitted; } }

    /// <summary>
    /// Returns "" on success or the error text. Options come in name and value pairs, so a last
    /// argument without a value is ignored.
    /// </summary>
    public string Start(string[] args)
    {
        // Defaults: the "save" data folder and the "InitGame" loader, which builds the UiMgr root.
        string data = "save", loader = "InitGame";
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--data": data = args[i + 1]; break;
                // A fixed seed makes UnityEngine.Random repeat the same sequence on every run with
                // that seed.
                case "--seed": UnityEngine.Random.InitState(int.Parse(args[i + 1])); break;
                case "--loader": loader = args[i + 1]; break;
                // An unknown option returns before Engine.Reset, so nothing is built.
                default: return "unknown option " + args[i] + "\n";
            }
        }
        Engine.Reset();
        Engine.DataFolder = data;
        Assembly game = typeof(UiMgr).Assembly;
        // Statics are reset before any object is made, so the new objects' Awake methods see first
        // values and not those left by an earlier Start.
        ResetStatics(game);
        foreach (var scene in SceneTable)
        {
            string[][] roots = scene.Value;
            // Only registers a builder; the roots are made when the engine loads that scene by
            // name.
            Engine.Scenes[scene.Key] = () => Make(game, roots);
        }
        // The Start scene is built directly here and is not loaded through Engine.Scenes.
        Make(game, SceneTable["Start"]);
        // "--loader Init" builds one Init root; any other value builds UiMgr with UiDepth and
        // SpriterNumberMgr on it.
        Make(game, new[] { loader == "Init" ? new[] { "Init", "Init" } : new[] { "UiMgr", "UiMgr", "UiDepth", "SpriterNumberMgr" } });
        // Under the Init loader no UiMgr object is made here, so the reparenting is skipped.
        if (UiMgr.self)
        {
            // The scene holds the tips and the level's speech bubble under the UI canvas, where UI renders.
            UiMgr.self.panelShowTips.transform.SetParent(UiMgr.self.uiCanvas.transform, false);
            ChapterMgr.self.conversation.transform.SetParent(UiMgr.self.uiCanvas.transform, false);
        }
        // One frame runs before returning, so the first "show" already sees the started objects.
        Engine.Step();
        return "";
    }

    /// <summary>
    /// Taken on the first Start only; every later Start restores the same values.
    /// </summary>
    static Dictionary<FieldInfo, object> firstStatics;

    // A start is a new process: the game's static fields go back to the values they first had.
    static void ResetStatics(Assembly game)
    {
        if (firstStatics == null)
        {
            // Types with open generic parameters are left out because their static fields cannot
            // be read without type arguments.
            firstStatics = game.GetTypes().Where(t => !t.ContainsGenericParameters)
                .SelectMany(t =>
                {
                    // Forces the static initializers to run first, so the snapshot holds the
                    // declared first values rather than zero defaults.
                    RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                    return t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                })
                .Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));
        }
        foreach (var first in firstStatics)
        {
            // A stored array is cloned, shallowly, so writes into its elements during a run do not
            // change the snapshot.
            first.Key.SetValue(null, first.Value is Array a ? a.Clone() : first.Value);
        }
    }

    /// <summary>
    /// In each root entry, [0] is the object's path and the remaining entries are type names. An
    /// entry with only a path, such as "pkSpAtt", makes an object with no listed components.
    /// </summary>
    static void Make(Assembly game, string[][] roots)
    {
        foreach (string[] root in roots)
        {
            // For "UiMgr/uiCanvas/PanelTeach", cut is 13: the object is named "PanelTeach" and the
            // parent path is "UiMgr/uiCanvas".
            int cut = root[0].LastIndexOf('/');
            // A name is looked up in the game's assembly first, then in UnityEngine's assembly
            // with throwOnError set, so a name found in neither throws.
            GameObject go = Engine.MakeObject(root[0].Substring(cut + 1), root.Skip(1).Select(n => game.GetType(n) ?? typeof(Camera).Assembly.GetType(n, true)).ToArray());
            // With no slash, or a leading one (cut 0), there is no parent; if the parent path is
            // not found, the object stays a root.
            GameObject parent = cut > 0 ? FindPath(root[0].Substring(0, cut)) : null;
            if (parent)
            {
                go.transform.SetParent(parent.transform, false);
            }
        }
    }

    /// <summary>
    /// Returns the command's output or an error line. Commands that act end with one Engine.Step;
    /// "wait", "show", "quit" and errors return before it.
    /// </summary>
    public string Execute(string line)
    {
        // Runs of spaces are collapsed, so "click  A" and "click A" are the same command.
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
        {
            return "";
        }
        GameObject go;
        switch (w[0])
        {
            case "wait":
                // The invariant culture makes "0.5" parse the same everywhere. A missing or bad
                // value throws an exception that Program reports as a bad command.
                Engine.Run(float.Parse(w[1], CultureInfo.InvariantCulture));
                return "";
            case "show":
                var sb = new StringBuilder();
                // With a UI canvas only its tree is printed; otherwise every root is printed.
                if (UiMgr.self && UiMgr.self.uiCanvas)
                {
                    Print(UiMgr.self.uiCanvas.transform, 0, sb);
                }
                else
                {
                    foreach (GameObject root in Engine.Roots)
                    {
                        Print(root.transform, 0, sb);
                    }
                }
                return sb.ToString();
            case "click":
                // An inactive object, even one FindPath found, cannot be clicked.
                if ((go = FindPath(w.Length > 1 ? w[1] : "")) == null || !go.activeInHierarchy)
                {
                    return "no active object " + (w.Length > 1 ? w[1] : "") + "\n";
                }
                // The touch is also seen by Input, at the object's place on the screen.
                Vector3 at = Camera.main ? Camera.main.WorldToScreenPoint(go.transform.position) : new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
                Input.Tap(new Vector2(at.x, at.y));
                var ev = new PointerEventData { position = new Vector2(at.x, at.y) };
                try
                {
                    // The component list is copied first, so a handler that adds or removes
                    // components does not disturb the loop. Each component gets down, then up,
                    // then click.
                    foreach (var h in go.GetComponents<Component>().ToList())
                    {
                        (h as IPointerDownHandler)?.OnPointerDown(ev);
                        (h as IPointerUpHandler)?.OnPointerUp(ev);
                        (h as IPointerClickHandler)?.OnPointerClick(ev);
                    }
                }
                catch (Exception e)
                {
                    // As Unity's event system: the handler's exception is logged and the game goes on.
                    Debug.LogException(e);
                }
                break;
            case "call":
                // A button's OnClick: only objects of the UI reach it, not the SDKs' callback objects (billing answers stay theirs).
                if (w.Length < 3 || (go = FindPath(w[1])) == null || !OnCanvas(go.transform))
                {
                    return "no object " + (w.Length > 1 ? w[1] : "") + "\n";
                }
                // The first component, in GetComponents order, that has a method of that name with
                // at most one parameter decides the parameter type.
                MethodInfo m = go.GetComponents<Component>().Select(c => FindMethod(c.GetType(), w[2])).FirstOrDefault(x => x != null);
                if (m == null)
                {
                    return "no method " + (w.Length > 2 ? w[2] : "") + " on " + w[1] + "\n";
                }
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0)
                {
                    // SendMessage calls the method on every script of the object that has it, not
                    // only on the component found above.
                    go.SendMessage(w[2]);
                }
                else
                {
                    // The third word is converted to the first parameter's type, so "call
                    // Panel/Btn SetLevel 3" passes the int 3. A missing word becomes "", which a
                    // number type rejects with a FormatException.
                    go.SendMessage(w[2], Convert.ChangeType(w.Length > 3 ? w[3] : "", ps[0].ParameterType, CultureInfo.InvariantCulture));
                }
                break;
            case "type":
                // The phone's keyboard: the text goes into that input field.
                InputField field = w.Length > 1 ? FindPath(w[1])?.GetComponent<InputField>() : null;
                if (!field || !field.gameObject.activeInHierarchy)
                {
                    return "no active input field " + (w.Length > 1 ? w[1] : "") + "\n";
                }
                // The remaining words are joined with single spaces, so "type Name a b" sets the
                // text "a b".
                field.text = string.Join(" ", w.Skip(2));
                break;
            case "key":
                // The key name is matched without regard to case, so "key escape" parses as
                // KeyCode.Escape.
                if (w.Length < 2 || !Enum.TryParse(w[1], true, out KeyCode key))
                {
                    return "unknown key\n";
                }
                // The back key is pressed once; a key that the game holds (A, D, J...) stays down until typed again.
                if (key == KeyCode.Escape)
                {
                    Input.PressKey(key);
                }
                else
                {
                    // Toggles the key: the first "key A" holds it down and the next releases it.
                    Input.SetKey(key, !Input.GetKey(key));
                }
                break;
            case "net":
                // Any word other than "on", or no word, turns the network off.
                Engine.NetworkOn = w.Length > 1 && w[1] == "on";
                break;
            case "pause":
            case "resume":
                Engine.Pause(w[0] == "pause");
                break;
            case "quit":
                // No frame is stepped after quitting; Program's loop ends because Quitted is then
                // set.
                Engine.Quit();
                return "";
            default:
                return "unknown command " + w[0] + "\n";
        }
        // One frame, so the command's effects show in the next "show".
        Engine.Step();
        return "";
    }

    /// <summary>
    /// Walks up the parents; it is false for every object while there is no UiMgr instance.
    /// </summary>
    static bool OnCanvas(Transform t)
    {
        for (; t != null; t = t.parent)
        {
            if (UiMgr.self && t == UiMgr.self.uiCanvas.transform)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Searches from the component's own type up to, but not including, MonoBehaviour, so a method
    /// on the most derived type wins. Methods inherited from Unity's base classes are never
    /// matched.
    /// </summary>
    static MethodInfo FindMethod(Type t, string name)
    {
        for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            // Within one type, the first declared method with that name and at most one parameter
            // is taken; an overload with more parameters is passed over.
            MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            if (m != null)
            {
                return m;
            }
        }
        return null;
    }

    // A path of names from a root object or from the canvas; "(Clone)" may be left out.
    public static GameObject FindPath(string path)
    {
        string[] names = path.Split('/');
        // The first step may start at a root object or at a child of the canvas, so "PanelTeach"
        // is found directly under the canvas.
        IEnumerable<Transform> level = Engine.Roots.Select(g => g.transform);
        if (UiMgr.self && UiMgr.self.uiCanvas)
        {
            level = level.Concat(Children(UiMgr.self.uiCanvas.transform));
        }
        Transform found = null;
        foreach (string name in names)
        {
            // A name also matches its pooled copy: "Item" finds "Item(Clone)". Active matches come
            // first; OrderBy is stable, so among equals the first in child order wins.
            found = level.Where(t => t.name == name || t.name == name + "(Clone)").OrderBy(t => t.gameObject.activeInHierarchy ? 0 : 1).FirstOrDefault();
            // Any missing step makes the whole path fail.
            if (found == null)
            {
                return null;
            }
            // The next name is looked up only among the children of this match, never deeper.
            level = Children(found);
        }
        return found.gameObject;
    }

    /// <summary>
    /// Reads children by index as they are enumerated, so it sees the child list as it stands at
    /// that moment.
    /// </summary>
    static IEnumerable<Transform> Children(Transform t)
    {
        for (int i = 0; i < t.childCount; i++)
        {
            yield return t.GetChild(i);
        }
    }

    static void Print(Transform t, int depth, StringBuilder sb)
    {
        // activeSelf is checked, so an inactive object hides its whole subtree even if its
        // children are active.
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        // Indents two spaces per level of depth below the start.
        sb.Append(' ', depth * 2).Append(t.name);
        Text text = t.GetComponent<Text>();
        if (text && !string.IsNullOrEmpty(text.text))
        {
            sb.Append(" \"").Append(text.text).Append('"');
        }
        Image image = t.GetComponent<Image>();
        // A fill is shown only below 1; 0.333 prints as "fill=0.33" and 0.5 as "fill=0.5".
        if (image && image.fillAmount < 1f)
        {
            sb.Append(" fill=").Append(image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
        }
        sb.Append('\n');
        foreach (Transform c in Children(t))
        {
            Print(c, depth + 1, sb);
        }
    }
}
