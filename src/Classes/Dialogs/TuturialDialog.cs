using Words.Utils;

namespace Words.Classes.Dialogs
{
    /// <summary>How to play; once closed, it doesn't show again.</summary>
    public class TuturialDialog : Dialog
    {
        public TuturialDialog(string background, string circleButtonImage) : base(background)
        {
            AddText(LocalizedStrings.GetResourceString("tutorial"), contentSize.height / 2);
            AddCloseButton(circleButtonImage, () => GameStorage.Instance.FirstLaunch = false);
        }
    }
}
