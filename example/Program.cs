// The host's part, standing in for the Unity player: starts on scene 0 and plays from typed
// commands, one a line, running one frame after each and printing the screen.
//   click NAME               clicks the active button of that name
//   drag FROM I TO [SLOT]    drags card I of zone FROM onto zone TO, before its card SLOT
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

if (args.Length > 0)
    UnityEngine.Random.InitState(int.Parse(args[0]));
Console.Write(Shell.Start());
string line;
while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
    Console.Write(Shell.Execute(line));

public static class Shell
{
    public static string Start()
    {
        Scenes.Register();
        Host.Launch(0);
        return Screen("menu");
    }

    /// <summary>Runs one command and one frame; returns what the command did and the screen.</summary>
    public static string Execute(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int card = 0, slot = -1;
        string said;
        if (words.Length == 2 && words[0] == "click")
            said = Click(words[1]);
        else if (words.Length is 4 or 5 && words[0] == "drag" && int.TryParse(words[2], out card) && (words.Length == 4 || int.TryParse(words[4], out slot)))
            said = Drag(words[1], card, words[3], slot);
        else
            said = "commands: click NAME | drag FROM I TO [SLOT]";
        Host.RunFrame();
        return Screen(said);
    }

    /// <summary>The active object of that name on the screen, or null.</summary>
    public static GameObject Find(string name) => Scenes.Roots.SelectMany(root => Shown(root, 0)).Select(shown => shown.o).FirstOrDefault(o => o.name == name);

    static string Click(string name)
    {
        GameObject button = Scenes.Buttons.Keys.FirstOrDefault(b => b.name == name && b.activeInHierarchy);
        if (button is null)
            return "no active button " + name;
        Scenes.Buttons[button]();
        return "clicked " + name;
    }

    /// <summary>Sends Unity's drag events, in Unity's order, to the handlers on the objects.</summary>
    static string Drag(string fromName, int index, string toName, int slot)
    {
        Transform from = Find(fromName)?.transform, to = Find(toName)?.transform;
        if (from is null || to is null || index < 0 || index >= from.childCount)
            return "no card " + index + " in an active " + fromName + ", or no active " + toName;
        GameObject card = from.GetChild(index).gameObject;
        PointerEventData pointer = new PointerEventData { pointerDrag = card };
        IBeginDragHandler begin = card.GetComponent<IBeginDragHandler>();
        begin?.OnBeginDrag(pointer);
        if (begin is null || pointer.pointerDrag is null)
            return card.name + " can't be dragged";
        from.GetComponent<IPointerExitHandler>()?.OnPointerExit(pointer);
        to.GetComponent<IPointerEnterHandler>()?.OnPointerEnter(pointer);
        // Laid out as a horizontal layout group places them; the pointer goes left of card SLOT.
        for (int i = 0; i < to.childCount; i++)
            to.GetChild(i).position = new Vector3(i * 100f, 0f, 0f);
        pointer.position = new Vector2((slot < 0 ? to.childCount : slot) * 100f - 50f, 0f);
        card.GetComponent<IDragHandler>()?.OnDrag(pointer);
        to.GetComponent<IDropHandler>()?.OnDrop(pointer);
        card.GetComponent<IEndDragHandler>()?.OnEndDrag(pointer);
        return "dragged " + card.name;
    }

    /// <summary>Each active object by name, with its text, card id and sprite; then the GUI labels.</summary>
    static string Screen(string said)
    {
        StringBuilder screen = new StringBuilder("== " + said + "\n");
        foreach (var (o, depth) in Scenes.Roots.SelectMany(root => Shown(root, 0)))
        {
            screen.Append(' ', depth * 2).Append(o.name);
            string text = o.GetComponent<Text>()?.text;
            if (!string.IsNullOrEmpty(text))
                screen.Append(" \"").Append(text.Replace("\n", " | ")).Append('"');
            if (o.GetComponent<CardID>() is CardID id)
                screen.Append(" #").Append(id.cardID);
            Sprite sprite = o.GetComponent<Image>()?.sprite ?? o.GetComponent<SpriteRenderer>()?.sprite;
            if (sprite is not null && sprite.name != "")
                screen.Append(" <").Append(sprite.name).Append('>');
            screen.AppendLine();
        }
        foreach (string label in Host.Labels)
            screen.AppendLine("GUI " + label);
        return screen.ToString();
    }

    static IEnumerable<(GameObject o, int depth)> Shown(GameObject o, int depth)
    {
        if (o == null || !o.activeSelf)
            return Enumerable.Empty<(GameObject, int)>();
        return Enumerable.Range(0, o.transform.childCount)
            .SelectMany(i => Shown(o.transform.GetChild(i).gameObject, depth + 1))
            .Prepend((o, depth));
    }
}
