/*
 * Runs one screen of a picture word puzzle on a cocos2d layer. Each word gets four images, a row
 * of empty slots and a 2×7 grid that holds 13 shuffled letter tiles and one hint button. Tapping a
 * tile fills the leftmost empty slot. Once every slot is filled, CheckWord either calls Win, which
 * locks input, pays coins through GameStorage and shows Next, or calls Fail, which makes the slots
 * blink. Next, Skip and the end-of-list case go through NextWordInit, which removes all per-word
 * nodes before building the next word, so the four lists always hold only the current word's
 * nodes.
 */
using System;
using System.Collections.Generic;
using cocos2d;
using System.Linq;
using Words.Classes;
using Words.Classes.Buttons;
using Words.Classes.Dialogs;
using Words.Classes.Scenes;
using Words.Properties;
using Words.Utils;
using AdRotatorXNA;
using Microsoft.Phone.Tasks;
using CocosDenshion;

namespace Words
{
    /// <summary>
    /// Implements IBackButtonDelegate so the back key can be routed here, using the tag set in init
    /// as the key.
    /// </summary>
    public class WordsScene : CCLayer, IBackButtonDelegate
    {
        /// <summary>
        /// Parent of every visible item. SceneSize reads its content size, so it must be created
        /// before anything else is positioned.
        /// </summary>
        private CCSprite _bgSprite;
        private List<ImageSprite> _images = new List<ImageSprite>();
        private List<Letter> _letters = new List<Letter>();
        private List<LetterButton> _letterButtons = new List<LetterButton>();
        private List<Button> _helpButtons = new List<Button>();

        private String _levelWord = String.Empty;
        /// <summary>
        /// Throws if read before init has assigned _bgSprite. Positions are in the background's
        /// unscaled units.
        /// </summary>
        private CCSize SceneSize { get { return _bgSprite.contentSize; } }
        /// <summary>
        /// Set by Win; stops tile taps from filling slots after the word is solved. Cleared
        /// whenever a new word is built.
        /// </summary>
        private bool _levelComplited;
        private Random random = new Random();

        private Button _buttonNext;
        private CointButton _buttonCoint;
        private LevelNumber _levelNumber;
        private CCLabelTTF _labelCongrat;

        /// <summary>
        /// Set only here, so a back press within one second of the layer's creation is swallowed.
        /// </summary>
        private DateTime _lastBackPressed = DateTime.Now;
        private readonly TimeSpan delay = new TimeSpan(0, 0, 0, 1);

        /// <summary>
        /// Rebuilt by InitImages for each word.
        /// </summary>
        List<CCPoint> imagePoints;

        public override bool init()
        {
            if (!base.init())
            {
                return false;
            }
            // The same tag is handed to BackButtonDelegate in onEnter and returned by Tag().
            tag = 102;
            m_bIsTouchEnabled = true;
            var size = CCDirector.sharedDirector().getWinSize();

            _bgSprite = CCSprite.spriteWithFile(Images.Background);
            // Scales the whole layer so the background spans the window width. For example, a
            // 480-wide window and a 960-wide background give 0.5, and every child is laid out in
            // background pixels.
            scale = CCDirector.sharedDirector().getWinSize().width / _bgSprite.contentSize.width;
            _bgSprite.position = new CCPoint(size.width / 2, size.height / 2);
            addChild(_bgSprite, 0);

            // Must run before FirstWordInit, which calls _levelNumber.SetNumber on the label
            // created here.
            InitSceneItems();
            InitBackground();

            FirstWordInit();

            CheckFirstLanch();
            CheckNeedRate();
            AdRotatorInit();

            return true;
        }

