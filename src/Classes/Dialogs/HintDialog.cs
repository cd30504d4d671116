/*
 * Builds the hint dialog: three priced choices that each raise their event, and a close button
 * that only closes it.
 */
using System;
using Words.Utils;

namespace Words.Classes.Dialogs
{
    /// <summary>The paid hints, each with its price.</summary>
    public class HintDialog : Dialog
    {
        public event Action OnRemove;
        public event Action OnShow;
        public event Action<int> OnSkip;

        public HintDialog(string background) : base(background)
        {
            // These events need handlers before a choice is tapped, because the lambdas call them
            // without a null check.
            AddButton(String.Format(LocalizedStrings.GetResourceString("hint_remove"), GameStorage.RemoveLetterPrice), 420, () => OnRemove());
            AddButton(String.Format(LocalizedStrings.GetResourceString("hint_show"), GameStorage.ShowLetterPrice), 300, () => OnShow());
            // Only OnSkip is passed its price, so its handler can charge it.
            AddButton(String.Format(LocalizedStrings.GetResourceString("hint_skip"), GameStorage.SkipPrice), 180, () => OnSkip(GameStorage.SkipPrice));
            AddCloseButton(Images.DialogCircleButton, null);
        }
    }
}
