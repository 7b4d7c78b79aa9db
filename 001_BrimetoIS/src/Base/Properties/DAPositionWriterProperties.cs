/*
 * Holds retention settings for a position writer: how many hours data are kept unreduced and at
 * each of two reduction periods, and the length of those periods in seconds. Read loads each
 * setting from an IPropertyKey, falls back to the current value, and writes all five back.
 * CopyFrom and the copy constructor copy the settings between instances.
 */
using System;

namespace Brimeto.IS.Base.Properties
{
    [Serializable()]
    public class DAPositionWriterProperties : PropertiesBase
    {
        /// <summary>
        /// The setters are protected, so outside a subclass these values change only through Read
        /// or CopyFrom.
        /// </summary>
        public int LifeTimeHoursUnreduced { get { return m_LifeTimeHoursUnreduced; } protected set { m_LifeTimeHoursUnreduced = value; } }
        public int LifeTimeHoursReducedSmallPeriod { get { return m_LifeTimeHoursReducedSmallPeriod; } protected set { m_LifeTimeHoursReducedSmallPeriod = value; } }
        public int LifeTimeHoursReducedLargePeriod { get { return m_LifeTimeHoursReducedLargePeriod; } protected set { m_LifeTimeHoursReducedLargePeriod = value; } }
        public int SmallReductionPeriodSeconds { get { return m_SmallReductionPeriodSeconds; } protected set { m_SmallReductionPeriodSeconds = value; } }
        public int LargeReductionPeriodSeconds { get { return m_LargeReductionPeriodSeconds; } protected set { m_LargeReductionPeriodSeconds = value; } }

        int m_LifeTimeHoursUnreduced = 168; // 1 week.
        /// <summary>
        /// 2016 hours is 12 weeks of 168 hours.
        /// </summary>
        int m_LifeTimeHoursReducedSmallPeriod = 2016; // 3 months.
        /// <summary>
        /// 17544 hours is 731 days of 24 hours.
        /// </summary>
        int m_LifeTimeHoursReducedLargePeriod = 17544; // 2 years.
        int m_SmallReductionPeriodSeconds = 60; // 1 minute.
        int m_LargeReductionPeriodSeconds = 3600; // 1 hour.

        public DAPositionWriterProperties(String name)
            : base(name)
        {
        }
        /// <summary>
        /// base(eProp.Name) sets only the name. CopyFrom then copies the base state and all five
        /// settings.
        /// </summary>
        public DAPositionWriterProperties(DAPositionWriterProperties eProp)
            : base(eProp.Name)
        {
            CopyFrom(eProp);
        }

        public override void CopyFrom(IProperties source)
        {
            base.CopyFrom(source);
            // Throws InvalidCastException if source is another IProperties type, and base.CopyFrom
            // has already run by then.
            DAPositionWriterProperties Src = (DAPositionWriterProperties)source;

            m_LifeTimeHoursUnreduced = Src.m_LifeTimeHoursUnreduced;
            m_LifeTimeHoursReducedSmallPeriod = Src.m_LifeTimeHoursReducedSmallPeriod;
            m_LifeTimeHoursReducedLargePeriod = Src.m_LifeTimeHoursReducedLargePeriod;
            m_SmallReductionPeriodSeconds = Src.m_SmallReductionPeriodSeconds;
            m_LargeReductionPeriodSeconds = Src.m_LargeReductionPeriodSeconds;
        }

        public override Object Clone()
        {
            return new DAPositionWriterProperties(this);
        }

        public override void Read(IPropertyKey key)
        {
            base.Read(key);
            // The current value is the fallback, so a missing entry keeps the default from the
            // field initializer or from an earlier Read.
            m_LifeTimeHoursUnreduced = (int)key.Read("LifeTimeHoursUnreduced", m_LifeTimeHoursUnreduced);
            m_LifeTimeHoursReducedSmallPeriod = (int)key.Read("LifeTimeHoursReducedSmallPeriod", m_LifeTimeHoursReducedSmallPeriod);
            m_LifeTimeHoursReducedLargePeriod = (int)key.Read("LifeTimeHoursReducedLargePeriod", m_LifeTimeHoursReducedLargePeriod);
            m_SmallReductionPeriodSeconds = (int)key.Read("SmallReductionPeriodSeconds", m_SmallReductionPeriodSeconds);
            m_LargeReductionPeriodSeconds = (int)key.Read("LargeReductionPeriodSeconds", m_LargeReductionPeriodSeconds);
            // Writing each value back right after reading it puts every setting into the key, so
            // after the first Read any missing entries appear with their defaults.
            key.Write("LifeTimeHoursUnreduced", m_LifeTimeHoursUnreduced);
            key.Write("LifeTimeHoursReducedSmallPeriod", m_LifeTimeHoursReducedSmallPeriod);
            key.Write("LifeTimeHoursReducedLargePeriod", m_LifeTimeHoursReducedLargePeriod);
            key.Write("SmallReductionPeriodSeconds", m_SmallReductionPeriodSeconds);
            key.Write("LargeReductionPeriodSeconds", m_LargeReductionPeriodSeconds);
        }

        public override void Write(IPropertyKey key)
        {
            // Writes only the base state; the five settings reach the key through Read, not here.
            base.Write(key);
        }
    }
}
