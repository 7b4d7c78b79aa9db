/*
 * Small enumerations for time units, copy or move actions, alarm values and alarm acknowledgement
 * actions, each numbered from zero.
 */
using System;
using Brimeto.IS.Base.Messages;
using Brimeto.IS.Base.Notifier;

namespace Brimeto.IS.Base.Messages
{
	public enum OptionTimeUnit
	{
		SEC, MIN, HOUR
	}

	public enum TimeUnit
	{
		S, M, H
	}

	public enum Action
	{
		Copy, Move
	}

	public enum AlarmValue
	{
		On, Off, Event
	}

	public enum AlarmAcknowledgementAction
	{
		None, AckOnly, Comment
	}
}
