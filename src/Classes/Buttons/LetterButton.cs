/*
 * A letter tile drawn with the letter button image; LetterSprite shows its letter on it.
 */
using Words.Utils;

namespace Words.Classes.Buttons
{
    /// <summary>A letter tile.</summary>
    public class LetterButton : LetterSprite<LetterButton>
    {
        public LetterButton() : base(Images.LetterButton)
        {
        }
    }
}
