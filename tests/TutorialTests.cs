/*
 * Walks the tutorial scene through the innings panel, the paged first text with its previous and
 * next buttons, and a scripted swing that hits. It continues through the four-card phase that
 * gives a Double and ends on the menu. ToFourCardPhase brings each test to that phase and checks
 * the pages along the way.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class TutorialTests
{
    /// <summary>From the innings panel through the swing to the four-card phase (text 7).</summary>
    static TutorialController ToFourCardPhase()
    {
        Shell.Start();
        Shell.Execute("click Tutorial");
        Shell.Execute("click innButton");
        Assert.StartsWith("In this game", Text("tutText1"));
        Assert.Null(Shell.Find("tutPrevButton1"));
        Shell.Execute("click tutNextButton1");
        // Going back from the second page restores the first text and hides the previous button
        // again.
        Shell.Execute("click tutPrevButton1");
        Assert.StartsWith("In this game", Text("tutText1"));
        Assert.Null(Shell.Find("tutPrevButton1"));
        // Three more pages reach the last one, where the next button is hidden and the card is
        // played instead.
        for (int i = 0; i < 3; i++)
            Shell.Execute("click tutNextButton1");
        Assert.Null(Shell.Find("tutNextButton1"));
        Shell.Execute("drag hand 0 plPanel");
        Shell.Execute("click button");
        Assert.Equal("Hit!", Text("result"));
        Assert.StartsWith("Congrats", Text("tutText2"));
        Shell.Execute("click tutNextButton2");
        Shell.Execute("click tutNextButton2");
        Assert.Null(Shell.Find("tutNextButton2"));
        Shell.Execute("click button2");
        Assert.StartsWith("Now in this second phase", Text("tutText1"));
        return Shell.Find("TutorialController").GetComponent<TutorialController>();
    }

    [Fact]
    public void TheTutorialWalksThroughTheSwingAndTheScriptedDoubleBackToTheMenu()
    {
        ToFourCardPhase();
        for (int i = 0; i < 4; i++)
            Shell.Execute("drag hand 0 hitzone1");
        Assert.Equal(4, Shell.Find("hitzone1").transform.childCount);
        Shell.Execute("click hitcontinue");
        Assert.Equal("Double", Text("hittext"));
        Assert.Equal("bases2", Shell.Find("field").GetComponent<SpriteRenderer>().sprite.name);
        Assert.StartsWith("Now that each player", Text("tutText2"));
        // Six pages of the closing text lead to its last one.
        for (int i = 0; i < 6; i++)
            Shell.Execute("click tutNextButton2");
        Assert.StartsWith("That covers all", Text("tutText2"));
        Shell.Execute("click next");
        Assert.NotNull(Shell.Find("Play"));
    }

    [Fact]
    public void EachDropUnlocksTheNextTutorialCardAndAPlacedCardStaysPut()
    {
        TutorialController tutorial = ToFourCardPhase();
        GameObject[] cards = Get<GameObject[]>(tutorial, "tutCards");
        // Only the first tutorial card starts out draggable. Each drop into the hit zone adds
        // DraggableTut to the next card and turns it white.
        Assert.Null(cards[1].GetComponent<DraggableTut>());
        Shell.Execute("drag hand 0 hitzone1");
        Assert.NotNull(cards[1].GetComponent<DraggableTut>());
        Assert.True(cards[1].GetComponent<Image>().color.Equals(Color.white));
        Assert.Null(cards[2].GetComponent<DraggableTut>());

        // Dragging a placed card back to the hand is refused with a message, and the zone keeps
        // its one card.
        Assert.Equal("== tutCard0 can't be dragged", Shell.Execute("drag hitzone1 0 hand").Split('\n')[0]);
        Assert.Equal(1, Shell.Find("hitzone1").transform.childCount);
    }
}