        private void InitSceneItems()
        {
            _buttonNext = new Button(Images.NextButton, Images.NextButtonSelect, LocalizedStrings.GetResourceString("next"));
            _buttonNext.position = new CCPoint(SceneSize.width / 2, 210);
            // Next is disabled at once so a second tap can't queue a second load. Win enables it
            // again, and the word changes only after a 1 s delay.
            _buttonNext.Touched += (button) =>
            {
                _buttonNext.Enabled = false;
                runAction(CCSequence.actions(CCDelayTime.actionWithDuration(1f),
                    CCCallFunc.actionWithTarget(this, new SEL_CallFunc(NextWordInit))));
            };
            _buttonNext.visible = false;
            _bgSprite.addChild(_buttonNext);

            _labelCongrat = CCLabelTTF.labelWithString(LocalizedStrings.GetResourceString("excellent0"), new CCSize(SceneSize.width, 90), CCTextAlignment.Center, "Arial45Bold", 30, new Microsoft.Xna.Framework.Color(226, 226, 226));
            _labelCongrat.position = new CCPoint(SceneSize.width / 2, 300);
            _labelCongrat.visible = false;
            _labelCongrat.scale = 1.1f;
            _bgSprite.addChild(_labelCongrat);

            _buttonCoint = new CointButton(GameStorage.Instance.CointCount);
            _buttonCoint.position = new CCPoint(SceneSize.width / 2 + 20, SceneSize.height - 55);
            _bgSprite.addChild(_buttonCoint);

            _levelNumber = new LevelNumber(GameStorage.Instance.CurrentLevel);
            _levelNumber.position = new CCPoint((SceneSize.width / 2) - 120, SceneSize.height - 55);
            _bgSprite.addChild(_levelNumber);

            // Every 15 s the hint buttons do a short hop to draw attention.
            schedule(JumpHelpButton, 15);
        }

        /// <summary>
        /// Each hint button hops 50 units and then 30 units with zero displacement, so it lands
        /// where it started. Button i waits i×0.2 s, which staggers several buttons; one button
        /// starts at once.
        /// </summary>
        private void JumpHelpButton(float dt)
        {
            if (_helpButtons.Count > 0)
            {
                for (int i = 0; i < _helpButtons.Count;i++ )
                {
                    _helpButtons[i].runAction(
                        CCSequence.actions(
                            CCDelayTime.actionWithDuration(i*0.2f),
                            CCJumpBy.actionWithDuration(0.2f, CCPoint.Zero,50,1),
                            CCJumpBy.actionWithDuration(0.1f, CCPoint.Zero,30,1)
                            )
                        );
                }
            }
        }

        /// <summary>
        /// Builds the word shown on entry, passing false to GetWord where NextWordInit passes true.
        /// With no word, the level label shows the solved count and the end screen appears. No
        /// index reset is tried here.
        /// </summary>
        private void FirstWordInit()
        {
            var wordInfo = GameStorage.Instance.GetWord(false);
            if (wordInfo != null && !String.IsNullOrEmpty(wordInfo.Word))
            {
                _levelWord = wordInfo.Word;
                InitImages(wordInfo);
                InitLetters(wordInfo);
                InitLetterButtons(wordInfo);
                _levelNumber.SetNumber(GameStorage.Instance.CurrentLevel);
                _levelComplited = false;
            }
            else
            {
                _levelNumber.SetNumber(GameStorage.Instance.WordsComplite.Count);
                ShowEndGame();
            }
        }

        public virtual void InitBackground()
        {
            // Solid black layer at z −1, behind the background sprite.
            var bgColor = CCLayerColor.layerWithColor(new ccColor4B(0, 0, 0, 255));
            addChild(bgColor, -1);

        }

        public override void onEnter()
        {
            base.onEnter();
            BackButtonDelegate.Instance.SetDelegate(this, tag);
            // Runs on every entry to the scene; the stored flag decides whether a bonus is given.
            CheckDialyBonus();
        }

        public override void onExit()
        {
            base.onExit();
            BackButtonDelegate.Instance.RemoveDelegate(this);
        }

        /// <summary>
        /// Returns true on both paths, so the back press always counts as handled. Outside the
        /// one-second window it returns to MainScene.
        /// </summary>
        public bool OnBackButtonPressed()
        {
            if (DateTime.Now - _lastBackPressed < delay)
            {
                return true;
            }

            var scene = MainScene.scene();
            CCDirector.sharedDirector().replaceScene(scene);
            return true;
        }

        public int Tag()
        {
            return tag;
        }

