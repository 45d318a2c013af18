/*
 * Makes a recolored copy of the sprite texture shown by this object's Image. UpdateTexture stores
 * the current sprite texture in copiedTexture, then CopyTexture2D builds a same-sized texture over
 * a three-by-three grid of cells spanning 0 to 512 on each axis. One sample pixel per cell chooses
 * the path: an exact blue sample sends the cell to paintRegion, which paints an inner rectangle
 * red and copies the border, and any other colour sends it to copyRegion, which copies it
 * unchanged. Both helpers write into the shared texture field, so copiedTexture must be assigned
 * before CopyTexture2D runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteRecolor : MonoBehaviour
{
    Texture2D texture;
    Texture2D copiedTexture;


    public Texture2D CopyTexture2D()
    {
        texture = new Texture2D(copiedTexture.width, copiedTexture.height);
        texture.filterMode = FilterMode.Point;
        texture.wrapMode = TextureWrapMode.Repeat;

        // Each sample point sits inside its own cell, here x and y from 0 to 171. Equals matches
        // only a colour exactly equal to Color.blue, so a near-blue pixel is copied rather than
        // painted.
        Color pixel = copiedTexture.GetPixel(100, 100);
        if (pixel.Equals(Color.blue))
            paintRegion(25, 161, 25, 161, 0, 171, 0, 171);
        else
            copyRegion(0, 171, 0, 171);

        pixel = copiedTexture.GetPixel(250, 100);
        if (pixel.Equals(Color.blue))
            paintRegion(180, 332, 25, 161, 171, 341, 0, 171);
        else
            copyRegion(171, 341, 0, 171);

        pixel = copiedTexture.GetPixel(420, 100);
        if (pixel.Equals(Color.blue))
            paintRegion(351, 486, 25, 161, 341, 512, 0, 171);
        else
            copyRegion(341, 512, 0, 171);

        pixel = copiedTexture.GetPixel(100, 250);
        if (pixel.Equals(Color.blue))
            paintRegion(25, 161, 180, 332, 0, 171, 171, 341);
        else
            copyRegion(0, 171, 171, 341);

        pixel = copiedTexture.GetPixel(250, 250);
        if (pixel.Equals(Color.blue))
            paintRegion(180, 332, 180, 332, 171, 341, 171, 341);
        else
            copyRegion(171, 341, 171, 341);

        pixel = copiedTexture.GetPixel(420, 250);
        if (pixel.Equals(Color.blue))
            paintRegion(351, 486, 180, 332, 341, 512, 171, 341);
        else
            copyRegion(341, 512, 171, 341);

        pixel = copiedTexture.GetPixel(100, 420);
        if (pixel.Equals(Color.blue))
            paintRegion(25, 161, 351, 486, 0, 171, 341, 512);
        else
            copyRegion(0, 171, 341, 512);

        pixel = copiedTexture.GetPixel(250, 420);
        if (pixel.Equals(Color.blue))
            paintRegion(180, 332, 351, 486, 171, 341, 341, 512);
        else
            copyRegion(171, 341, 341, 512);

        pixel = copiedTexture.GetPixel(420, 420);
        if (pixel.Equals(Color.blue))
            paintRegion(351, 486, 351, 486, 341, 512, 341, 512);
        else
            copyRegion(341, 512, 341, 512);
        
        // Apply uploads all the SetPixel writes, and without it the new sprite would not show
        // them.
        texture.Apply();

        return texture;

    }

    void paintRegion(int xLeft, int xRight, int yTop, int yBottom, int xStart, int xEnd, int yStart, int yEnd)
    {
        for (int y = yStart; y < yEnd; y++)
        {
            for (int x = xStart; x < xEnd; x++)
            {
                // The bounds are strict. For the centre cell, x and y from 181 to 331 turn red,
                // while a pixel at x = 180 or x = 332 keeps its source colour.
                if (x > xLeft && x < xRight && y > yTop && y < yBottom)
                    texture.SetPixel(x, y, Color.red);
                else
                    texture.SetPixel(x, y, copiedTexture.GetPixel(x, y));
            }
        }
    }

    /// <summary>
    /// Copies one cell pixel for pixel, with end bounds exclusive, the same as the loops in
    /// paintRegion.
    /// </summary>
    void copyRegion(int xStart, int xEnd, int yStart, int yEnd)
    {
        for (int y = yStart; y < yEnd; y++)
        {
            for (int x = xStart; x < xEnd; x++)
            {
                texture.SetPixel(x, y, copiedTexture.GetPixel(x, y));
            }
        }
    }

    public void UpdateTexture()
    {
        copiedTexture = gameObject.GetComponent<Image>().sprite.texture;
        Texture2D newTex = CopyTexture2D();
        Image img = this.GetComponent<Image>();
        string name = img.sprite.name;
        // The replacement sprite reuses the old rect and places its pivot at the rect's top-left
        // corner. Because Sprite.Create returns a new sprite, the old name is copied back on the
        // next line.
        img.sprite = Sprite.Create(newTex, img.sprite.rect, new Vector2(0f, 1f));
        img.sprite.name = name;
        img.material.mainTexture = newTex;
    }
}
