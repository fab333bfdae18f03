/*
 * Decides whether a scheduled item is active at a given moment. Either the moment falls inside one
 * inclusive date-time period, or it falls on a chosen weekday, inside an optional daily time
 * window. Type picks the rule. ActiveWeekDays is a bitmask that the weekday properties read and
 * write. StartDateTime and EndDateTime hold the bounds, which StartDate, EndDate, StartTime and
 * EndTime split into date and time-of-day parts. IsActive is the entry point and dispatches on
 * Type to one of the two protected checks.
 */
using BRARETEC.Foundation.Media;
using System;
using System.Runtime.Serialization;

namespace BRARETEC.Foundation.Core
{
    [DataContract]
    public class Schedule
    {
        #region Constructors

        /// <summary>
        /// A new schedule gets a fresh Id, the Unknown type that IsActive reports as inactive, and
        /// the all-day flag. Both bounds stay at DateTime.MinValue until they are assigned.
        /// </summary>
        public Schedule()
        {
            m_Id = Guid.NewGuid();
            m_type = ContentScheduleType.Unknown;
            m_allDayEvent = true;
        }

        /// <summary>
        /// Copies the Id as well, so the copy and its source share one identity. scheduleCopy must
        /// not be null, since its members are read directly.
        /// </summary>
        public Schedule(Schedule scheduleCopy)
        {
            m_Id = scheduleCopy.m_Id;
            m_type = scheduleCopy.Type;
            m_allDayEvent = scheduleCopy.IsAllDayEvent;
            m_startDateTime = scheduleCopy.StartDateTime;
            m_endDateTime = scheduleCopy.EndDateTime;
            m_activeWeekDays = scheduleCopy.ActiveWeekDays;
        }

        #endregion

        #region DataMembers

        /// <summary>
        /// This field has no DataMember attribute, so it is not carried through data-contract
        /// serialization.
        /// </summary>
        private Guid m_Id;

        private ContentScheduleType m_type;
        [DataMember]
        public ContentScheduleType Type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        /// <summary>
        /// Bit 0 is Monday, up to bit 6 for Sunday. For example, Monday, Wednesday and Friday give
        /// 1 + 4 + 16 = 21. The weekday properties never read bits above 6.
        /// </summary>
        private int m_activeWeekDays;
        [DataMember]
        public int ActiveWeekDays
        {
            get { return m_activeWeekDays; }
            set {m_activeWeekDays = value;}
        }

        private bool m_allDayEvent;
        [DataMember]
        public bool IsAllDayEvent
        {
            get { return m_allDayEvent; }
            set { m_allDayEvent = value; }
        }

        private DateTime m_startDateTime;
        [DataMember]
        public DateTime StartDateTime
        {
            get { return m_startDateTime; }
            set { m_startDateTime = value; }
        }

        private DateTime m_endDateTime;
        [DataMember]
        public DateTime EndDateTime
        {
            get { return m_endDateTime; }
            set { m_endDateTime = value; }
        }

        public DateTime StartDate
        {
            // The getter drops the time of day. The setter keeps the current hour, minute and
            // second but not milliseconds, and the rebuilt value has DateTimeKind.Unspecified.
            get { return new DateTime(StartDateTime.Year, StartDateTime.Month, StartDateTime.Day); }
            set { StartDateTime = new DateTime(value.Year, value.Month, value.Day, StartDateTime.Hour, StartDateTime.Minute, StartDateTime.Second); }
        }

        public DateTime EndDate
        {
            get { return new DateTime(EndDateTime.Year, EndDateTime.Month, EndDateTime.Day); }
            set { EndDateTime = new DateTime(value.Year, value.Month, value.Day, EndDateTime.Hour, EndDateTime.Minute, EndDateTime.Second); }
        }

        public TimeSpan StartTime
        {
            // Only hours, minutes and seconds are used. Setting a TimeSpan of 1 day 2 hours gives
            // 02:00, because its Days part is ignored.
            get { return new TimeSpan(StartDateTime.Hour, StartDateTime.Minute, StartDateTime.Second); }
            set { StartDateTime = new DateTime(StartDateTime.Year, StartDateTime.Month, StartDateTime.Day, value.Hours, value.Minutes, value.Seconds); }
        }

        public TimeSpan EndTime
        {
            get { return new TimeSpan(EndDateTime.Hour, EndDateTime.Minute, EndDateTime.Second); }
            set { EndDateTime = new DateTime(EndDateTime.Year, EndDateTime.Month, EndDateTime.Day, value.Hours, value.Minutes, value.Seconds); }
        }

        #endregion

        #region ActiveWeek days

        public bool IsMonday
        {
            // Each weekday property tests or flips only its own bit. Setting IsMonday to true on
            // 20 gives 21, and setting it to false on 21 gives 20.
            get { return (m_activeWeekDays & (1<<0)) == (1<<0); }
            set
            {
                if ( value )
                    m_activeWeekDays |= (1<<0);
                else
                    m_activeWeekDays &= ~(1<<0);
            }
        }

