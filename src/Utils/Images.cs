/*
 * Holds the image paths that the sprites and buttons load; each Select image is the pressed state
 * that Button shows over its plain one.
 */
namespace Words.Utils
{
    /// <summary>The art, each Content/&lt;name&gt;.png.</summary>
    public static class Images
    {
        public const string Background = "Images/background";
        public const string NextButton = "Images/next_button";
        public const string NextButtonSelect = "Images/next_button_select";
        public const string HintButton = "Images/hint_button";
        public const string HintButtonSelect = "Images/hint_button_select";
        public const string LetterButton = "Images/letter_button";
        public const string Letter = "Images/letter";
        public const string Coint = "Images/coint";
        public const string DialogBigBg = "Images/dialog_big_bg";
        public const string DialogSmallBg = "Images/dialog_small_bg";
        /// <summary>
        /// Used for both images of a dialog's close button, so that button has no pressed look.
        /// </summary>
        public const string DialogCircleButton = "Images/dialog_circle_button";
        public const string DialogButton = "Images/dialog_button";
        public const string DialogButtonSelect = "Images/dialog_button_select";
    }
}
