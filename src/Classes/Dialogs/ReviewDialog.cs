/*
 * Builds the rating dialog: a text naming the coin reward, rate and don't-show buttons that raise
 * their events, and a later button that only closes it.
 */
using System;
using Words.Utils;

namespace Words.Classes.Dialogs
{
    /// <summary>Asks the player to rate the game.</summary>
    public class ReviewDialog : Dialog
    {
        public event Action OnReview;
        public event Action OnDontShow;

        public ReviewDialog(string background) : base(background)
        {
            // The reward, RateCoints, is formatted into the rate_text string.
            AddText(String.Format(LocalizedStrings.GetResourceString("rate_text"), GameStorage.RateCoints), 500);
            AddButton(LocalizedStrings.GetResourceString("rate"), 360, () => OnReview());
            AddButton(LocalizedStrings.GetResourceString("dont_show"), 240, () => OnDontShow());
            AddButton(LocalizedStrings.GetResourceString("later"), 120, null);
        }
    }
}
