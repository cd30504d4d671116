using cocos2d;
using Words.Utils;

namespace Words.Classes.Buttons
{
    /// <summary>A letter tile.</summary>
    public class LetterButton : TouchSprite<LetterButton>
    {
        private CCLabelTTF _label;

        public char Char { get; private set; }

        public LetterButton()
        {
            initWithFile(Images.LetterButton);
            _label = CCLabelTTF.labelWithString("", contentSize, CCTextAlignment.Center, "Arial45Bold", 45, Microsoft.Xna.Framework.Color.Black);
            _label.position = new CCPoint(contentSize.width / 2, contentSize.height / 2);
            addChild(_label);
        }

        public void SetLetter(char letter)
        {
            Char = letter;
            _label.setString(letter.ToString());
        }
    }
}
