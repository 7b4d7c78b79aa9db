/*
 * Message derived from MBaseMessage that carries a single string, MessageType, set at construction
 * and changeable later. Clone builds a copy through the copy constructor, which passes the source
 * to the base copy constructor and takes over the same string.
 */
using System;

using Brimeto.IS.Base.Notifier;
using Brimeto.IS.Base.Messages;

namespace Brimeto.IS.Base
{
    /// <summary>
	/// Summary description for MReceiverShowMsgBox.
	/// </summary>
	[Serializable]
	public class MReceiverShowMsgBox : MBaseMessage
	{
        #region Private Members

        private string m_MessageType; 

        #endregion Private Members

        public MReceiverShowMsgBox( string msgType) : base()       
        {
            m_MessageType = msgType;
        }
        /// <summary>
        /// Reads through the property; strings are immutable, so sharing the value is enough.
        /// </summary>
        public MReceiverShowMsgBox( MReceiverShowMsgBox src) : base( src)
        {
            m_MessageType = src.MessageType;
        }

        #region Get and Set Methods

        public string MessageType
        {
            get {return (m_MessageType); }
            set { m_MessageType = value; }
        }

        #endregion

        #region CLONEABLE DEFINITION

        // Provide implementation for polymorphic copying
        public override object Clone()
        {
            MReceiverShowMsgBox outMsg = new MReceiverShowMsgBox( this);
            return outMsg;
        }

        #endregion CLONEABLE DEFINITION
	}
}
