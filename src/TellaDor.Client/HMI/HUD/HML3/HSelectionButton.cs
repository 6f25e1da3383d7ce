/*
 * Abstract base for selection buttons that have left and right arrow buttons around a value label;
 * its click handling is empty. The static ChangeSprite styles any Button for its place in a
 * stacked group. It switches the button to sprite swapping, then assigns the normal, hover and
 * pressed sprites from the given atlas, picking the group by position: alone, first, last, or
 * center for any other value.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public abstract class HSelectionButton : HButton
    {
        public Button LeftArrowButton;
        public Text SelectionValueLabel;
        public Button RightArrowButton;

        public override void ProcessOnClick()
        {
        }

        public static void ChangeSprite(Button button, BUTTON_POSITION_SPRITE buttonPosition, Atlas atlas)
        {
            // The transition is switched even when the atlas is null. In that case the button
            // keeps its current sprites and only changes how it transitions.
            button.transition = Selectable.Transition.SpriteSwap;
            switch (buttonPosition)
            {
                case BUTTON_POSITION_SPRITE.ALONE:
                    if (atlas != null)
                    {
                        atlas.AssignSprite(button.image, "GP_BeveledNormal");
                        // A new SpriteState starts with every sprite empty, so only highlighted
                        // and pressed are set. Any disabled or selected sprite previously on the
                        // button is cleared.
                        SpriteState ss = new SpriteState();
                        ss.highlightedSprite = atlas.GetSprite("GP_BeveledHover");
                        ss.pressedSprite = atlas.GetSprite("GP_BeveledPressed");
                        button.spriteState = ss;
                    }

                    break;
                case BUTTON_POSITION_SPRITE.FIRST:
                    
                    if (atlas != null)
                    {
                        atlas.AssignSprite(button.image, "GP_TopNormal");
                        SpriteState ss = new SpriteState();
                        ss.highlightedSprite = atlas.GetSprite("GP_TopHover");
                        ss.pressedSprite = atlas.GetSprite("GP_TopPressed");
                        button.spriteState = ss;
                    }
                    break;
                case BUTTON_POSITION_SPRITE.LAST:
                    
                    if (atlas != null)
                    {
                        // LAST uses the sprite names starting GP_Botton exactly as spelled here;
                        // they must match the atlas entries.
                        atlas.AssignSprite(button.image, "GP_BottonNormal");
                        SpriteState ss = new SpriteState();
                        ss.highlightedSprite = atlas.GetSprite("GP_BottonHover");
                        ss.pressedSprite = atlas.GetSprite("GP_BottonPressed");
                        button.spriteState = ss;
                    }
                    break;
                // Any position other than ALONE, FIRST or LAST, including values added later, gets
                // the center sprites.
                default:
                    if (atlas != null)
                    {
                        atlas.AssignSprite(button.image, "GP_CenterNormal");
                        SpriteState ss = new SpriteState();
                        ss.highlightedSprite = atlas.GetSprite("GP_CenterHover");
                        ss.pressedSprite = atlas.GetSprite("GP_CenterPressed");
                        button.spriteState = ss;
                    }
                    break;
            }
        }
    }    
}
