using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A set of sprites looked up by name.
/// </summary>
public class SpriteCollection : MonoBehaviour
{
    public List<Sprite> sprites = new List<Sprite>();

    static Sprite m_transparentSprite;

    /// <summary>A 1x1 sprite with no colour, shown where there is no image.</summary>
    public static Sprite transparentSprite {
        get {
            if (m_transparentSprite == null)
                m_transparentSprite = Sprite.Create(new Texture2D(1, 1, TextureFormat.Alpha8, false), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
            return m_transparentSprite;
        }
    }

    /// <summary>
    /// The first sprite whose name equals key, or null.
    /// </summary>
    public Sprite GetSprite(string key, StringComparison comparison) {
        return sprites.Find(s => s != null && string.Equals(s.name, key, comparison));
    }
}
