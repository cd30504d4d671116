using cocos2d;
using Words.Utils;

namespace Words.Classes.Buttons
{
    /// <summary>The coin counter.</summary>
    public class CointButton : CCSprite
    {
        private CCLabelTTF _label;

        public CointButton(int coints)
        {
            initWithFile(Images.Coint);
            _label = CCLabelTTF.labelWithString(coints.ToString(), contentSize, CCTextAlignment.Center, "Arial30Bold", 30, Microsoft.Xna.Framework.Color.White);
            _label.position = new CCPoint(contentSize.width / 2, contentSize.height / 2);
            addChild(_label);
        }

        /// <summary>Shows the new count with a jump; a jump that starts before the last one ends still lands in place.</summary>
        public void SetCointAnim(int coints)
        {
            var place = new CCPoint(contentSize.width / 2, contentSize.height / 2);
            _label.setString(coints.ToString());
            _label.runAction(CCSequence.actions(
                CCMoveTo.actionWithDuration(0.15f, new CCPoint(place.x, place.y + 15)),
                CCMoveTo.actionWithDuration(0.15f, place)));
        }
    }
}
