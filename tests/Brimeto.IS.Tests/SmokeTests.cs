/*
 * Checks that the geofencing area looked up by Germany's number is the same Germany instance.
 */
using Xunit;

namespace Brimeto.IS.Tests
{
	public class SmokeTests
	{
		[Fact]
		public void GeofencingAreaByNumber()
		{
			Assert.Same(Brimeto.IS.GlobalStringTables.GeofencingAreas.Germany, Brimeto.IS.GlobalStringTables.AssemblyContext.GetGeofencingArea((int)Brimeto.IS.GlobalStringTables.GeofencingAreas.AreaStatic.Germany));
		}
	}
}