        /// <summary>
        /// Puts the four images at the corners of a 512-unit square centred horizontally, with the
        /// top edge 90 units below the scene top. Each anchor sits on the outer corner, so the
        /// images extend inward toward the middle.
        /// </summary>
        public virtual void InitImages(GameStorage.WordInfo wordInfo)
        {
            try
            {
                var size = SceneSize;
                imagePoints = new List<CCPoint>();
                float offsetPoint = 256f;
                // This local shadows the layer's scale property; it sets only each image's size.
                float scale = 0.95f;
                imagePoints.Add(new CCPoint(size.width / 2 - offsetPoint, size.height - 90));
                imagePoints.Add(new CCPoint(size.width / 2 + offsetPoint, size.height - 90));
                imagePoints.Add(new CCPoint(size.width / 2 - offsetPoint, size.height - 90 - offsetPoint * 2));
                imagePoints.Add(new CCPoint(size.width / 2 + offsetPoint, size.height - 90 - offsetPoint * 2));

                List<CCPoint> anchorpoints = new List<CCPoint>();
                anchorpoints.Add(new CCPoint(0f, 1f));
                anchorpoints.Add(new CCPoint(1f, 1f));
                anchorpoints.Add(new CCPoint(0f, 0f));
                anchorpoints.Add(new CCPoint(1f, 0f));

                for (int i = 0; i < imagePoints.Count; i++)
                {
                    // Loads images 1 to 4 from the level's folder. When AuthorList has fewer than
                    // four entries, the missing authors are empty strings.
                    var image = new ImageSprite(
                        String.Format("Images/Words/{0}/{1}", wordInfo.LevelName, i + 1),
                        i < wordInfo.AuthorList.Count ? wordInfo.AuthorList[i] : "");
                    image.anchorPoint = anchorpoints[i];
                    image.position = imagePoints[i];
                    image.scale = scale;
                    image.SetScaled(false);
                    _bgSprite.addChild(image, 2);
                    _images.Add(image);
                    image.Touched += ImageTouched;
                } 
            }
            catch(Exception e)
            {
                // The error is logged and swallowed, so images added before the failure stay on
                // screen.
                FlurryLogger.WriteError(System.Reflection.MethodBase.GetCurrentMethod().Name, e);
            }
        }

        /// <summary>
        /// Lays out one empty slot per character at y 400, 60 units apart. Words over 10 letters
        /// use 50-unit spacing and an 0.8 horizontal squeeze. For a 5-letter word, dx = w/2 − 150 +
        /// 28, so the slots sit at w/2−122, −62, −2, +58 and +118.
        /// </summary>
        private void InitLetters(GameStorage.WordInfo wordInfo)
        {
            var size = SceneSize;

            var i = 0;

            var scale = 1f;
            var dx = size.width / 2 - wordInfo.Word.Length / 2f * 60 + 28;
            var dLetter = 60;
            if(wordInfo.Word.Length > 10)
            {
                scale = 0.8f;
                dLetter = 50;
                dx = size.width / 2 - wordInfo.Word.Length / 2f * 50 + 23;
            }

            foreach (var letter in wordInfo.Word)
            {
                var sprite = new Letter();
                sprite.position = new CCPoint(dx + dLetter * i, 400);
                sprite.Touched += LetterTouched;
                sprite.scaleX = scale;
                _bgSprite.addChild(sprite);
                _letters.Add(sprite);
                i++;
            }
        }

        /// <summary>
        /// Tapping a slot makes its tile visible in the grid again and empties the slot.
        /// </summary>
        private void LetterTouched(Letter letter)
        {
            letter.Button.visible = true;
            letter.Clear();
        }

