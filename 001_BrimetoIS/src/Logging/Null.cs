/*
 * Provides a value type whose Value property returns a new default instance.
 */
using System;


namespace Brimeto.IS.Logging
{
	[Serializable]
	public struct Null
	{
		public static Null Value { get { return new Null(); } }
	}
}
