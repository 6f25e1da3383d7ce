// Stand-in for the Simple Sprite Packer plugin's atlas asset (SPInstance): the sprites packed in one atlas,
// each with its name.
using System.Collections.Generic;
using UnityEngine;

namespace SimpleSpritePacker
{
    public class SPInstance : ScriptableObject
    {
        public List<SPSpriteInfo> sprites = new List<SPSpriteInfo>();
    }

    [System.Serializable]
    public class SPSpriteInfo
    {
        public string name;
        public Sprite targetSprite;
    }
}
