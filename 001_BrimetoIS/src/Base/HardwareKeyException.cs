using System; 
	namespace Brimeto.IS.Base {

		/// <summary>
		/// Exception that can be thrown in case a ISKey type is not found or has a wrong value
		/// </summary>
		public class HardwareKeyException : System.Exception	{
			public int Type {
				get {
					return m_Type;
				}
			}

			/// <summary>
			/// The base exception message is not set; the failing key type is available only
			/// through Type.
			/// </summary>
			public HardwareKeyException(int type)	{
				m_Type = type;
			}//end: constructor

			protected int m_Type;
		} 
} //namespace Brimeto.IS.Base
