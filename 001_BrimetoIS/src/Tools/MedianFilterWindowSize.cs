/*
 * Median filter window sizes, each member valued as its length: 3 or 5.
 */
using Brimeto.IS.Base.Charts.Data;

namespace Brimeto.IS.Tools
{
	public enum MedianFilterWindowSize
	{
		W3=3,
		W5=5
	}

}
