/*
 * Builds the start screen layer: a background scaled to the window width, with a play button on it
 * that switches to WordsScene. While the scene runs, this layer handles the back key under tag
 * 101. Its answer of false makes the back key close the game.
 */
using cocos2d;
using Words.Classes.Buttons;
using Words.Utils;

namespace Words.Classes.Scenes
{
    /// <summary>The main screen: play opens the word screen, and the back key closes the game.</summary>
    public class MainScene : CCLayer, IBackButtonDelegate
    {
        public override bool init()
        {
            if (!base.init())
            {
                return false;
            }
            tag = 101;
            var size = CCDirector.sharedDirector().getWinSize();
            var bgSprite = CCSprite.spriteWithFile(Images.Background);
            // The layer itself is scaled, so the background and everything on it fit the width; a
            // 960-wide image on the 480-wide window gives 0.5.
            scale = size.width / bgSprite.contentSize.width;
            bgSprite.position = new CCPoint(size.width / 2, size.height / 2);
            addChild(bgSprite);

            var buttonPlay = new Button(Images.NextButton, Images.NextButtonSelect, LocalizedStrings.GetResourceString("play"));
            // The button is placed in the background's own coordinates, at its centre, so it
            // scales along with it.
            buttonPlay.position = new CCPoint(bgSprite.contentSize.width / 2, bgSprite.contentSize.height / 2);
            buttonPlay.Touched += (button) => CCDirector.sharedDirector().replaceScene(WordsScene.scene());
            bgSprite.addChild(buttonPlay);
            return true;
        }

        public override void onEnter()
        {
            base.onEnter();
            BackButtonDelegate.Instance.SetDelegate(this, tag);
        }

        public override void onExit()
        {
            base.onExit();
            BackButtonDelegate.Instance.RemoveDelegate(this);
        }

        public bool OnBackButtonPressed()
        {
            return false;
        }

        public int Tag()
        {
            return tag;
        }

        public static CCScene scene()
        {
            var ccScene = CCScene.node();
            var layer = new MainScene();
            // init has to run before the layer is added, because it sets the tag, the size and the
            // children.
            layer.init();
            ccScene.addChild(layer);
            return ccScene;
        }
    }
}
