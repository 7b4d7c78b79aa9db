/*
 * Read-only bar chart settings: width, height, reduction start and end strings, chart type and
 * background colour, on top of the triggered image contracts.
 */
using System.Drawing;

namespace Brimeto.IS.Reporting
{
	/// <summary>
	/// Summary description for IBarChart.
	/// </summary>
	public interface IBarChart : ITriggeredImage, IImage, IReportTypeElement
	{
		int Width
		{
			get;
		}   
		
		int Height
		{
			get;
		}
		
		string StartRed
		{
			get;
		}

		string EndRed
		{
			get;
		}
		
		string TypeBarChart
		{
			get;	
		}		
		
		System.Drawing.Color BGColor
		{
			get;
		}
	}
}
