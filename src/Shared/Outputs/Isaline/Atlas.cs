using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// A texture atlas placing multiple sprites into a single bigger texture.
/// Editing the atlas sprites will only place sprites on the atlas and not modify game.
/// The AssignSprite/RemoveSprite will change the sprite rendered in the image containing the atlas.
/// </summary>
public class Atlas : ScriptableObject
{
    [System.Serializable]
    public class SpritePair
    {
        public string m_spriteName;
        public Sprite m_sprite;

        public SpritePair(string name, Sprite sprite)
        {
            m_spriteName = name;
            m_sprite = sprite;
        }
    }
    /// <summary>
    /// Only this list is serialized. The dictionary must be rebuilt by SetAtlas before GetSprite is
    /// used.
    /// </summary>
    public List<SpritePair> m_spritesList;

	private Dictionary<string,Sprite> m_atlasSprites;

	public void SetAtlas(System.Collections.Generic.List<SimpleSpritePacker.SPSpriteInfo> sprites)
	{
		//add new sprites in the queue to the atlas
		m_atlasSprites = new Dictionary<string, Sprite>();
        m_spritesList = new List<SpritePair>();

        foreach( SimpleSpritePacker.SPSpriteInfo spriteInfo in sprites)
		{
            m_spritesList.Add(new SpritePair(spriteInfo.name, spriteInfo.targetSprite));
			// Names must be unique: Dictionary.Add throws on a repeat, leaving both collections
			// filled only up to that entry.
			m_atlasSprites.Add(spriteInfo.name, spriteInfo.targetSprite);
		}
	}

    public void SetAtlas(Sprite[] sprites)
    {
        //add new sprites in the queue to the atlas
        m_atlasSprites = new Dictionary<string, Sprite>();
        m_spritesList = new List<SpritePair>();

        foreach (Sprite spr in sprites)
        {
            m_spritesList.Add(new SpritePair(spr.name, spr));
            m_atlasSprites.Add(spr.name, spr);
        }
    }

	/// <summary>
	/// Returns null for an unknown name, so AssignSprite then clears the image.
	/// </summary>
	public Sprite GetSprite(string zSpriteName)
	{
		Sprite returnSpr = null;

		if(m_atlasSprites.ContainsKey(zSpriteName))
		{
			returnSpr = m_atlasSprites[zSpriteName];
		}
		return returnSpr;
	}

	public void AssignSprite(Image zImage, string zSpriteName)
	{
		SetSprite(zImage, zSpriteName);
	}

	private void SetSprite(Image zImage, string zSpriteName)
	{
		Sprite sprite = GetSprite(zSpriteName);
		zImage.sprite = sprite;
	}

	public void RemoveSprite(Image zImage)
	{
		DeleteSprite(zImage);
	}

	private void DeleteSprite(Image zImage)
	{
		zImage.sprite = null;
	}
}
