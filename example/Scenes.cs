// The host's part: the three scenes as the editor would hold them, built in code with blank
// placeholder art. Scene 0 is the menu, 1 the game, 2 the tutorial.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects in code in place of saved scene files. Register puts the three
/// builders in Host.Scenes, and the host calls one on a load after destroying the old scene's
/// objects. Each builder clears Roots and Buttons, makes objects with Make, Label, Button and Card,
/// and hands them to its controller by reflection through Field and Set, matching each object's
/// name to a field of the script. Button actions go into Buttons, where the shell's click command
/// finds them.
/// </summary>
public static class Scenes
{
    /// <summary>The objects that the current scene placed at its root: what the screen shows.</summary>
    public static readonly List<GameObject> Roots = new List<GameObject>();
    /// <summary>Each button and the method that a Unity Button on it would call.</summary>
    public static readonly Dictionary<GameObject, Action> Buttons = new Dictionary<GameObject, Action>();

    /// <summary>
    /// Shared by every sprite Blank makes, so those sprites differ only by the name the shell
    /// prints.
    /// </summary>
    static readonly Texture2D blank = new Texture2D(512, 512);

    public static void Register()
    {
        Host.Scenes[0] = Menu;
        Host.Scenes[1] = Game;
        Host.Scenes[2] = Tutorial;
    }

    static void Menu()
    {
        Begin();
        Transform canvas = Make("Canvas").transform;
        LoadSceneOnClick loader = canvas.gameObject.AddComponent<LoadSceneOnClick>();
        QuitOnClick quitter = canvas.gameObject.AddComponent<QuitOnClick>();
        Button("Play", canvas, "Play", () => loader.LoadByIndex(1));
        Button("Tutorial", canvas, "Tutorial", () => loader.LoadByIndex(2));
        Button("Quit", canvas, "Quit", quitter.Quit);
        // TutorialScript.control is read each time the button is clicked, not when the menu is
        // built.
        Button("Save", canvas, "Save", () => TutorialScript.control.Save());
        Button("Load", canvas, "Load", () => TutorialScript.control.Load());
        Make("MenuController").AddComponent<MenuController>();
        Make("GameControl").AddComponent<TutorialScript>();
    }

    static void Game()
    {
        Begin();
        // Added first, so its Awake runs now, before Table and the lines below fill its fields;
        // they are all set by its Start, which runs in the scene's first frame.
        SceneController game = Make("SceneController").AddComponent<SceneController>();
        var (_, hand, hitzone2, innPanel) = Table(game, typeof(DropZone), "newTurn", "newBatter", false);
        Field(game, Card("originalCard", hand, null, typeof(CardID), typeof(SpriteRecolor), typeof(LayoutElement), typeof(CanvasGroup), typeof(Draggable)));
        Field(game, Card("oppCard", hitzone2, null, typeof(CardID)));
        Field(game, Label("innText", innPanel));
        // Each line score is 11 cells: innings 1 to 9 at indices 0 to 8, runs at 9 and hits at 10.
        Set(game, "piScores", LineScore("piScores", innPanel));
        Set(game, "ainScores", LineScore("ainScores", innPanel));
        Field(game, Label("plStatText", innPanel));
        Field(game, Label("aiStatText", innPanel));
        Set(game, "textures", Enumerable.Range(0, 7).Select(i => new Texture2D(512, 512) { name = "card" + i }).ToArray());
        Set(game, "images", Enumerable.Range(0, 7).Select(i => Blank("pitch" + i)).ToArray());
    }

