using cocos2d;
using Words.Classes.Buttons;
using Words.Utils;

namespace Words.Classes
{
    /// <summary>
    /// A slot of the word. It holds the tile whose letter it shows; a tap on a filled slot raises
    /// Touched, unless a hint revealed it (Inserted).
    /// </summary>
    public class Letter : LetterSprite<Letter>
    {
        public LetterButton Button { get; set; }
        public bool Inserted { get; set; }

        public Letter() : base(Images.Letter)
        {
        }

        public void Clear()
        {
            SetLetter(default(char));
            Button = null;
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
