/*
 * A node holding one label that shows the level number through the localized level format string.
 */
using System;
using cocos2d;
using Words.Utils;

namespace Words.Classes
{
    /// <summary>The level label.</summary>
    public class LevelNumber : CCNode
    {
        private CCLabelTTF _label = CCLabelTTF.labelWithString("", new CCSize(160, 40), CCTextAlignment.Center, "Arial30Bold", 30, Microsoft.Xna.Framework.Color.White);

        public LevelNumber(int number)
        {
            addChild(_label);
            SetNumber(number);
        }

        /// <summary>
        /// Can be called again at any time to replace the shown number.
        /// </summary>
        public void SetNumber(int number)
        {
            _label.setString(String.Format(LocalizedStrings.GetResourceString("level"), number));
        }
    }
}
