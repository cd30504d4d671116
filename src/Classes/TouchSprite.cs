using System;
using cocos2d;

namespace Words.Classes
{
    /// <summary>
    /// A sprite that takes taps while it is in the running scene. A tap counts only while the sprite
    /// and all its parents are visible, it is Enabled, and the tap falls inside its contentSize as it
    /// stands on the screen. TouchBegin is raised on press, Touched on release.
    /// </summary>
    public class TouchSprite<T> : CCSprite, ICCTargetedTouchDelegate where T : TouchSprite<T>
    {
        public bool Enabled = true;
        /// <summary>Lower priorities get the tap first.</summary>
        public int TouchPriority;

        public event Action<T> TouchBegin;
        public event Action<T> Touched;

        public override void onEnter()
        {
            base.onEnter();
            CCTouchDispatcher.sharedDispatcher().addTargetedDelegate(this, TouchPriority, true);
        }

        public override void onExit()
        {
            CCTouchDispatcher.sharedDispatcher().removeDelegate(this);
            base.onExit();
        }

        public virtual bool ccTouchBegan(CCTouch touch, CCEvent event_)
        {
            for (CCNode node = this; node != null; node = node.parent)
            {
                if (!node.visible)
                    return false;
            }
            var point = convertToNodeSpace(CCDirector.sharedDirector().convertToGL(touch.locationInView()));
            if (!Enabled || point.x < 0 || point.y < 0 || point.x > contentSize.width || point.y > contentSize.height)
                return false;

            if (TouchBegin != null)
                TouchBegin((T)this);
            return true;
        }

        public virtual void ccTouchEnded(CCTouch touch, CCEvent event_)
        {
            if (Touched != null)
                Touched((T)this);
        }
    }
}
