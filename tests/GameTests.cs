/*
 * Plays full games through the shell's clicks and drags, and checks the deal, strikes, hits, the
 * four-card base run, outs, innings, the line score and the end of the ninth. Each test starts a
 * fresh game with Game(). It then overwrites the controller's private fields by reflection to
 * force cards, bases and scores past the random deal.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class GameTests
{
    [Fact]
    public void TheDealPutsSevenRecolouredCardsOfTheDeckInTheHandAndSetsThePitch()
    {
        SceneController game = Game();
        Transform hand = Shell.Find("hand").transform;
        int[] ids = Enumerable.Range(0, hand.childCount).Select(i => Id(hand.GetChild(i))).ToArray();
        Assert.Equal(7, ids.Length);
        // Each id is one of the seven cards, and no card is dealt more than twice.
        Assert.All(ids.GroupBy(id => id), copies => Assert.InRange(copies.Key, 0, 6));
        Assert.All(ids.GroupBy(id => id), copies => Assert.InRange(copies.Count(), 1, 2));
        Texture2D[] textures = Get<Texture2D[]>(game, "textures");
        for (int i = 0; i < 7; i++)
            Assert.NotSame(textures[ids[i]], hand.GetChild(i).GetComponent<Image>().sprite.texture);
        // The AI's pitch is the first card of its hand, and it is already shown on the move card.
        int pitch = Get<int[]>(game, "aiHand")[0];
        Assert.Equal(pitch, Id(Get<GameObject>(game, "move").transform));
        Assert.Equal("Score: 0 - 0\nStrikes: 0\nOuts: 0", Text("status"));
    }

    [Fact]
    public void APitchIsAHitWhenTheCardsZonesOverlapElseAStrike()
    {
        SceneController game = Game();
        // In the grid modelled below, card 6 covers cells 0-2 and card 4 covers cells 6-8, so they
        // miss. Card 6 against card 2 shares cell 1 and hits.
        Assert.Equal("Strike!", Pitch(game, 6, 4));
        Assert.Equal(4, Id(Shell.Find("move").transform));
        Shell.Execute("click button2");
        Assert.Equal("Hit!", Pitch(game, 6, 2));
        Assert.NotNull(Shell.Find("button2"));
    }

    [Fact]
    public void ContinueOpensTheHitZoneAfterAHitAndPitchesTheNextCardAfterAStrike()
    {
        SceneController game = Game();
        Pitch(game, 6, 4);
        Shell.Execute("click button2");
        // After a strike, the next AI card becomes the pitch. The played card is gone from the
        // panel, the hand is one card short and the strike is counted.
        Assert.Equal(Get<int[]>(game, "aiHand")[0], Id(Get<GameObject>(game, "move").transform));
        Assert.Null(Shell.Find("panel"));
        Assert.Equal(0, Shell.Find("plPanel").transform.childCount);
        Assert.Equal(6, Shell.Find("hand").transform.childCount);
        Assert.Equal("Score: 0 - 0\nStrikes: 1\nOuts: 0", Text("status"));

        Pitch(game, 0, 0);
        Shell.Execute("click button2");
        Assert.NotNull(Shell.Find("hitzone1"));
        Assert.NotNull(Shell.Find("hitcontinue"));
        Assert.Null(Shell.Find("plPanel"));
    }

    [Fact]
    public void FourCardsRunTheBasesAgainstTheAIsNextFour()
    {
        SceneController game = Game();
        // With a runner on the base at index 2, the double scores one run.
        Set(game, "bases", "001".ToCharArray());
        // All four hit-zone cards are the centre card 0. Against pitches 5 and 2 they share cell
        // 4, and against 4 they miss, so two hits make a Double.
        Assert.Equal("Double", RunBases(game, 5, 2, 4, 0));
        Transform shown = Shell.Find("hitzone2").transform;
        Assert.Equal(new[] { 5, 2, 4, 0 }, Enumerable.Range(0, 4).Select(i => Id(shown.GetChild(i))));
        Assert.Equal("bases2", Get<GameObject>(game, "field").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(1, Get<int[]>(game, "playerStats")[2]);
        Shell.Execute("click next");
        Assert.Equal("Score: 1 - 0\nStrikes: 0\nOuts: 0", Text("status"));
        Assert.Equal(7, Shell.Find("hand").transform.childCount);
    }

    [Fact]
    public void ThreeOutsEndTheHalfInning()
    {
        SceneController game = Game();
        for (int i = 0; i < 3; i++)
        {
            Strikeout(game);
            Shell.Execute("click next");
        }
        Assert.Equal("Bottom of the 1st", Text("innText"));
        Assert.Equal("v1st", Text("innMarker"));
        Assert.Contains("Strikeouts: 3", Text("aiStatText"));
        Assert.Equal("Score: 0 - 0\nStrikes: 0\nOuts: 0", Text("status"));
        Shell.Execute("click innButton");
        Assert.Null(Shell.Find("innPanel"));
    }

    [Fact]
    public void TheZonesOfTheSevenCardsHitWhereTheyCross()
    {
        SceneController game = Game();
        // Each card id indexes the cells it covers in a 3x3 grid, with card 0 covering only the
        // centre cell 4. Two cards hit exactly when their cell sets share a cell.
        int[][] cells = { new[] { 4 }, new[] { 2, 5, 8 }, new[] { 1, 4, 7 }, new[] { 0, 3, 6 }, new[] { 6, 7, 8 }, new[] { 3, 4, 5 }, new[] { 0, 1, 2 } };
        int[] numvals = Get<int[]>(game, "numvals");
        for (int a = 0; a < 7; a++)
            for (int b = 0; b < 7; b++)
                Assert.True(cells[a].Intersect(cells[b]).Any() == (bool)Call(game, "isHit", numvals[a], numvals[b]), a + " against " + b);
    }

    [Fact]
    public void TheThirdStrikeIsAStrikeoutCreditedToThePitchingSide()
    {
        SceneController game = Game();
        Pitch(game, 6, 4);
        Shell.Execute("click button2");
        Pitch(game, 6, 4);
        Shell.Execute("click button2");
        Pitch(game, 6, 4);
        Assert.Equal("Strikeout!", Text("hittext"));
        Assert.Null(Shell.Find("result"));
        Assert.Null(Shell.Find("button2"));
        // With the default half-inning the AI pitches, and aiStats[0] counts its strikeout. With
        // inn set to false the player pitches, and playerStats[0] counts it.
        Assert.Equal(1, Get<int[]>(game, "aiStats")[0]);
        Shell.Execute("click next");
        Assert.Equal("Score: 0 - 0\nStrikes: 0\nOuts: 1", Text("status"));

        Set(game, "inn", false);
        Strikeout(game);
        Assert.Equal(1, Get<int[]>(game, "playerStats")[0]);
    }

    [Fact]
    public void AMissOnTheFirstCardIsAnOut()
    {
        SceneController game = Game();
        Set(game, "bases", "100".ToCharArray());
        // Card 0 covers cell 4 and pitch 1 covers cells 2, 5 and 8, so the first card misses: an
        // out, with the bases unchanged.
        Assert.Equal("Out!", RunBases(game, 1, 0, 0, 0));
        Assert.Equal(1, Get<int>(game, "outs"));
        Assert.Equal("100", new string(Get<char[]>(game, "bases")));
    }

    /// <summary>
    /// Each row gives the bases advanced, the bases before, the player's runs and the bases after.
    /// For example, advancing 4 from "110" scores 3 and empties the bases.
    /// </summary>
    [Theory]
    [InlineData(1, "111", 1, "111")]
    [InlineData(1, "101", 0, "111")]
    [InlineData(2, "101", 1, "011")]
    [InlineData(3, "111", 3, "001")]
    [InlineData(4, "110", 3, "000")]
    public void RunnersAdvanceAndScore(int bases, string before, int runs, string after)
    {
        SceneController game = Game();
        Set(game, "bases", before.ToCharArray());
        Call(game, "advanceRunners", bases);
        Assert.Equal(runs, Get<int>(game, "playerScore"));
        Assert.Equal(after, new string(Get<char[]>(game, "bases")));
    }

    [Fact]
    public void TheLineScoreKeepsRunsPerHalfInningAndHitsAndNamesTheWinnerAfterNine()
    {
        SceneController game = Game();
        Set(game, "playerScore", 3);
        Get<int[]>(game, "playerStats")[1] = 2;
        Get<int[]>(game, "playerStats")[3] = 1;
        EndHalf(game);
        Set(game, "aiScore", 1);
        Get<int[]>(game, "aiStats")[1] = 1;
        Get<int[]>(game, "aiStats")[4] = 1;
        EndHalf(game);
        Set(game, "playerScore", 5);
        EndHalf(game);
        EndHalf(game);
        // The 1st inning scored 3 and the 2nd scored 5 - 3 = 2. Cell 9 is the total of 5, and cell
        // 10 is 3, the 2 and 1 set in playerStats. The AI's row reads 1, 0, a total of 1, and 2.
        Assert.Equal(new[] { "3", "2", "", "", "", "", "", "", "", "5", "3" }, Get<GameObject[]>(game, "piScores").Select(cell => cell.GetComponent<Text>().text));
        Assert.Equal(new[] { "1", "0", "", "", "", "", "", "", "", "1", "2" }, Get<GameObject[]>(game, "ainScores").Select(cell => cell.GetComponent<Text>().text));

        // When the bottom of the 9th ends, 4-3 wins for the player and a 3-3 tie goes to the
        // computer.
        foreach (var (player, ai, winner) in new[] { (4, 3, "Player Wins!"), (3, 3, "Computer Wins!") })
        {
            game = Game();
            Set(game, "inning", 9);
            Set(game, "inn", false);
            Set(game, "playerScore", player);
            Set(game, "aiScore", ai);
            EndHalf(game);
            Assert.Equal(winner, Text("innText"));
            Assert.Equal("Exit", Shell.Find("innButton").transform.GetChild(0).GetComponent<Text>().text);
            Shell.Execute("click innButton");
            Assert.NotNull(Shell.Find("Play"));
        }
    }

    /// <summary>
    /// Three outs make newBatter close the half-inning, and the frame lets the innings panel and
    /// the line score update.
    /// </summary>
    static void EndHalf(SceneController game)
    {
        Set(game, "outs", 3);
        game.newBatter();
        Host.RunFrame();
    }
}
