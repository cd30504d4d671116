/*
 * Builds a tap button from a plain image, a pressed image and a centred text label. The pressed
 * image lies hidden over the plain one and shows only from a claimed press until its release.
 * TouchSprite decides which taps count and raises the events.
 */
using cocos2d;

namespace Words.Classes.Buttons
{
    /// <summary>A button with its text on it; selectedImage covers image while it is pressed.</summary>
    public class Button : TouchSprite<Button>
    {
        private CCSprite _selected;

        public Button(string image, string selectedImage, string text)
        {
            initWithFile(image);
            _selected = CCSprite.spriteWithFile(selectedImage);
            _selected.position = new CCPoint(contentSize.width / 2, contentSize.height / 2);
            _selected.visible = false;
            addChild(_selected);
            var label = CCLabelTTF.labelWithString(text, contentSize, CCTextAlignment.Center, "Arial30Bold", 30, Microsoft.Xna.Framework.Color.White);
            label.position = _selected.position;
            addChild(label);
        }

        public override bool ccTouchBegan(CCTouch touch, CCEvent event_)
        {
            // The pressed image shows only when the base claims the tap, and the dispatcher gets
            // that same answer.
            return _selected.visible = base.ccTouchBegan(touch, event_);
        }

        public override void ccTouchEnded(CCTouch touch, CCEvent event_)
        {
            _selected.visible = false;
            base.ccTouchEnded(touch, event_);
        }
    }
}
