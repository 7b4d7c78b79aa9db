/*
 * Holds a fixed set of group names as static read-only strings. Log producers pass one of them as
 * an item's group; the bandwidth test, for example, passes Group_Framework. Each value is plain
 * text that is stored as given.
 */
namespace Brimeto.IS.Logging
{
	public class Groups
	{
		public static readonly string Group_Framework = "Framework";
		public static readonly string Group_NavigationInfo = "NavigationInfo";
		public static readonly string Group_Reporting = "Reporting";
		public static readonly string Group_Tools = "Tools";
		public static readonly string Group_Validation = "Validation";
		public static readonly string Group_Decoder = "Decoder";
		public static readonly string Group_Communication = "Communication";
		public static readonly string Group_Receiver = "Receiver";
		public static readonly string Group_Storage = "Storage";
		public static readonly string Group_Processing = "Processing";
		public static readonly string Group_PostProcessing = "PostProcessing";
		public static readonly string Group_RealtimeOutput = "RealtimeOutput";
		public static readonly string Group_All = "All";
		/// <summary>
		/// This is the only value here that contains spaces, and it is spelled differently from its
		/// field name.
		/// </summary>
		public static readonly string Group_SameAsParent = "Same as Parent";
		public static readonly string Group_Product = "Product";
	}
}
