/*
 * Shared enumerations for the base layer: access rights, activation state, alarm levels and chart
 * time spans. It also declares the callback signature used when a central controller starts, which
 * receives that controller's Identity.
 */
namespace Brimeto.IS.Base
{
	public enum AccessRight
	{
		/// <summary>
		/// None is -1, so it lies outside the zero-based run of real rights that starts at
		/// OpenTemplateCollectionViews.
		/// </summary>
		None = -1,
		OpenTemplateCollectionViews = 0,
		ChangeModuleProperties,
		ChangeSystemProperties,
		ChangeConfiguration,
		InsertModules,
		RemoveModules,
		MoveModules,
		CopyModules,
		MultiSelectTreeView,
		ServicesInTreeView,
		ViewHiddenViews,
		ChangeHiddenProperties,
		ChangeAllLogins,
		AcknowledgeAlarm
	}

	public enum ActivationFlag
	{
		Active = 0,
		Lost
	}

	public enum AlarmLevel 
	{
		Information = 0,
        Warning = 1,
        Alert = 2,
        /// <summary>
        /// Unset is declared last but is -1, so it sorts below Information in numeric comparisons.
        /// </summary>
        Unset = -1
	}

    public enum ChartTimeSpan
    {
        Min1,
        Min5,
        Min30,
        H1,
        H2,
        H5,
        H12,
        D1,
        D3,
        D7,
        D14,
        M1,
        M2,
        M6,
        Y1,
        Y2
    }

    public delegate void CentralControllerStartedEventHandler(Identity ccIdent);
}
