using cocos2d;

namespace Words.Classes
{
    /// <summary>A sprite that shows one letter on its image; Char is default(char) while it shows none.</summary>
    public class LetterSprite<T> : TouchSprite<T> where T : LetterSprite<T>
    {
        private CCLabelTTF _label;

        public char Char { get; private set; }

        public LetterSprite(string image)
        {
            initWithFile(image);
            _label = CCLabelTTF.labelWithString("", contentSize, CCTextAlignment.Center, "Arial45Bold", 45, Microsoft.Xna.Framework.Color.White);
            _label.position = new CCPoint(contentSize.width / 2, contentSize.height / 2);
            addChild(_label);
        }

        public void SetLetter(char letter)
        {
            Char = letter;
            _label.setString(letter == default(char) ? "" : letter.ToString());
        }
    }
}