    static void Tutorial()
    {
        Begin();
        TutorialController tutorial = Make("TutorialController").AddComponent<TutorialController>();
        var (canvas, hand, hitzone2, _) = Table(tutorial, typeof(DropZoneTut), "OnHit", "nextStep", true);
        Card("swing", hand, Blank("swing"), typeof(LayoutElement), typeof(CanvasGroup), typeof(DraggableTut))
            .GetComponent<DraggableTut>().tutController = tutorial.gameObject;
        // Greyed cards without drag scripts, kept in tutCards in hand order after the swing card.
        GameObject[] tutCards = Enumerable.Range(0, 4).Select(i => Card("tutCard" + i, hand, Blank("tut" + i), typeof(LayoutElement), typeof(CanvasGroup))).ToArray();
        foreach (GameObject card in tutCards)
            card.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f);
        Set(tutorial, "tutCards", tutCards);
        for (int i = 0; i < 4; i++)
            Card("aiCard" + i, hitzone2, Blank("pitch" + i));
        // Two panel sets whose names end in 1 and 2, each needing same-named fields on the
        // controller; the Back buttons start hidden.
        foreach (string n in new[] { "1", "2" })
        {
            Transform tutPanel = Field(tutorial, Make("tutPanel" + n, canvas, false)).transform;
            Field(tutorial, Label("tutText" + n, tutPanel));
            Field(tutorial, Button("tutNextButton" + n, tutPanel, "Next", tutorial.nextStep));
            Field(tutorial, Button("tutPrevButton" + n, tutPanel, "Back", tutorial.backStep, false));
        }
    }

    /// <summary>
    /// What the game and the tutorial share: zones, play and hit panels, buttons, the diamond and
    /// the innings panel.
    /// </summary>
    static (Transform canvas, Transform hand, Transform hitzone2, Transform innPanel) Table(MonoBehaviour script, Type zone, string onContinue, string onNext, bool innPanelShown)
    {
        Transform canvas = Make("Canvas").transform;
        Field(script, Label("status", canvas, "Score: 0 - 0\nStrikes: 0\nOuts: 0"));
        Field(script, Label("innMarker", canvas, "^1st"));
        // The panel is inactive, so the move card in it stays off the screen until the panel is
        // activated.
        Field(script, Card("move", Field(script, Make("panel", canvas, false)).transform, Blank("pitch"), typeof(CardID)));
        // Each limit goes into the zone's max_size: one card on plPanel, seven in the hand, four
        // in hitzone1.
        Zone(script, "plPanel", canvas, 1, zone);
        Field(script, Label("result", canvas, "", false));
        Transform hand = Zone(script, "hand", canvas, 7, zone);
        Field(script, Button("button", canvas, "Confirm", Bind(script, "UpdateGame")));
        Field(script, Button("button2", canvas, "Continue", Bind(script, onContinue), false));
        Zone(script, "hitzone1", canvas, 4, zone).gameObject.SetActive(false);
        Field(script, Button("hitcontinue", canvas, "Confirm", Bind(script, "runBases"), false));
        Transform hitzone2 = Field(script, Make("hitzone2", canvas, false)).transform;
        Field(script, Label("hittext", canvas, "", false));
        Field(script, Button("next", canvas, "Next", Bind(script, onNext), false));
        Transform innPanel = Field(script, Make("innPanel", canvas, innPanelShown)).transform;
        Field(script, Button("innButton", innPanel, "Continue", Bind(script, "closeInnPanel")));
        Sprite[] bases = Enumerable.Range(0, 8).Select(i => Blank("bases" + i)).ToArray();
        Set(script, "baseImages", bases);
        Field(script, Make("field")).AddComponent<SpriteRenderer>().sprite = bases[0];
        return (canvas, hand, hitzone2, innPanel);
    }

    /// <summary>
    /// The host has already destroyed the old scene's objects; these lists only feed the shell. An
    /// object kept across loads stays alive but leaves both, so the screen stops listing it and its
    /// buttons can't be clicked.
    /// </summary>
    static void Begin()
    {
        Roots.Clear();
        Buttons.Clear();
    }

    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        GameObject made = new GameObject(name);
        // A parentless object is a root; a child goes last among its siblings, so creation order
        // is the order the screen lists.
        if (parent is null)
            Roots.Add(made);
        else
            made.transform.SetParent(parent);
        made.SetActive(active);
        return made;
    }

    static GameObject Label(string name, Transform parent, string text = "", bool active = true)
    {
        GameObject label = Make(name, parent, active);
        label.AddComponent<Text>().text = text;
        return label;
    }

    /// <summary>A button with its caption in child 0, as Unity's default button holds it.</summary>
    static GameObject Button(string name, Transform parent, string caption, Action onClick, bool active = true)
    {
        GameObject button = Make(name, parent, active);
        Label("Text", button.transform, caption);
        // Keyed by object, so buttons may share a name; the click command calls the first active
        // one.
        Buttons[button] = onClick;
        return button;
    }

    static GameObject Card(string name, Transform parent, Sprite sprite, params Type[] scripts)
    {
        GameObject card = Make(name, parent);
        // The Image goes on before the scripts, so each script's Awake, run as it is attached, can
        // already find it.
        card.AddComponent<Image>().sprite = sprite;
        foreach (Type script in scripts)
            card.AddComponent(script);
        return card;
    }

    static Transform Zone(MonoBehaviour script, string name, Transform parent, int size, Type zone)
    {
        GameObject made = Field(script, Make(name, parent));
        Set(made.AddComponent(zone), "max_size", size);
        return made.transform;
    }

    /// <summary>Nine innings, then runs (R) and hits (H).</summary>
    static GameObject[] LineScore(string name, Transform parent)
    {
        Transform row = Make(name, parent).transform;
        return Enumerable.Range(1, 9).Select(i => i.ToString()).Append("R").Append("H").Select(cell => Label(cell, row)).ToArray();
    }

    static Sprite Blank(string name)
    {
        Sprite sprite = Sprite.Create(blank, new Rect(0f, 0f, 512f, 512f), new Vector2(0f, 0f));
        sprite.name = name;
        return sprite;
    }

    /// <summary>
    /// Looks up a parameterless void method of that name on the script; a wrong name throws an
    /// ArgumentException while the scene is built.
    /// </summary>
    static Action Bind(MonoBehaviour script, string method) => (Action)Delegate.CreateDelegate(typeof(Action), script, method);

    /// <summary>Sets the script's field of the object's name, as Unity's serializer does.</summary>
    static GameObject Field(MonoBehaviour script, GameObject value)
    {
        Set(script, value.name, value);
        return value;
    }

    /// <summary>
    /// Public and non-public instance fields of the runtime class are searched; an unknown name
    /// gives null from GetField and fails at SetValue, as does a value of the wrong type.
    /// </summary>
    static void Set(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(script, value);
}