        /// <summary>
        /// Fills rows at y 300 and 220 with x = 80 + 80·i. Row 0, column 6 becomes the hint button,
        /// and the other 13 cells take the 13 characters of ShakeWord in order. The word therefore
        /// has to fit in 13 characters.
        /// </summary>
        private void InitLetterButtons(GameStorage.WordInfo wordInfo)
        {
            try
            {
                var ch = 0;
                var word = ShakeWord(wordInfo.Word);
                for (int j = 0; j < 2; j++)
                {
                    for (int i = 0; i < 7; i++)
                    {
                        if (i == 6 && j == 0)
                        {
                            Button helpButton = new Button(Images.HintButton, Images.HintButtonSelect, "");
                            helpButton.position = new CCPoint(80 + i * 80, 300 - j * 80);
                            helpButton.Touched += HelpButtonTouched;
                            helpButton.scale = 0.9f;
                            _bgSprite.addChild(helpButton);
                            _helpButtons.Add(helpButton);
                            
                        }
                        else
                        {
                            LetterButton letterButton = new LetterButton();
                            letterButton.position = new CCPoint(80 + i * 80, 300 - j * 80);
                            // ch runs from 0 to 12, one character per tile.
                            letterButton.SetLetter(word[ch++]);
                            letterButton.Touched += LetterButtonTouched;
                            letterButton.TouchBegin += LetterButtonTouchBegin;
                            letterButton.scale = 0.9f;
                            _bgSprite.addChild(letterButton);
                            _letterButtons.Add(letterButton);
                        }


                    }
                }
            }
            catch(Exception e)
            {
                FlurryLogger.WriteError(System.Reflection.MethodBase.GetCurrentMethod().Name, e);
                
            }
        }

        /// <summary>
        /// Scatters the word's characters into random empty cells of a 13-character array, retrying
        /// when a cell is taken; '\0' marks an empty cell. Leftover cells get random letters for
        /// the UI language. For "CAT", C, A and T land in three random cells and the other ten are
        /// filler.
        /// </summary>
        private string ShakeWord(string word)
        {
            var newWord = new char[13];
            var i = 0;

            while (i != word.Length)
            {
                var r = random.Next(0, 13);
                if (newWord[r] == default(char))
                {
                    newWord[r] = word[i];
                    i++;
                }
            }

            // Two-letter language part of the culture name, e.g. "en" from "en-US".
            var prefix = AppResources.Culture.Name.Substring(0,2);

            for (var p = 0; p < 13; p++)
            {
                if (newWord[p] == default(char))
                {
                    newWord[p] = Letters.GetRandomChar(prefix);
                }
            }

            return new string(newWord);
        }

        /// <summary>
        /// The dialog is added to the layer at z 2, above the background and its children. Its
        /// three actions map to removing extra tiles, revealing one letter and skipping the word.
        /// </summary>
        private void HelpButtonTouched(Button button)
        {
            var dialog = new HintDialog(Images.DialogBigBg);
            dialog.anchorPoint = CCPoint.Zero;
            dialog.position = new CCPoint(-20, 200);
            dialog.OnRemove += RemoveExtraLetters;
            dialog.OnSkip += (int cost) =>
            {
                string eventName = "Skip word";
                List<FlurryWP7SDK.Models.Parameter> parameters = new List<FlurryWP7SDK.Models.Parameter>();
                parameters.Add(new FlurryWP7SDK.Models.Parameter("Word", GameStorage.Instance.CurrentLevel.ToString()));
                FlurryLogger.WriteParam(eventName, parameters);

                // With too few coins, the skip is only logged. Otherwise the cost is deducted and
                // the next word loads without the 1 s delay. Win is not called, so no completion
                // reward is given.
                if (GameStorage.Instance.CointCount >= cost)
                {
                    GameStorage.Instance.CointCount -= cost;
                    UpdateButtonCoint();
                    NextWordInit();
                }
            };
            dialog.OnShow += ShowOneLetter;
            addChild(dialog,2);
        }

