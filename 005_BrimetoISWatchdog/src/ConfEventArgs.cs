using System;

namespace Brimeto.IS.Watchdog
{
    /// <summary>
    /// Old and new properties of an added (old null), changed or removed (new null) item.
    /// Serializable so it can be carried to a remote receiver.
    /// </summary>
    [Serializable]
    public class ConfEventArgs : EventArgs
    {
        private IWDObjectProperties m_OldProps;
        private IWDObjectProperties m_NewProps;

        public ConfEventArgs(IWDObjectProperties oldProps, IWDObjectProperties newProps)
        {
            m_OldProps = oldProps;
            m_NewProps = newProps;
        }

        public IWDObjectProperties OldProps
        {
            get { return m_OldProps; }
        }

        public IWDObjectProperties NewProps
        {
            get { return m_NewProps; }
        }
    }
}
