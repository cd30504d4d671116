using cocos2d;
using Words.Classes.Buttons;
using Words.Utils;

namespace Words.Classes
{
    /// <summary>
    /// A slot of the word. It holds the tile whose letter it shows; a tap on a filled slot raises
    /// Touched, unless a hint revealed it (Inserted).
    /// </summary>
    public class Letter : TouchSprite<Letter>
    {
        private CCLabelTTF _label;

        public char Char { get; private set; }
        public LetterButton Button { get; set; }
        public bool Inserted { get; set; }

        public Letter()
        {
            initWithFile(Images.Letter);
            _label = CCLabelTTF.labelWithString("", contentSize, CCTextAlignment.Center, "Arial45Bold", 45, Microsoft.Xna.Framework.Color.White);
            _label.position = new CCPoint(contentSize.width / 2, contentSize.height / 2);
            addChild(_label);
        }

        public void SetLetter(char letter)
        {
            Char = letter;
            _label.setString(letter.ToString());
        }

        public void Clear()
        {
            Char = default(char);
            Button = null;
            _label.setString("");
        }

        public void Blink()
        {
            runAction(CCBlink.actionWithDuration(0.6f, 3));
        }

        public override bool ccTouchBegan(CCTouch touch, CCEvent event_)
        {
            return Char != default(char) && !Inserted && base.ccTouchBegan(touch, event_);
        }
    }
}
