namespace Words.Utils
{
    /// <summary>A scene that handles the phone's back key; Tag tells the scenes apart.</summary>
    public interface IBackButtonDelegate
    {
        bool OnBackButtonPressed();
        int Tag();
    }
}
