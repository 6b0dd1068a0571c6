/// <summary>
/// A sprite collection filled at run time; a sprite added under a key replaces the one it had.
/// </summary>
public class DynamicSpriteCollection : SpriteCollection
{
    public void AddSprite(string key, UnityEngine.Sprite sprite) {
        sprite.name = key;
        int i = sprites.FindIndex(s => s != null && s.name == key);
        if (i >= 0) sprites[i] = sprite;
        else sprites.Add(sprite);
    }
}
