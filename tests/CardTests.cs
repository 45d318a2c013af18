/*
 * Plays the game scene through the shell's drag command to check where a dropped card lands in the
 * hand or in a full zone, holding Transforms before each drag and comparing sibling indices after,
 * and runs SpriteRecolor directly on a drawn checkerboard texture.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class CardTests
{
    [Fact]
    public void ADraggedCardLandsInTheSlotUnderThePointer()
    {
        Game();
        Transform hand = Shell.Find("hand").transform;
        Transform card = hand.GetChild(0), target = hand.GetChild(3);
        // The pointer goes to x 250, between the cards laid at 200 and 300; the card leaves index
        // 0, so it lands at 2, just before target, which returns to 3.
        Shell.Execute("drag hand 0 hand 3");
        Assert.Equal(7, hand.childCount);
        Assert.Equal(2, card.GetSiblingIndex());
        Assert.Equal(3, target.GetSiblingIndex());
        Assert.True(card.GetComponent<CanvasGroup>().blocksRaycasts);
    }

    [Fact]
    public void ADropOnAFullZoneSendsTheCardAfterTheSlotOrTheLastCardBack()
    {
        SceneController game = Game();
        Pitch(game, 0, 0);
        Shell.Execute("click button2");
        for (int i = 0; i < 4; i++)
            Shell.Execute("drag hand 0 hitzone1");
        Transform hand = Shell.Find("hand").transform, zone = Shell.Find("hitzone1").transform;
        Transform first = hand.GetChild(0), second = hand.GetChild(1), atOne = zone.GetChild(1), last = zone.GetChild(3);

        // Slot 1 puts the pointer at x 50; the full zone takes first at index 1 and sends atOne to
        // the hand at index 1, behind second.
        Shell.Execute("drag hand 0 hitzone1 1");
        Assert.Equal(4, zone.childCount);
        Assert.Same(first, zone.GetChild(1));
        Assert.Same(atOne, hand.GetChild(1));

        // With no slot the pointer is at x 350, past the last card, so second goes last, the old
        // last card returns, and the hand keeps two.
        Shell.Execute("drag hand 0 hitzone1");
        Assert.Same(second, zone.GetChild(3));
        Assert.Same(last, hand.GetChild(1));
        Assert.Equal(2, hand.childCount);
    }

    [Fact]
    public void RecolouringTurnsTheInsideOfEachBlueCellRedAndCopiesTheOtherCells()
    {
        // Each cell: its start, the bounds of its red inside, its end.
        int[][] cells = { new[] { 0, 25, 161, 171 }, new[] { 171, 180, 332, 341 }, new[] { 341, 351, 486, 512 } };
        Color green = new Color(0f, 1f, 0f);
        foreach (int blueParity in new[] { 0, 1 })
        {
            Texture2D source = new Texture2D(512, 512);
            for (int y = 0; y < 512; y++)
                for (int x = 0; x < 512; x++)
                    source.SetPixel(x, y, (Cell(x) + Cell(y)) % 2 == blueParity ? Color.blue : green);
            GameObject card = new GameObject("card");
            Image image = card.AddComponent<Image>();
            image.sprite = Sprite.Create(source, new Rect(0f, 0f, 512f, 512f), new Vector2(0f, 0f));
            image.sprite.name = "card3";
            card.AddComponent<SpriteRecolor>().UpdateTexture();

            Texture2D result = image.sprite.texture;
            Assert.Equal("card3", image.sprite.name);
            Assert.Same(result, image.material.mainTexture);
            for (int row = 0; row < 3; row++)
                for (int column = 0; column < 3; column++)
                {
                    int[] xs = cells[column], ys = cells[row];
                    // Red is tested one pixel inside each bound and the bound pixels must keep
                    // their colour, so the red inside excludes its bounds.
                    int midX = (xs[1] + xs[2]) / 2, midY = (ys[1] + ys[2]) / 2;
                    bool blue = (row + column) % 2 == blueParity;
                    Color kept = blue ? Color.blue : green;
                    foreach (var (x, y) in new[] { (xs[1], midY), (xs[2], midY), (midX, ys[1]), (midX, ys[2]), (xs[0], ys[0]), (xs[3] - 1, ys[3] - 1) })
                        Assert.True(result.GetPixel(x, y).Equals(kept), "kept at " + x + "," + y);
                    foreach (var (x, y) in new[] { (xs[1] + 1, midY), (xs[2] - 1, midY), (midX, ys[1] + 1), (midX, ys[2] - 1) })
                        Assert.True(result.GetPixel(x, y).Equals(blue ? Color.red : green), "inside at " + x + "," + y);
                }
            // The source keeps its colour at the centre cell's middle, which lies inside the part
            // the test expects red in the result when blueParity is 0.
            Assert.True(source.GetPixel(256, 256).Equals(blueParity == 0 ? Color.blue : green));
        }
    }

    static int Cell(int coordinate) => coordinate < 171 ? 0 : coordinate < 341 ? 1 : 2;
}
