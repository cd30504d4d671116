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

        /// <summary>Shows the new count with a jump.</summary>
        public void SetCointAnim(int coints)
        {
            _label.setString(coints.ToString());
            _label.runAction(CCJumpBy.actionWithDuration(0.3f, CCPoint.Zero, 15, 1));
        }
    }
}