        /// <summary>
        /// Hides every tile that isn't needed for an open slot, keeping one correct tile per
        /// position.
        /// </summary>
        private void RemoveExtraLetters()
        {
            string eventName = "Remove letters";
            List<FlurryWP7SDK.Models.Parameter> parameters = new List<FlurryWP7SDK.Models.Parameter>();
            parameters.Add(new FlurryWP7SDK.Models.Parameter("Word", GameStorage.Instance.CurrentLevel.ToString()));
            FlurryLogger.WriteParam(eventName, parameters);

            // Filled slots plus visible tiles. When this equals the word length, nothing extra is
            // left, and the method returns before the paid check below.
            int count = 0;

            foreach (var item in _letters)
            {
                if (item.Char != default(char))
                {
                    count++;
                }
            }

            foreach (var item in _letterButtons)
            {
                if (item.visible)
                {
                    count++;
                }
            }

            if (count == _levelWord.Length)
            {
                return;
            }

            // The coin display is refreshed only when this check passes.
            if (!GameStorage.Instance.CanRemoveLetter(true))
                return;

            UpdateButtonCoint();

            // Slots filled by the player, not by a hint, give their tiles back. The kept set is
            // then chosen from every available tile, and the player's guesses are cleared.
            for (int i = 0; i < _letters.Count; i++)
            {
                var letter = _letters[i];
                if (letter.Button != null && letter.Inserted == false)
                {
                    letter.Button.visible = true;
                    letter.Button = null;
                    letter.Clear();
                }
            }

            var found = new List<LetterButton>();
                

            var removed = new List<LetterButton>();

            // For each position in the word, keep the first visible tile with that letter. Tiles
            // whose letter is not in the word at all are marked on the way. Duplicate letters each
            // keep their own tile, because kept tiles are skipped.
            // A slot revealed by a hint keeps the tile it holds, so its position is skipped.
            for (int i = 0; i < _levelWord.Length; i++)
            {
                if (_letters[i].Inserted)
                    continue;
                foreach (var item in _letterButtons)
                {
                    if (item.visible && !removed.Contains(item) && !found.Contains(item))
                    {
                        if (_levelWord.IndexOf(item.Char) == -1)
                        {
                            removed.Add(item);
                        }

                        else if (_levelWord[i] == item.Char)
                        {
                            found.Add(item);
                            break;
                        }
                    }
                }
            }

            // Every tile not kept is hidden, including tiles the scan never reached. For "TOT"
            // with tiles X,T,O,T,Q…, X is marked, T, O and the second T are kept, and Q is hidden
            // here too.
            foreach (var item in _letterButtons)
            {
                if(!found.Contains(item))
                    item.visible = false;
            }
                
        }

        /// <summary>
        /// Reveals the next unrevealed letter and locks it. Like RemoveExtraLetters, it first gives
        /// back the tiles of player-filled slots and records which slots are hint-inserted.
        /// </summary>
        private void ShowOneLetter()
        {
            string eventName = "Show letter";
            List<FlurryWP7SDK.Models.Parameter> parameters = new List<FlurryWP7SDK.Models.Parameter>();
            parameters.Add(new FlurryWP7SDK.Models.Parameter("Word", GameStorage.Instance.CurrentLevel.ToString()));
            FlurryLogger.WriteParam(eventName, parameters);

            var filledLetters = new List<int>();

            for (int i = 0; i < _letters.Count; i++)
            {
                var letter = _letters[i];
                if (letter.Button != null && letter.Inserted == false)
                {
                    letter.Button.visible = true;
                    letter.Button = null;
                    letter.Clear();
                }
                if (letter.Inserted)
                {
                    filledLetters.Add(i);
                }

            }

            // Every slot is already revealed; it returns before the paid check.
            if (filledLetters.Count == _levelWord.Length)
            {
                return;
            }

            if (!GameStorage.Instance.CanShowLetter(true))
                return;

            UpdateButtonCoint();

            // Only the first unrevealed position is handled. The outer break stops after it
            // whether or not a matching visible tile was found.
            for (int i = 0; i < _levelWord.Length; i++)
            {
                if (!filledLetters.Contains(i))
                {
                    foreach (var item in _letterButtons)
                    {
                        if (item.visible && item.Char == _levelWord[i])
                        {
                            _letters[i].Button = item;
                            _letters[i].SetLetter(_levelWord[i]);
                            _letters[i].Inserted = true;
                            item.visible = false;
                            break;
                        }
                    }
                    break;
                }

            }
            // The player's guesses were cleared above, so this wins only when the revealed letter
            // was the last open slot.
            CheckWord();
        }

        /// <summary>
        /// When a touch begins on one tile, all others are disabled so only one tile can be taken
        /// at a time. LetterButtonTouched enables them again.
        /// </summary>
        private void LetterButtonTouchBegin(LetterButton letterButton)
        {
            if (_levelComplited)
                return;

            foreach (var item in _letterButtons)
            {
                if(letterButton != item)
                    item.Enabled = false;
            }
        }

