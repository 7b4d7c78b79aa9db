using System;
using Brimeto.IS.Base;
using Xunit;

namespace Brimeto.IS.Tests
{
	/// <summary>
	/// Access rights (AccessRights.Granted for the current access level).
	/// </summary>
	public class AccessRightsTests
	{
		[Fact]
		public void LowerLevelLosesRightsOfHigherLevels()
		{
			// CurrentLevel is static and shared, so the test puts back the previous level even
			// when an assertion fails.
			int previous = AccessRights.CurrentLevel;
			try
			{
				AccessRights.CurrentLevel = 2;
				Assert.True(AccessRights.Granted(AccessRight.InsertModules));
				Assert.False(AccessRights.Granted(AccessRight.MoveModules));
				AccessRights.CurrentLevel = 4;
				Assert.True(AccessRights.Granted(AccessRight.ViewHiddenViews));
			}
			finally
			{
				AccessRights.CurrentLevel = previous;
			}
		}

		[Theory]
		[InlineData(AccessRight.None, 1, true)]
		[InlineData(AccessRight.AcknowledgeAlarm, 1, false)]
		[InlineData(AccessRight.ChangeAllLogins, 3, true)]
		[InlineData(AccessRight.ChangeHiddenProperties, 3, false)]
		[InlineData(AccessRight.ChangeSystemProperties, 2, true)]    // level 2 outside the Mimic product
		public void RightIsGrantedFromItsLevelUp(AccessRight right, int level, bool granted)
		{
			int previous = AccessRights.CurrentLevel;
			try
			{
				AccessRights.CurrentLevel = level;
				Assert.Equal(granted, AccessRights.Granted(right));
			}
			finally
			{
				AccessRights.CurrentLevel = previous;
			}
		}

		/// <summary>
		/// Setting 0 or 5 must not throw, or the test fails before its assertion; only Granted
		/// rejects the level.
		/// </summary>
		[Theory]
		[InlineData(0)]
		[InlineData(5)]
		public void LevelOutsideOneToFourThrows(int level)
		{
			int previous = AccessRights.CurrentLevel;
			try
			{
				AccessRights.CurrentLevel = level;
				Assert.Throws<ArgumentException>(() => AccessRights.Granted(AccessRight.None));
			}
			finally
			{
				AccessRights.CurrentLevel = previous;
			}
		}
	}
}
