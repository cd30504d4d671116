namespace Words.Utils
{
    /// <summary>
    /// Hands the phone's back key to the current scene. A scene sets itself in onEnter and removes
    /// itself in onExit; the removal is ignored once another scene has set itself, whatever the order.
    /// </summary>
    public class BackButtonDelegate
    {
        public static readonly BackButtonDelegate Instance = new BackButtonDelegate();

        private IBackButtonDelegate _delegate;
        private int _tag;

        public void SetDelegate(IBackButtonDelegate backDelegate, int tag)
        {
            _delegate = backDelegate;
            _tag = tag;
        }

        public void RemoveDelegate(IBackButtonDelegate backDelegate)
        {
            if (_delegate != null && backDelegate.Tag() == _tag)
            {
                _delegate = null;
            }
        }

        /// <summary>false when no scene handles the key, and the game closes.</summary>
        public bool OnBackButtonPressed()
        {
            return _delegate != null && _delegate.OnBackButtonPressed();
        }
    }
}
