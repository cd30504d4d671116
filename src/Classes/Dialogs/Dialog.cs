using System;
using cocos2d;
using Words.Classes.Buttons;
using Words.Utils;

namespace Words.Classes.Dialogs
{
    /// <summary>
    /// A sprite on its background image with buttons on it. While it is open it takes every tap, so
    /// nothing under it gets one; a choice of any of its buttons closes it.
    /// </summary>
    public class Dialog : TouchSprite<Dialog>
    {
        public Dialog(string background)
        {
            initWithFile(background);
            TouchPriority = -1;
        }

        public override bool ccTouchBegan(CCTouch touch, CCEvent event_)
        {
            return true;
        }

        protected void AddText(string text, float y)
        {
            var label = CCLabelTTF.labelWithString(text, new CCSize(contentSize.width - 40, 160), CCTextAlignment.Center, "Arial30Bold", 30, Microsoft.Xna.Framework.Color.White);
            label.position = new CCPoint(contentSize.width / 2, y);
            addChild(label);
        }

        protected void AddButton(string text, float y, Action choice)
        {
            AddButton(new Button(Images.DialogButton, Images.DialogButtonSelect, text), new CCPoint(contentSize.width / 2, y), choice);
        }

        /// <summary>A round button at the top right corner.</summary>
        protected void AddCloseButton(string image, Action choice)
        {
            AddButton(new Button(image, image, ""), new CCPoint(contentSize.width - 40, contentSize.height - 40), choice);
        }

        private void AddButton(Button button, CCPoint position, Action choice)
        {
            button.position = position;
            button.TouchPriority = TouchPriority - 1;
            button.Touched += (b) =>
            {
                parent.removeChild(this, true);
                if (choice != null)
                    choice();
            };
            addChild(button);
        }
    }
}
