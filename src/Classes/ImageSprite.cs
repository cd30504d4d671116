using cocos2d;

namespace Words.Classes
{
    /// <summary>
    /// One of the four pictures. A tap toggles SetScaled: scaled, it covers the four pictures' area
    /// above the others and shows its author.
    /// </summary>
    public class ImageSprite : TouchSprite<ImageSprite>
    {
        /// <summary>The four pictures' area in WordsScene is 512 units wide.</summary>
        private const float AreaWidth = 512;

        private CCLabelTTF _author;
        private bool _scaled;
        private float _normalScale;

        public ImageSprite(string image, string author)
        {
            initWithFile(image);
            _author = CCLabelTTF.labelWithString(author, new CCSize(contentSize.width, 20), CCTextAlignment.Center, "Arial30Bold", 10, Microsoft.Xna.Framework.Color.White);
            _author.position = new CCPoint(contentSize.width / 2, 10);
            _author.visible = false;
            addChild(_author);
        }

        /// <summary>false brings back the scale that the picture had before it was scaled.</summary>
        public void SetScaled(bool scaled)
        {
            if (scaled == _scaled)
                return;
            _scaled = scaled;
            if (scaled)
                _normalScale = scale;
            scale = scaled ? AreaWidth / contentSize.width : _normalScale;
            _author.visible = scaled && _author.getString() != "";
            parent.reorderChild(this, scaled ? zOrder + 1 : zOrder - 1);
        }

        public override void ccTouchEnded(CCTouch touch, CCEvent event_)
        {
            SetScaled(!_scaled);
            base.ccTouchEnded(touch, event_);
        }
    }
}