        /// <summary>
        /// Puts the tile in the leftmost empty slot and hides it. If no slot is empty, the tile
        /// stays visible.
        /// </summary>
        private void LetterButtonTouched(LetterButton letterButton)
        {
            if (_levelComplited)
                return;

            foreach (var item in _letters)
            {
                if (item.Char == default(char))
                {
                    letterButton.visible = false;
                    item.Button = letterButton;
                    item.SetLetter(letterButton.Char);
                    break;
                }
            }

            foreach (var item in _letterButtons)
            {
                item.Enabled =true;
            }

            CheckWord();
        }

        /// <summary>
        /// Shrinks every other image, so at most one stays enlarged.
        /// </summary>
        private void ImageTouched(ImageSprite imageSprite)
        {
            foreach (var item in _images)
            {
                if (item != imageSprite)
                {
                    item.SetScaled(false);
                }
            }
        }

        /// <summary>
        /// Counts filled slots from the left up to the first gap. Only a full row is compared
        /// letter by letter. For "CAT", C,A,_ does nothing; C,O,T fails at index 1; C,A,T wins.
        /// </summary>
        private void CheckWord()
        {
            var win = true;
            var filledLetters = 0;
            for (int i = 0; i < _letters.Count; i++)
            {
                if (_letters[i].Char == default(char))
                {
                    win = false;
                    break;
                }
                filledLetters++;
            }

            if (filledLetters == _levelWord.Length)
            {
                for (int i = 0; i < _letters.Count; i++)
                {
                    if (_levelWord[i] != _letters[i].Char)
                    {
                        win = false;
                        break;
                    }
                }
            }

            if (win)
            {
                Win();
            }
            else if (filledLetters == _levelWord.Length)
            {
                Fail();
            }



        }

        /// <summary>
        /// The slots keep their letters; the player clears them by tapping.
        /// </summary>
        private void Fail()
        {
            foreach (var item in _letters)
            {
                item.Blink();
            }
        }

        /// <summary>
        /// Order matters. Input is locked and _levelComplited is set before storage records the win
        /// and adds coins, then the counter is refreshed.
        /// </summary>
        private void Win()
        {
            _buttonNext.Enabled = true;
            _levelComplited = true;
            foreach (var button in _letterButtons)
            {
                button.Enabled = false;
            }
            foreach (var button in _helpButtons)
            {
                button.Enabled = false;
            }

            foreach (var item in _letters)
            {
                item.Enabled = false;
            }
            GameStorage.Instance.WordComplite();
            Sounds.PlaySound(Sounds.CORRECT);
            GameStorage.Instance.AppendWordComliteCoint();
            UpdateButtonCoint();

            foreach (var letterButton in _letterButtons)
            {
                // Each tile slides to y −60 in 0.3 s and is then hidden, so it can't be tapped
                // during or after the slide.
                letterButton.runAction(CCSequence.actions(
                    CCMoveTo.actionWithDuration(0.3f, new CCPoint(letterButton.position.x, -60)),
                    CCCallFunc.actionWithTarget(letterButton,new SEL_CallFunc(()=>
                    {
                        letterButton.visible = false;
                    }))
                    ));
            }

            foreach (var helpButton in _helpButtons)
            {
                helpButton.runAction(CCSequence.actions(
                    CCMoveTo.actionWithDuration(0.3f, new CCPoint(helpButton.position.x, -60)),
                    CCCallFunc.actionWithTarget(helpButton, new SEL_CallFunc(() =>
                    {
                        helpButton.visible = false;
                    }))
                    ));
            }
            
            // After 0.2 s, shows Next and one of the congratulation keys excellent0 to excellent4
            // (the upper bound of Next is exclusive).
            runAction(
                CCSequence.actions(
                    CCDelayTime.actionWithDuration(0.2f),
                    CCCallFunc.actionWithTarget(this, new SEL_CallFunc(() =>
                                          {
                                              _buttonNext.visible = true;
                                              _labelCongrat.setString(
                                                  LocalizedStrings.GetResourceString(
                                                      String.Format("excellent{0}", random.Next(0, 5))));
                                              _labelCongrat.visible = true;
                                          })
                    )));
        }