        public bool IsTuesday
        {
            get { return (m_activeWeekDays & (1<<1)) == (1<<1); }
            set
            {
                if ( value )
                    m_activeWeekDays |= (1<<1);
                else
                    m_activeWeekDays &= ~(1<<1);
            }
        }

        public bool IsWednesday
        {
            get { return (m_activeWeekDays & (1<<2)) == (1<<2); }
            set
            {
                if ( value )
                    m_activeWeekDays |= (1<<2);
                else
                    m_activeWeekDays &= ~(1<<2);
            }
        }

        public bool IsThursday
        {
            get { return (m_activeWeekDays & (1<<3)) == (1<<3); }
            set
            {
                if ( value )
                    m_activeWeekDays |= (1<<3);
                else
                    m_activeWeekDays &= ~(1<<3);
            }
        }

        public bool IsFriday
        {
            get { return (m_activeWeekDays & (1<<4)) == (1<<4); }
            set
            {
                if ( value )
                    m_activeWeekDays |= (1<<4);
                else
                    m_activeWeekDays &= ~(1<<4);
            }
        }

        public bool IsSaturday
        {
            get { return (m_activeWeekDays & (1<<5)) == (1<<5); }
            set
            {
                if ( value )
                    m_activeWeekDays |= (1<<5);
                else
                    m_activeWeekDays &= ~(1<<5);
            }
        }

        public bool IsSunday
        {
            get { return (m_activeWeekDays & (1<<6)) == (1<<6); }
            set
            {
                if ( value )
                    m_activeWeekDays |= (1<<6);
                else
                    m_activeWeekDays &= ~(1<<6);
            }
        }


        #endregion

        #region Public Methods

        private static readonly TimeSpan MinGapTime = TimeSpan.FromHours(1);

        public bool IsActive(DateTime currentDate)
        {
            // Starts as true, so any type value the switch does not list counts as active.
            bool isActive = true;

            switch ( m_type )
            {
                case ContentScheduleType.ByPeriod:
                    isActive = IsActiveByPeriod(currentDate);
                    break;
                case ContentScheduleType.ByWeek:
                    isActive = IsActiveByWeek(currentDate);
                    break;
                case ContentScheduleType.Unknown:
                    isActive = false;
                    break;
            }

            return isActive;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Checks Type again, so a direct call on a schedule that is not weekly returns false.
        /// DayOfWeek numbers Sunday as 0 while the mask keeps Sunday in bit 6, so the switch maps
        /// each day by name instead of shifting by the day number.
        /// </summary>
        protected bool IsActiveByWeek(DateTime currentDate)
        {
            bool isActive = false;

            if ( Type == ContentScheduleType.ByWeek )
            {
                // Works to the second only: at 18:00:00.900 with an EndTime of 18:00:00, the
                // current time compares equal and counts as inside the window.
                TimeSpan current = new TimeSpan(currentDate.Hour, currentDate.Minute, currentDate.Second); ;
                
                switch ( currentDate.DayOfWeek )
                {
                    case (DayOfWeek.Sunday):
                        isActive = IsSunday;
                        break;
                    case (DayOfWeek.Monday):
                        isActive = IsMonday;
                        break;
                    case (DayOfWeek.Tuesday):
                        isActive = IsTuesday;
                        break;
                    case (DayOfWeek.Wednesday):
                        isActive = IsWednesday;
                        break;
                    case (DayOfWeek.Thursday):
                        isActive = IsThursday;
                        break;
                    case (DayOfWeek.Friday):
                        isActive = IsFriday;
                        break;
                    case (DayOfWeek.Saturday):
                        isActive = IsSaturday;
                        break;
                }

                // Both ends of the window are inclusive and only the time of day is compared, so a
                // window does not wrap past midnight. With 22:00 to 02:00, 23:00 fails the upper
                // bound and is inactive.
                if ( isActive )
                {
                    if ( IsAllDayEvent )
                        isActive = true;
                    else if ( current >= StartTime && current <= EndTime )
                        isActive = true;
                    else
                        isActive = false;
                }
            }

            return isActive;
        }

        /// <summary>
        /// Compares the full date and time, inclusive at both ends. CompareTo works on ticks and
        /// ignores DateTimeKind, so local and UTC values are compared exactly as they are stored.
        /// </summary>
        protected bool IsActiveByPeriod(DateTime currentDate)
        {
            bool isActive = false;

            if ( Type == ContentScheduleType.ByPeriod )
            {
                if ( currentDate.CompareTo(StartDateTime) >= 0 && currentDate.CompareTo(EndDateTime) <= 0 )
                {
                    isActive = true;
                }
            }

            return isActive;
        }

        #endregion
    }
}
