using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is one per process, as in the player: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the scenes as a player does, through the example's commands.</summary>
static class Play
{
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public static T Get<T>(object script, string field) => (T)script.GetType().GetField(field, Fields).GetValue(script);

    public static void Set(object script, string field, object value) => script.GetType().GetField(field, Fields).SetValue(script, value);

    public static object Call(object script, string method, params object[] args) => script.GetType().GetMethod(method, Fields).Invoke(script, args);

    /// <summary>The text of an active object, or null when it isn't shown.</summary>
    public static string Text(string name) => Shell.Find(name)?.GetComponent<Text>().text;

    public static int Id(Transform card) => card.GetComponent<CardID>().cardID;

    public static SceneController Game()
    {
        Shell.Start();
        Shell.Execute("click Play");
        return Shell.Find("SceneController").GetComponent<SceneController>();
    }

    /// <summary>Plays the leftmost hand card as `swing` against `pitch`; card 0 is the centre.</summary>
    public static string Pitch(SceneController game, int swing, int pitch)
    {
        Shell.Find("hand").transform.GetChild(0).GetComponent<CardID>().cardID = swing;
        Get<GameObject>(game, "move").GetComponent<CardID>().cardID = pitch;
        Shell.Execute("drag hand 0 plPanel");
        Shell.Execute("click button");
        return Get<GameObject>(game, "result").GetComponent<Text>().text;
    }

    public static void Strikeout(SceneController game)
    {
        for (int i = 0; i < 3; i++)
        {
            Pitch(game, 6, 4);
            Shell.Execute("click button2");
        }
    }

    /// <summary>A hit, then four centre cards in the hit zone against the AI's `pitches`.</summary>
    public static string RunBases(SceneController game, params int[] pitches)
    {
        Pitch(game, 0, 0);
        Shell.Execute("click button2");
        for (int i = 0; i < 4; i++)
            Shell.Execute("drag hand 0 hitzone1");
        Transform zone = Shell.Find("hitzone1").transform;
        for (int i = 0; i < 4; i++)
            zone.GetChild(i).GetComponent<CardID>().cardID = 0;
        Set(game, "aiHand", pitches);
        Shell.Execute("click hitcontinue");
        return Text("hittext");
    }
}