        /// <summary>
        /// Set for the length of NextWordInit; a call made while it is set returns at once.
        /// </summary>
        private bool _blockedNext = false;

        private void NextWordInit()
        {
            if(_blockedNext)
                return;

            _blockedNext = true;

            // Nodes are removed without cleanup, then the lists are cleared. The Init methods
            // below append to these lists and must start from empty.
            foreach (var item in _letters)
            {
                _bgSprite.removeChild(item, false);
            }

            foreach (var item in _letterButtons)
            {
                _bgSprite.removeChild(item, false);
            }

            foreach (var item in _helpButtons)
            {
                _bgSprite.removeChild(item, false);
            }

            foreach (var item in _images)
            {
                _bgSprite.removeChild(item, false);
            }

            _images.Clear();
            _letters.Clear();
            _letterButtons.Clear();
            _helpButtons.Clear();

            _buttonNext.visible = false;
            _labelCongrat.visible = false;

            // Refreshes the ad once per word.
            AdRotatorXNAComponent.Current.Invalidate();

            var wordInfo = GameStorage.Instance.GetWord(true);
            if (wordInfo != null && !String.IsNullOrEmpty(wordInfo.Word))
            {
                _levelWord = wordInfo.Word;
                InitImages(wordInfo);
                InitLetters(wordInfo);
                InitLetterButtons(wordInfo);
                _levelComplited = false;
                string eventName = "Word loaded";
                List<FlurryWP7SDK.Models.Parameter> parameters = new List<FlurryWP7SDK.Models.Parameter>();
                parameters.Add(new FlurryWP7SDK.Models.Parameter("Word", GameStorage.Instance.CurrentLevel.ToString()));
                FlurryLogger.WriteParam(eventName, parameters);
            }
            else
            {
                // When the list runs out, the word index is reset and one more fetch is tried, so
                // play wraps to the first word. Only if that also fails is the end screen shown.
                GameStorage.Instance.ResetWordIndex();
                wordInfo = GameStorage.Instance.GetWord(true);
                if (wordInfo != null && !String.IsNullOrEmpty(wordInfo.Word))
                {
                    _levelWord = wordInfo.Word;
                    InitImages(wordInfo);
                    InitLetters(wordInfo);
                    InitLetterButtons(wordInfo);
                    _levelComplited = false;
                    string eventName = "Word loaded";
                    List<FlurryWP7SDK.Models.Parameter> parameters = new List<FlurryWP7SDK.Models.Parameter>();
                    parameters.Add(new FlurryWP7SDK.Models.Parameter("Word", GameStorage.Instance.CurrentLevel.ToString()));
                    FlurryLogger.WriteParam(eventName, parameters);
                }
                else
                {
                    _levelNumber.SetNumber(GameStorage.Instance.WordsComplite.Count);
                    ShowEndGame();
                }
            }

            // Only when a word was loaded: the end-game label keeps the count of solved words.
            if (wordInfo != null && !String.IsNullOrEmpty(wordInfo.Word))
                _levelNumber.SetNumber(GameStorage.Instance.CurrentLevel);


            _blockedNext = false;
        }

        /// <summary>
        /// Animates the coin counter to the stored total. Call it after every change to CointCount.
        /// </summary>
        private void UpdateButtonCoint()
        {
            _buttonCoint.SetCointAnim(GameStorage.Instance.CointCount);
        }

        /// <summary>
        /// Adds two labels at y 600 and 500. They aren't kept in any field or list, so NextWordInit
        /// doesn't remove them.
        /// </summary>
        private void ShowEndGame()
        {
            FlurryLogger.Write("End game showed");
            CCLabelTTF labelEnd = CCLabelTTF.labelWithString(LocalizedStrings.GetResourceString("end_game_congrat"), new CCSize(SceneSize.width, 90), CCTextAlignment.Center, "Arial45Bold", 30, new Microsoft.Xna.Framework.Color(226, 226, 226));
            labelEnd.position = new CCPoint(SceneSize.width / 2, 600);
            _bgSprite.addChild(labelEnd);

            CCLabelTTF label = CCLabelTTF.labelWithString(LocalizedStrings.GetResourceString("new_level_comming"), new CCSize(SceneSize.width , 90), CCTextAlignment.Center, "Arial30Bold", 30, new Microsoft.Xna.Framework.Color(226, 226, 226));
            label.position = new CCPoint(SceneSize.width / 2, 500);
            _bgSprite.addChild(label);
        }

        private void CheckDialyBonus()
        {

            if (GameStorage.Instance.NeedDailyBonus)
            {
                // The flag is cleared at once, so entering the scene again before the 1.6 s delay
                // ends can't give a second bonus.
                // The bonus is added at once too, so leaving before the delay loses none; only the
                // counter waits.
                GameStorage.Instance.NeedDailyBonus = false;
                GameStorage.Instance.AppendDialyBonus();
                runAction(CCSequence.actions(CCDelayTime.actionWithDuration(1.6f),
                    CCCallFunc.actionWithTarget(this, () =>
                        {
                            UpdateButtonCoint();
                        })));
            }

        }

        /// <summary>
        /// Shows the tutorial dialog when storage reports a first launch. The flag isn't changed
        /// here.
        /// </summary>
        private void CheckFirstLanch()
        {
            if (GameStorage.Instance.FirstLaunch)
            {
                var dialog = new TuturialDialog(Images.DialogSmallBg, Images.DialogCircleButton);
                dialog.anchorPoint = CCPoint.Zero;
                dialog.position = new CCPoint(-10, 400);
                addChild(dialog, 2);
            }
        }

        /// <summary>
        /// Shows the review dialog when storage asks for it. Reviewing opens the store review page,
        /// marks Rated and adds coins. Declining marks Rated without a reward.
        /// </summary>
        private void CheckNeedRate()
        {
            if (GameStorage.Instance.NeedRate == false)
                return;

            var dialog = new ReviewDialog(Images.DialogBigBg);
            dialog.anchorPoint = CCPoint.Zero;
            dialog.position = new CCPoint(-20, 200);
            addChild(dialog, 2);
            dialog.OnReview += () =>
            {
                try
                {
                    FlurryLogger.Write("User going rate");
                    MarketplaceReviewTask review = new MarketplaceReviewTask();
                    review.Show();
                    GameStorage.Instance.Rated = true;
                    GameStorage.Instance.AppendWordRateCount();
                    UpdateButtonCoint();
                }
                catch (Exception ex)
                {
                    FlurryLogger.WriteError(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
                }
            };

            dialog.OnDontShow += () =>
            {
                FlurryLogger.Write("User: don't show rate button");
                GameStorage.Instance.Rated = true;
            };
        }

        public virtual void AdRotatorInit()
        {

            AdRotatorXNAComponent.Current.Enabled = true;
            // XNA screen coordinates start at the top left, so y = height − 77 puts the ad near
            // the bottom of the window.
            AdRotatorXNAComponent.Current.AdPosition = new Microsoft.Xna.Framework.Vector2(0,CCDirector.sharedDirector().getWinSize().height - 80 + 3);
            AdRotatorXNAComponent.Current.Visible = true;
            AdRotatorXNAComponent.Current.Invalidate();
        }

        /// <summary>
        /// Wraps a fresh WordsScene layer in a new CCScene, ready for replaceScene.
        /// </summary>
        public static CCScene scene()
        {
            var ccScene = CCScene.node();
            var layer = node();
            ccScene.addChild(layer);
            return ccScene;
        }

        /// <summary>
        /// Hides CCLayer.node so a WordsScene is built. It returns null when init fails.
        /// </summary>
        public static new CCLayer node()
        {
            var layer = new WordsScene();
            if (layer.init())
            {
                return layer;
            }
            return null;
        }

        /// <summary>
        /// Does nothing for touches on the layer itself. Tiles, slots, images and buttons react
        /// through their own events.
        /// </summary>
        public override void ccTouchesBegan(List<CCTouch> touches, CCEvent event_)
        {
        }
    }
}
