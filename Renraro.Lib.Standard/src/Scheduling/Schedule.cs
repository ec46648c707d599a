/*
 * Holds one run schedule as a set of public fields, and only the fields that belong to the chosen
 * Frequency carry meaning. Every instance starts disabled through the private constructor. It is
 * then filled by the Create/Init factories, by XML loading or by Clone, and all of these go
 * through init, which assigns every field and copies the lists. Validate checks that the fields
 * the frequency needs are present, and ToEnglishDescription relies on it. AsXElement and
 * initFromXElement form a round trip in which a monthly schedule stores its MonthlySchedulingKind
 * name in place of the frequency. Next run times are handed to ScheduleCalculator on each read.
 */
using Renraro.Localization;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using TimeZoneConverter;

namespace Renraro.Scheduling
{
    /// <summary>
    /// Mutable schedule whose fields are public, so callers can change them after creation;
    /// NextDate, NextDates, AsXElement and ToEnglishDescription all read the current field values.
    /// </summary>
    public class Schedule : ICloneable
    {
        #region Properties

        /// <summary>
        /// Validate checks this before it looks at the frequency, so even a None schedule without a
        /// start time reports the missing start time rather than the missing frequency.
        /// </summary>
        public DateTimeOffset? StartTime { get; set; }
		
		/// <summary>
		/// When setting this property, you must also set <see cref="MonthlySchedulingKind"/>.
		/// </summary>
        public Frequency Frequency;
		
        /// <summary>
        /// Consulted only when Frequency is Monthly: None makes Validate throw, MonthlyDay uses
        /// RunOnlyOnDaysOfMonths, and MonthlyWeekday uses RunOnlyOnWeekdayOccurrences plus
        /// RunOnlyOnDaysOfWeekInMonth. The non-monthly Init methods reset it to None.
        /// </summary>
        public MonthlySchedulingKind MonthlySchedulingKind;
        /// <summary>
        /// Each RecurEvery field belongs to one frequency (Secondly, Minutely, Hourly, Daily,
        /// Weekly) and must be at least 1 for that frequency to validate; in XML all of them share
        /// the single RecurEvery element.
        /// </summary>
        public int? RecurEveryXSeconds;
        public int? RecurEveryXMinutes;
        /// <summary>
        /// Each RunFrom/RunTo pair must be both set or both null. Both pairs are written as RunFrom
        /// and RunTo elements, and on load the frequency decides which pair receives them.
        /// </summary>
        public TimeSpan? MinutelyRunFrom;
        public TimeSpan? MinutelyRunTo;
        public int? RecurEveryXHours;
        public TimeSpan? HourlyRunFrom;
        public TimeSpan? HourlyRunTo;
        public int? RecurEveryXDays;
        public int? RecurEveryXWeeks;
        /// <summary>
        /// Days used by Weekly schedules; Validate requires at least one entry.
        /// </summary>
        public List<DayOfWeek> RunOnlyOnDaysOfWeek;
        public List<MonthOfYear> RunOnlyInMonthsOfYear; /* Applies to both MonthlyDay and MonthlyWeekday */
        /// <summary>
        /// Day numbers used by MonthlyDay; they are parsed with int.Parse on load, so non-numeric
        /// stored text fails the whole load.
        /// </summary>
        public List<int> RunOnlyOnDaysOfMonths;
        /// <summary>
        /// Used together with RunOnlyOnDaysOfWeekInMonth by MonthlyWeekday, and each needs at least
        /// one entry.
        /// </summary>
        public List<WeekdayOccurrence> RunOnlyOnWeekdayOccurrences;
        /// <summary>
        /// Shares the DaysOfWeek XML element name with RunOnlyOnDaysOfWeek; on load the frequency
        /// decides which of the two lists is filled.
        /// </summary>
        public List<DayOfWeek> RunOnlyOnDaysOfWeekInMonth;
        public TimeZoneInfo TimeZone { get; set; } // Cannot be a timspan value, because of DST issues when defining startdate

        /// <summary>
        /// Builds a new NextDatesEnumerableForSchedule around this instance on every read; nothing
        /// is cached here.
        /// </summary>
        public NextDatesEnumerableForSchedule NextDates => new NextDatesEnumerableForSchedule(this);

        /// <summary>
        /// Creates a new ScheduleCalculator on each read and passes null to CalculateNextRunTime,
        /// so the result reflects the fields at the moment of reading and repeated reads repeat the
        /// calculation.
        /// </summary>
        public DateTime? NextDate => new ScheduleCalculator(this).CalculateNextRunTime(null);

        #endregion

        #region Constructors
        /// <summary>
        /// Private, so instances come only from the static factories, the XML parsers and Clone.
        /// Each starts disabled (Frequency None, TimeZone UTC, every other field null) until an
        /// Init method overwrites it.
        /// </summary>
        private Schedule()
        {
            InitDisabledSchedule();
        }

        /// <summary>
        /// Sole place that assigns every field, so any Init method replaces the previous
        /// configuration fully instead of merging with it. A null time zone becomes UTC, and each
        /// non-null list is copied, which keeps the schedule's lists independent of the caller's
        /// lists and of the source schedule in Clone.
        /// </summary>
        void init (
            DateTimeOffset? startTime,
            TimeZoneInfo timeZone,
            Frequency frequency,
            MonthlySchedulingKind monthlySchedulingKind,
            int? recurEveryXSeconds,
            int? recurEveryXMinutes,
            TimeSpan? minutelyRunFrom,
            TimeSpan? minutelyRunTo,
            int? recurEveryXHours,
            TimeSpan? hourlyRunFrom,
            TimeSpan? hourlyRunTo,
            int? recurEveryXDays,
            int? recurEveryXWeeks,
            List<DayOfWeek> runOnlyOnDaysOfWeek,
            List<MonthOfYear> runOnlyInMonthsOfYear,
            List<int> runOnlyOnDaysOfMonths,
            List<WeekdayOccurrence> runOnlyOnWeekdayOccurrences,
            List<DayOfWeek> runOnlyOnDaysOfWeekInMonth
            )
        {
            StartTime = startTime;
            TimeZone = timeZone ?? TimeZoneInfo.Utc;

            this.Frequency = frequency;
            RecurEveryXSeconds = recurEveryXSeconds;
            RecurEveryXMinutes = recurEveryXMinutes;
            MinutelyRunFrom = minutelyRunFrom;
            MinutelyRunTo = minutelyRunTo;
            RecurEveryXHours = recurEveryXHours;
            HourlyRunFrom = hourlyRunFrom;
            HourlyRunTo = hourlyRunTo;
            RecurEveryXDays = recurEveryXDays;
            RecurEveryXWeeks = recurEveryXWeeks;
            RunOnlyOnDaysOfWeek = runOnlyOnDaysOfWeek != null ? new List<DayOfWeek>(runOnlyOnDaysOfWeek) : null;
            this.MonthlySchedulingKind = monthlySchedulingKind;
            RunOnlyInMonthsOfYear = runOnlyInMonthsOfYear != null ? new List<MonthOfYear>(runOnlyInMonthsOfYear) : null;
            RunOnlyOnDaysOfMonths = runOnlyOnDaysOfMonths != null ? new List<int>(runOnlyOnDaysOfMonths) : null;
            RunOnlyOnWeekdayOccurrences = runOnlyOnWeekdayOccurrences != null ? new List<WeekdayOccurrence>(runOnlyOnWeekdayOccurrences) : null;
            RunOnlyOnDaysOfWeekInMonth = runOnlyOnDaysOfWeekInMonth != null ? new List<DayOfWeek>(runOnlyOnDaysOfWeekInMonth) : null;
        }
        
        #endregion

        #region Validation
        /// <summary>
        /// Checks only the fields the current Frequency uses and throws TaskValidationException
        /// with a localized message for the first problem found. Fields that belong to other
        /// frequencies are ignored, and the method returns normally when nothing is missing.
        /// </summary>
        public void Validate()
        {
            if (!StartTime.HasValue)            
                throw new TaskValidationException(LOC.TEXT(LOC.ID.Schedule_ScheduleMustHaveAStartTimeSupplied));

            switch (Frequency)
            {
                case Frequency.None:
                    throw new TaskValidationException(LOC.TEXT(LOC.ID.Schedule_ScheduleMustHaveItsFrequencySet));
                case Frequency.Once:
                    break;
                case Frequency.Secondly:
                    // Null and values below 1 are both rejected, and the same pattern holds for
                    // every RecurEvery check below: RecurEveryXSeconds = 0 throws while 1 passes.
                    if (!RecurEveryXSeconds.HasValue || RecurEveryXSeconds < 1)
                        throw new TaskValidationException(LOC.TEXT(LOC.ID.Schedule_WhenUsingSecondlyTheRecurEveryXSecondsMustBeSetToANumberGreaterThanOrEqualTo1));
                    break;
                case Frequency.Minutely:
                    if (!RecurEveryXMinutes.HasValue || RecurEveryXMinutes < 1)
                        throw new TaskValidationException(LOC.TEXT(LOC.ID.Schedule_WhenUsingMinutelyTheRecurEveryXMinutesMustBeSetToANumberGreaterThanOrEqualTo1));
                    // Exclusive-or test on the window ends: a start of 08:00 with no end throws,
                    // while both null or both set pass.
                    if ((MinutelyRunFrom.HasValue && !MinutelyRunTo.HasValue) || (!MinutelyRunFrom.HasValue && MinutelyRunTo.HasValue))
                        throw new TaskValidationException(LOC.TEXT(LOC.ID.Schedule_WhenAssigningOnlyRunFromTheOnlyRunToMustAlsoBeAssignedAndViceVersa));
                    break;
                case Frequency.Hourly:
                    if (!RecurEveryXHours.HasValue || RecurEveryXHours < 1)
                        throw new TaskValidationException(LOC.TEXT(LOC.ID.Schedule_WhenUsingHourlyTheRecurEveryXHoursMustbeSetToANumberGreaterThanOrEqualTo1));
                    if ((HourlyRunFrom.HasValue && !HourlyRunTo.HasValue) || (!HourlyRunFrom.HasValue && HourlyRunTo.HasValue))
                        throw new TaskValidationException(LOC.TEXT(LOC.ID.Schedule_WhenAssigningOnlyRunFromTheOnlyRunToMustAlsoBeAssignedAndViceVersa));
                    break;
                case Frequency.Daily:
                    if (!RecurEveryXDays.HasValue || RecurEveryXDays < 1)
                        throw new TaskValidationException(LOC.TEXT(LOC.ID.Schedule_WhenUsingDailyTheRecurEveryXDaysMustBeSetToANumberGreaterThanOrEqualTo1));
                    break;
                case Frequency.Weekly:
                    if (!RecurEveryXWeeks.HasValue || RecurEveryXWeeks < 1)
                        throw new TaskValidationException(LOC.TEXT(LOC.ID.Schedule_WhenUsingWeeklyTheRecurEveryXWeeksMustBeSetToANumberGreaterThanOrEqualTo1));
                    if (RunOnlyOnDaysOfWeek == null || RunOnlyOnDaysOfWeek.Count == 0)
                        throw new TaskValidationException(LOC.TEXT(LOC.ID.Schedule_WhenUsingWeeklyYouMustSpecifyAtLeastOneDayOfTheWeekThatItMayRun));
                    break;
                case Frequency.Monthly:
                    // The month list is required for both monthly kinds and is checked before the
                    // kind itself is examined.
                    if (RunOnlyInMonthsOfYear == null || RunOnlyInMonthsOfYear.Count == 0)
                        throw new TaskValidationException(LOC.TEXT(LOC.ID.Schedule_WhenUsingMonthlyYouMustSpecifyAtLeastOneMonthToRun));

                    switch (MonthlySchedulingKind)
                    {
                        case MonthlySchedulingKind.None:
                            throw new TaskValidationException(LOC.TEXT(LOC.ID.Schedule_WhenUsingMonthlyItMustBeChosenWhetherToRunOnDaysOrDaysOfWeek));
                        case MonthlySchedulingKind.MonthlyDay:
                            if (RunOnlyOnDaysOfMonths == null || RunOnlyOnDaysOfMonths.Count == 0)
                                throw new TaskValidationException(LOC.TEXT(LOC.ID.Schedule_WhenUsingDaysOfMonthYouMustSupplyAtLeastOneDayOfAMonthToRun));
                            break;
                        case MonthlySchedulingKind.MonthlyWeekday:
                            if (RunOnlyOnWeekdayOccurrences == null || RunOnlyOnWeekdayOccurrences.Count == 0)
                                throw new TaskValidationException(LOC.TEXT(LOC.ID.Schedule_WhenUsingWeekdaysOfMonthYouMustSupplyAtLeastOneDayOccurrence));
                            if (RunOnlyOnDaysOfWeekInMonth == null || RunOnlyOnDaysOfWeekInMonth.Count == 0)
                                throw new TaskValidationException(LOC.TEXT(LOC.ID.Schedule_WhenUsingWeekdaysOfMonthYouMustSupplyAtLeastOneDayOfTheWeek));
                            break;
                    }
                    break;
                default:
                    // Reached only for Frequency values that the cases above do not handle, such
                    // as an out-of-range integer cast to the enum.
                    throw new TaskValidationException($"Unknown {nameof(Frequency)} {Frequency}");
            }
        }
        #endregion
        
        #region From Strings / XElement

        /// <summary>
        /// Contructs a schedule from the form string given
        /// </summary>
        /// <param name="scheduleXmlAsString"></param>
        /// <returns></returns>
        public static Schedule CreateFromString(string scheduleXmlAsString)
        {
            // XElement.Parse throws on malformed XML before initFromXElement runs, so such errors
            // surface as the XML library's exception rather than as TaskSerializationException.
            var s = new Schedule();
            s.initFromXElement(XElement.Parse(scheduleXmlAsString));
            return s;
        }

        /// <summary>
        /// Constructs a schedule from the form element given
        /// </summary>
        /// <param name="xElement"></param>
        /// <returns></returns>
        public static Schedule CreateFromXElement(XElement xElement)
        {
            // Same as CreateFromString but skips the text parsing; failures inside
            // initFromXElement surface as TaskSerializationException.
            var s = new Schedule();
            s.initFromXElement(xElement);
            return s;
        }
        #endregion

        #region Create

        /// <summary>
        /// Creates a disabled schedule
        /// </summary>
        public void InitDisabledSchedule () => init(null, null, Frequency.None, MonthlySchedulingKind.None, null, null, null, null, null, null, null, null, null, null, null, null, null, null);

        /// <summary>
        /// The private constructor already leaves the instance disabled, so no Init call is needed.
        /// </summary>
        public static Schedule CreateDisabledSchedule() => new Schedule();

        /// <summary>
        /// RunOnce-schedule
        /// </summary>
        /// <param name="startTimeUtc"></param>
        /// <param name="timeZone"></param>
        public void InitRunOnceSchedule (DateTime? startTimeUtc, TimeZoneInfo timeZone) => init(startTimeUtc, timeZone, Frequency.Once, MonthlySchedulingKind.None, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
        /// <summary>
        /// Takes the value from TaskHelper.GetFirstUpcomingHour and only relabels its Kind as UTC,
        /// because SpecifyKind does not shift the clock value; the time zone is the machine's local
        /// zone.
        /// </summary>
        public void InitRunOnceSchedule() => InitRunOnceSchedule(DateTime.SpecifyKind(TaskHelper.GetFirstUpcomingHour(), DateTimeKind.Utc), TimeZoneInfo.Local);
        /// <summary>
        /// Like the other factories, this builds a disabled instance and then runs the matching
        /// Init method. The DateTime? argument reaches init as DateTimeOffset? through the implicit
        /// conversion, which gives offset zero only when Kind is UTC; Local or Unspecified values
        /// take the machine's local offset.
        /// </summary>
        public static Schedule CreateRunOnceSchedule(DateTime? startTimeUtc, TimeZoneInfo timeZone)
        {
            var s = new Schedule();
            s.InitRunOnceSchedule(startTimeUtc, timeZone);
            return s;
        }

        /// <summary>
        /// Secondly-schedule
        /// </summary>
        /// <param name="startTimeUtc"></param>
        /// <param name="timeZone"></param>
        /// <param name="recurEveryXSeconds"></param>
        public void InitSecondlySchedule(DateTime? startTimeUtc, TimeZoneInfo timeZone, int recurEveryXSeconds) => init(startTimeUtc, timeZone, Frequency.Secondly, MonthlySchedulingKind.None, recurEveryXSeconds, null, null, null, null, null, null, null, null, null, null, null, null, null);
        /// <summary>
        /// The interval is not range-checked here, so values below 1 are rejected only later by
        /// Validate.
        /// </summary>
        public static Schedule CreateSecondlySchedule(DateTime? startTimeUtc, TimeZoneInfo timeZone, int recurEveryXSeconds)
        {
            var s = new Schedule();
            s.InitSecondlySchedule(startTimeUtc, timeZone, recurEveryXSeconds);
            return s;
        }

        /// <summary>
        /// Minutely-schedule
        /// /// Depending on the local timezone, this method only works for the range [00:00-23:59] on the day specified by startTimeUtc. This has something to do with localtime vs UTC.
        /// </summary>
        /// <param name="startTimeUtc"></param>
        /// <param name="timeZone"></param>
        /// <param name="recurEveryXMinutes"></param>
        /// <param name="runFrom"></param>
        /// <param name="runTo"></param>
        public void InitMinutelySchedule(DateTime? startTimeUtc, TimeZoneInfo timeZone, int recurEveryXMinutes, TimeSpan? runFrom, TimeSpan? runTo) => init(startTimeUtc, timeZone, Frequency.Minutely, MonthlySchedulingKind.None, null, recurEveryXMinutes, runFrom, runTo, null, null, null, null, null, null, null, null, null, null);
        /// <summary>
        /// The run window is stored as given, so passing only one of runFrom and runTo creates a
        /// schedule that Validate later rejects.
        /// </summary>
        public static Schedule CreateMinutelySchedule(DateTime? startTimeUtc, TimeZoneInfo timeZone, int recurEveryXMinutes, TimeSpan? runFrom, TimeSpan? runTo)
        {
            var s = new Schedule();
            s.InitMinutelySchedule(startTimeUtc, timeZone, recurEveryXMinutes, runFrom, runTo);
            return s;
        }

        /// <summary>
        /// Hourly-schedule
        /// /// Depending on the local timezone, this method only works for the range [00:00-23:59] on the day specified by startTimeUtc. This has something to do with localtime vs UTC.
        /// </summary>
        /// <param name="startTimeUtc"></param>
        /// <param name="timeZone"></param>
        /// <param name="recurEveryXHours"></param>
        /// <param name="runFrom"></param>
        /// <param name="runTo"></param>
        public void InitHourlySchedule(DateTime? startTimeUtc, TimeZoneInfo timeZone, int recurEveryXHours, TimeSpan? runFrom, TimeSpan? runTo) => init(startTimeUtc, timeZone, Frequency.Hourly, MonthlySchedulingKind.None, null, null, null, null, recurEveryXHours, runFrom, runTo, null, null, null, null, null, null, null);
        /// <summary>
        /// Follows the same storage rules as the minutely factory, but the interval goes to
        /// RecurEveryXHours and the window goes to the Hourly pair.
        /// </summary>
        public static Schedule CreateHourlySchedule(DateTime? startTimeUtc, TimeZoneInfo timeZone, int recurEveryXHours, TimeSpan? runFrom, TimeSpan? runTo)
        {
            var s = new Schedule();
            s.InitHourlySchedule(startTimeUtc, timeZone, recurEveryXHours, runFrom, runTo);
            return s;
        }

        /// <summary>
        /// Daily-schedule
        /// </summary>
        /// <param name="startTimeUtc"></param>
        /// <param name="timeZone"></param>
        /// <param name="recurEveryXDays"></param>
        public void InitDailySchedule(DateTime? startTimeUtc, TimeZoneInfo timeZone, int recurEveryXDays) => init(startTimeUtc, timeZone, Frequency.Daily, MonthlySchedulingKind.None, null, null, null, null, null, null, null, recurEveryXDays, null, null, null, null, null, null);
        /// <summary>
        /// Sets only RecurEveryXDays; every weekday and month filter stays null.
        /// </summary>
        public static Schedule CreateDailySchedule(DateTime? startTimeUtc, TimeZoneInfo timeZone, int recurEveryXDays)
        {
            var s = new Schedule();
            s.InitDailySchedule(startTimeUtc, timeZone, recurEveryXDays);
            return s;
        }

        /// <summary>
        /// Weekly-schedule
        /// </summary>
        /// <param name="startTimeUtc"></param>
        /// <param name="timeZone"></param>
        /// <param name="recurEveryXWeeks"></param>
        /// <param name="runOnlyOnDaysOfWeek"></param>
        public void InitWeeklySchedule(DateTime? startTimeUtc, TimeZoneInfo timeZone, int recurEveryXWeeks, List<DayOfWeek> runOnlyOnDaysOfWeek) => init(startTimeUtc, timeZone, Frequency.Weekly, MonthlySchedulingKind.None, null, null, null, null, null, null, null, null, recurEveryXWeeks, runOnlyOnDaysOfWeek, null, null, null, null);
        /// <summary>
        /// init copies the day list, so later edits to the caller's list do not change the
        /// schedule. An empty list is accepted here and rejected by Validate.
        /// </summary>
        public static Schedule CreateWeeklySchedule(DateTime? startTimeUtc, TimeZoneInfo timeZone, int recurEveryXWeeks, List<DayOfWeek> runOnlyOnDaysOfWeek)
        {
            var s = new Schedule();
            s.InitWeeklySchedule(startTimeUtc, timeZone, recurEveryXWeeks, runOnlyOnDaysOfWeek);
            return s;
        }

        /// <summary>
        /// Monthly-schedule running on certain days of the month <see cref="MonthlySchedulingKind.MonthlyDay"/>
        /// </summary>
        /// <param name="startTimeUtc"></param>
        /// <param name="timeZone"></param>
        /// <param name="runOnlyInMonthsOfYear"></param>
        /// <param name="runOnlyOnDaysOfMonths"></param>
        public void InitMonthlySchedule(DateTime? startTimeUtc, TimeZoneInfo timeZone, List<MonthOfYear> runOnlyInMonthsOfYear, List<int> runOnlyOnDaysOfMonths) => init(startTimeUtc, timeZone, Frequency.Monthly, MonthlySchedulingKind.MonthlyDay, null, null, null, null, null, null, null, null, null, null, runOnlyInMonthsOfYear, runOnlyOnDaysOfMonths, null, null);
        /// <summary>
        /// Monthly-schedule running on certain weekdays of the month 
        /// </summary>
        /// <param name="startTimeUtc"></param>
        /// <param name="timeZone"></param>
        /// <param name="runOnlyInMonthsOfYear"></param>
        /// <param name="runOnlyOnWeekdayOccurrences"></param>
        /// <param name="runOnlyOnDaysOfWeekInMonth"></param>
        public void InitMonthlySchedule(DateTime? startTimeUtc, TimeZoneInfo timeZone, List<MonthOfYear> runOnlyInMonthsOfYear, List<WeekdayOccurrence> runOnlyOnWeekdayOccurrences, List<DayOfWeek> runOnlyOnDaysOfWeekInMonth) => init(startTimeUtc, timeZone, Frequency.Monthly, MonthlySchedulingKind.MonthlyWeekday, null, null, null, null, null, null, null, null, null, null, runOnlyInMonthsOfYear, null, runOnlyOnWeekdayOccurrences, runOnlyOnDaysOfWeekInMonth);

        /// <summary>
        /// Monthly-schedule running on certain days of the month <see cref="MonthlySchedulingKind.MonthlyDay"/>
        /// </summary>
        /// <param name="startTimeUtc"></param>
        /// <param name="timeZone"></param>
        /// <param name="runOnlyInMonthsOfYear"></param>
        /// <param name="runOnlyOnDaysOfMonths"></param>
        public static Schedule CreateMonthlySchedule(DateTime? startTimeUtc, TimeZoneInfo timeZone, List<MonthOfYear> runOnlyInMonthsOfYear, List<int> runOnlyOnDaysOfMonths)
        {
            // The overload that takes List<int> fixes the kind to MonthlyDay, while the
            // five-argument overload selects MonthlyWeekday.
            var s = new Schedule();
            s.InitMonthlySchedule(startTimeUtc, timeZone, runOnlyInMonthsOfYear, runOnlyOnDaysOfMonths);
            return s;
        }

        /// <summary>
        /// Monthly-schedule running on certain weekdays of the month <see cref="MonthlySchedulingKind.MonthlyWeekday"/>
        /// </summary>
        /// <param name="startTimeUtc"></param>
        /// <param name="timeZone"></param>
        /// <param name="runOnlyInMonthsOfYear"></param>
        /// <param name="runOnlyOnWeekDayOccurrences"></param>
        /// <param name="runOnlyOnDaysOfWeekInMonth"></param>
        public static Schedule CreateMonthlySchedule(DateTime? startTimeUtc, TimeZoneInfo timeZone, List<MonthOfYear> runOnlyInMonthsOfYear, List<WeekdayOccurrence> runOnlyOnWeekDayOccurrences, List<DayOfWeek> runOnlyOnDaysOfWeekInMonth)
        {
            // Sets MonthlyWeekday and leaves RunOnlyOnDaysOfMonths null.
            var s = new Schedule();
            s.InitMonthlySchedule(startTimeUtc, timeZone, runOnlyInMonthsOfYear, runOnlyOnWeekDayOccurrences, runOnlyOnDaysOfWeekInMonth);
            return s;
        }
        #endregion

        #region Display
        /// <summary>
        /// Builds a fixed English sentence, not localized unlike the validation messages, and
        /// returns "(Invalid schedule)" when Validate throws for any reason, so the switch below
        /// runs only on validated schedules. For example, Daily with RecurEveryXDays 3 gives "Run
        /// every 3 days", and with 1 it gives "Run every day".
        /// </summary>
        public string ToEnglishDescription()
        {
            var s = "(None)";

            try
            {
                Validate();
            }
            catch
            {
                return "(Invalid schedule)";
            }

            switch (Frequency)
            {
                case Frequency.None:
                    break;
                case Frequency.Once: 
                    s = "Run once";
                    break;
                case Frequency.Secondly:
                    // GetValueOrDefault is enough because Validate has already ensured a value of
                    // at least 1; any value other than 1 is printed with the plural unit.
                    s = "Run every " + (RecurEveryXSeconds.GetValueOrDefault() == 1 ? "second" : $"{RecurEveryXSeconds} seconds");
                    break;
                case Frequency.Minutely:
                    s = "Run every " + (RecurEveryXMinutes.GetValueOrDefault() == 1 ? "minute" : $"{RecurEveryXMinutes} minutes");
                    // The window suffix is added only when both ends are set, and it ends with the
                    // schedule's time zone offset in parentheses.
                    if (MinutelyRunFrom.HasValue && MinutelyRunTo.HasValue)
                        s += " in interval from " + MinutelyRunFrom.Value.ToHHMMSS() + " to " + MinutelyRunTo.Value.ToHHMMSS() + $" ({TimeZone.ToUtcOffsetString()})";
                    break;
                case Frequency.Hourly:
                    s = "Run every " + (RecurEveryXHours.GetValueOrDefault() == 1 ? "hour" : $"{RecurEveryXHours} hours");
                    if (HourlyRunFrom.HasValue && HourlyRunTo.HasValue)
                        s += " in interval from " + HourlyRunFrom.Value.ToHHMMSS() + " to " + HourlyRunTo.Value.ToHHMMSS() + $" ({TimeZone.ToUtcOffsetString()})";
                    break;
                case Frequency.Daily:
                    s = "Run every " + (RecurEveryXDays.GetValueOrDefault() == 1 ? "day" : $"{RecurEveryXDays} days");
                    break;
                case Frequency.Weekly:
                    // RecurEveryXWeeks 2 yields "Run every 2 weeks on " followed by the plural day
                    // names that DateTimeHelper produces.
                    s = "Run every " + (RecurEveryXWeeks.GetValueOrDefault() == 1 ? "week" : $"{RecurEveryXWeeks} weeks") + " on " + DateTimeHelper.DayOfWeekListToEnglishPluralNames(RunOnlyOnDaysOfWeek);
                    break;
                case Frequency.Monthly:
                    s = $"Run in {DateTimeHelper.MonthOfYearListToEnglishString(RunOnlyInMonthsOfYear)}";
                    switch (MonthlySchedulingKind)
                    {
                        case MonthlySchedulingKind.MonthlyDay:
                            s += " on " + DateTimeHelper.DayOfMonthListToEnglishString(RunOnlyOnDaysOfMonths);
                            break;
                        case MonthlySchedulingKind.MonthlyWeekday:
                            s += " on " + DateTimeHelper.WeekDayOccurrenceListToEnglishString(RunOnlyOnWeekdayOccurrences) + " day of month";
                            // The "when" clause is dropped for lists of seven or more entries, so
                            // a full week reads as only the occurrence phrase.
                            if (RunOnlyOnDaysOfWeekInMonth.Count < 7)
                                s += " when " + DateTimeHelper.DayOfWeekListToEnglishPluralNames(RunOnlyOnDaysOfWeekInMonth);
                            break;
                        default:
                            // An unknown monthly kind gets a plain Exception here, whereas an
                            // unknown Frequency gets TaskValidationException.
                            throw new Exception($"Can't display schedule, since {nameof(MonthlySchedulingKind)} '{MonthlySchedulingKind}' is unknown!");
                    }
                    break;
                default:
                    throw new TaskValidationException($"Unknown {nameof(Frequency)} {Frequency}");
            }

            return s;
        }
        #endregion

        #region Storage

        /// <summary>
        /// Builds a Schedule element with a Frequency child followed by the elements collected in
        /// xl. A None schedule serializes as only its Frequency element, and Once adds only the
        /// start time and zone.
        /// </summary>
        public XElement AsXElement()
        {
            var xl = new List<XElement>();

            // Start time and zone are written for every frequency except None. A null StartTime or
            // TimeZone gives an empty element, which initFromXElement reads back as no start time
            // and as UTC.
            if (Frequency != Frequency.None)
            {
                // Written as the UTC instant in the ScheduleConstants format with the invariant
                // culture, which is the same format initFromXElement parses with.
                xl.Add(new XElement("StartTime", StartTime?.UtcDateTime.ToString(ScheduleConstants.DateTimeXmlStorageFormat, CultureInfo.InvariantCulture)));
                // Stores the zone's Id; loading resolves it through TZConvert, which accepts both
                // Windows and IANA identifiers.
                xl.Add(new XElement("TimeZone", TimeZone?.Id));
            }

            switch (Frequency)
            {
                case Frequency.Secondly:
                    // Every frequency writes its interval under the same RecurEvery name, and the
                    // Frequency element tells the reader which field it belongs to.
                    xl.Add(new XElement("RecurEvery", RecurEveryXSeconds));
                    break;
                case Frequency.Minutely:
                    xl.Add(new XElement("RecurEvery", RecurEveryXMinutes));
                    // Each end of the window is written only if it is set, so a missing element on
                    // load means null.
                    if (MinutelyRunFrom.HasValue)
                        xl.Add(new XElement("RunFrom", MinutelyRunFrom.Value.TimespanToHHMMSS()));
                    if (MinutelyRunTo.HasValue)
                        xl.Add(new XElement("RunTo", MinutelyRunTo.Value.TimespanToHHMMSS()));
                    break;
                case Frequency.Hourly:
                    xl.Add(new XElement("RecurEvery", RecurEveryXHours));
                    if (HourlyRunFrom.HasValue)
                        xl.Add(new XElement("RunFrom", HourlyRunFrom.Value.TimespanToHHMMSS()));
                    if (HourlyRunTo.HasValue)
                        xl.Add(new XElement("RunTo", HourlyRunTo.Value.TimespanToHHMMSS()));
                    break;
                case Frequency.Daily:
                    xl.Add(new XElement("RecurEvery", RecurEveryXDays));
                    break;
                case Frequency.Weekly:
                    xl.Add(new XElement("RecurEvery", RecurEveryXWeeks));
                    // Each day becomes a Value child holding the enum's ToString text, such as
                    // Monday.
                    xl.Add(new XElement("DaysOfWeek", RunOnlyOnDaysOfWeek.Select(d => new XElement("Value", d))));
                    break;
                case Frequency.Monthly:
                    xl.Add(new XElement("Months", RunOnlyInMonthsOfYear.Select(m => new XElement("Value", m))));
                    switch (MonthlySchedulingKind)
                    {
                        case MonthlySchedulingKind.MonthlyDay:
                            xl.Add(new XElement("Days", RunOnlyOnDaysOfMonths.Select(d => new XElement("Value", d))));
                            break;
                        case MonthlySchedulingKind.MonthlyWeekday:
                            xl.Add(new XElement("Occurrences", RunOnlyOnWeekdayOccurrences.Select(o => new XElement("Value", o))));
                            xl.Add(new XElement("DaysOfWeek", RunOnlyOnDaysOfWeekInMonth.Select(d => new XElement("Value", d))));
                            break;
                        default:
                            // An unrecognised monthly kind stops serialization here with a plain
                            // Exception.
                            throw new Exception($"Error serializing {nameof(Schedule)}. Unknown {nameof(MonthlySchedulingKind)} '{MonthlySchedulingKind}");
                    }
                    break;
                case Frequency.None:
                case Frequency.Once:
                    break;
                default:
                    throw new Exception($"Error serializing {nameof(Schedule)}. Unknown {nameof(Frequency)} '{Frequency}");
            }

            // For Monthly the Frequency element holds the kind name instead, such as MonthlyDay,
            // and initFromXElement maps that text back to Frequency.Monthly plus the kind.
            return new XElement("Schedule",
                new XElement("Frequency", Frequency != Frequency.Monthly ? Frequency.ToString() : MonthlySchedulingKind.ToString()),
                xl
            );
        }

        /// <summary>
        /// Reads everything into locals and calls init only after every element has parsed, so a
        /// failure leaves this instance's fields unchanged. Elements that the frequency does not
        /// use are ignored.
        /// </summary>
        public void initFromXElement( XElement scheduleXElement)
        {
            var startTimeUtc = default(DateTimeOffset?);
            var timeZone = default(TimeZoneInfo);
            var frequency = Frequency.None;
            var monthlySchedulingKind = MonthlySchedulingKind.None;
            int? recurEveryXSeconds = null;
            int? recurEveryXMinutes = null;
            TimeSpan? minutelyRunFrom = null;
            TimeSpan? minutelyRunTo = null;
            int? recurEveryXHours = null;
            TimeSpan? hourlyRunFrom = null;
            TimeSpan? hourlyRunTo = null;
            int? recurEveryXDays = null;
            int? recurEveryXWeeks = null;
            List<DayOfWeek> runOnlyOnDaysOfWeek = null;
            List<MonthOfYear> runOnlyInMonthsOfYear = null;
            List<int> runOnlyOnDaysOfMonths = null;
            List<WeekdayOccurrence> runOnlyOnWeekdayOccurrences = null;
            List<DayOfWeek> runOnlyOnDaysOfWeekInMonth = null;

            try
            {
                // A missing or empty StartTime leaves the start time null.
                var startTimeUtcAsString = scheduleXElement.Element("StartTime")?.Value;
                if (!string.IsNullOrEmpty(startTimeUtcAsString))
                {
                    // Uses the same format and invariant culture that AsXElement writes with; text
                    // in any other layout throws and fails the load.
                    var dt = DateTime.ParseExact(startTimeUtcAsString, ScheduleConstants.DateTimeXmlStorageFormat, CultureInfo.InvariantCulture);
                    // The stored text is UTC, so a loaded StartTime always has an offset of zero.
                    // The zone is kept separately in TimeZone.
                    startTimeUtc = new DateTimeOffset(DateTime.SpecifyKind(dt, DateTimeKind.Utc));
                }

                var timeZoneIdAsString = scheduleXElement.Element("TimeZone")?.Value;
                // Missing or empty zone text becomes UTC. The ?? fallback covers a null result
                // from TZConvert, and any exception it throws is wrapped by the handler below.
                timeZone = string.IsNullOrEmpty(timeZoneIdAsString) ? 
							TimeZoneInfo.Utc :
							TZConvert.GetTimeZoneInfo(timeZoneIdAsString) ?? 
								TimeZoneInfo.Utc;

                // Frequency is the one mandatory element: without it Element returns null, the
                // Value access throws and the load fails as TaskSerializationException.
                var frequencyAsString = scheduleXElement.Element("Frequency").Value;

                // "None" is tested first because MonthlySchedulingKind also has a None member, so
                // that text would otherwise parse as a monthly kind and load a disabled schedule
                // as Monthly. Monthly kinds are tried before Frequency names: "MonthlyWeekday"
                // gives Monthly plus MonthlyWeekday, while "Hourly" fails the first parse and
                // becomes Frequency.Hourly.
                if (frequencyAsString == Frequency.None.ToString())
                    frequency = Frequency.None;
                else if (Enum.TryParse(frequencyAsString, out MonthlySchedulingKind parsedMonthlySchedulingKind))
                {
                    frequency = Frequency.Monthly;
                    monthlySchedulingKind = parsedMonthlySchedulingKind;
                }
                else if (Enum.TryParse(frequencyAsString, out Frequency parsedFrequency))
                    frequency = parsedFrequency;
                else
                    throw new Exception($"Error deserializing '{frequencyAsString}' as {nameof(Frequency)}");

                var freqsWithRecurEvery = new List<Frequency> { Frequency.Secondly, Frequency.Minutely, Frequency.Hourly, Frequency.Daily, Frequency.Weekly };
                // Monthly and Once skip this block, so a stray RecurEvery element is ignored for
                // them. A missing or empty element leaves the interval null, which Validate later
                // rejects, whereas non-numeric text fails the load.
                if (freqsWithRecurEvery.Contains(frequency))
                {
                    var recurEveryElementValue = scheduleXElement.Element("RecurEvery")?.Value;
                    if (!string.IsNullOrEmpty(recurEveryElementValue))
                    {
                        if (int.TryParse(recurEveryElementValue, out int parsedRecurEvery))
                        {
                            // Secondly is tested apart from the else-if chain below; it matches
                            // none of those branches, so the result is the same.
                            if (frequency == Frequency.Secondly)
                                recurEveryXSeconds = parsedRecurEvery;

                            if (frequency == Frequency.Minutely)
                                recurEveryXMinutes = parsedRecurEvery;
                            else if (frequency == Frequency.Hourly)
                                recurEveryXHours = parsedRecurEvery;
                            else if (frequency == Frequency.Daily)
                                recurEveryXDays = parsedRecurEvery;
                            else if (frequency == Frequency.Weekly)
                                recurEveryXWeeks = parsedRecurEvery;
                        }
                        else
                            throw new Exception($"Error deserializing '{recurEveryElementValue}' as 'RecurEvery'-integer");
                    }
                }

                // The shared RunFrom/RunTo elements go to the minutely or the hourly pair
                // depending on the frequency.
                if (frequency == Frequency.Minutely)
                {
                    minutelyRunFrom = getTimespanFromElement(scheduleXElement, "RunFrom");
                    minutelyRunTo = getTimespanFromElement(scheduleXElement, "RunTo");
                }

                if (frequency == Frequency.Hourly)
                {
                    hourlyRunFrom = getTimespanFromElement(scheduleXElement, "RunFrom");
                    hourlyRunTo = getTimespanFromElement(scheduleXElement, "RunTo");
                }

                // A Weekly schedule without a DaysOfWeek element throws here and fails the load,
                // while an empty DaysOfWeek element gives an empty list.
                if (frequency == Frequency.Weekly)
                    runOnlyOnDaysOfWeek = scheduleXElement.Element("DaysOfWeek").Elements("Value").Select(v => v.Value.ToEnum<DayOfWeek>()).ToList();

                if (frequency == Frequency.Monthly)
                {
                    runOnlyInMonthsOfYear = scheduleXElement.Element("Months").Elements("Value").Select(v => v.Value.ToEnum<MonthOfYear>()).ToList();
                    if (frequency == Frequency.Monthly)
                    {
                        // Any kind other than MonthlyDay is read in the weekday form, from
                        // Occurrences and DaysOfWeek.
                        if (monthlySchedulingKind == MonthlySchedulingKind.MonthlyDay)
                        {
                            runOnlyOnDaysOfMonths = scheduleXElement.Element("Days").Elements("Value").Select(v => int.Parse(v.Value)).ToList();
                        }
                        else
                        {
                            runOnlyOnWeekdayOccurrences = scheduleXElement.Element("Occurrences").Elements("Value").Select(v => v.Value.ToEnum<WeekdayOccurrence>()).ToList();
                            runOnlyOnDaysOfWeekInMonth = scheduleXElement.Element("DaysOfWeek").Elements("Value").Select(v => v.Value.ToEnum<DayOfWeek>()).ToList();
                        }
                    }
                }

                init(startTimeUtc, timeZone, frequency, monthlySchedulingKind, recurEveryXSeconds, recurEveryXMinutes, minutelyRunFrom, minutelyRunTo, recurEveryXHours, hourlyRunFrom, hourlyRunTo, recurEveryXDays, recurEveryXWeeks, runOnlyOnDaysOfWeek, runOnlyInMonthsOfYear, runOnlyOnDaysOfMonths, runOnlyOnWeekdayOccurrences, runOnlyOnDaysOfWeekInMonth);
            }
            catch (TaskSerializationException)
            {
                // Serialization exceptions raised inside the block are rethrown as they are, so
                // the general handler does not wrap them a second time.
                throw;
            }
            catch (Exception ex)
            {
                // Every other failure, such as a missing element, a bad number, or unknown zone or
                // enum text, is wrapped with its message and kept as the inner exception.
                throw new TaskSerializationException($"Error deserializing {nameof(Schedule)}. Exception thrown was '{ex.Message}'", ex);
            }
        }
        private static TimeSpan? getTimespanFromElement(XElement scheduleXElement, string elementName)
        {
            var clockTimeAsText = scheduleXElement.Element(elementName);
            // An absent element means no window end. Present text is parsed with TimeSpan.Parse in
            // the invariant culture, so "08:30:00" gives 8 hours 30 minutes, and malformed text
            // throws.
            return clockTimeAsText == null ? default(TimeSpan?) : TimeSpan.Parse(clockTimeAsText.Value, CultureInfo.InvariantCulture);
        }
        #endregion

        #region Comparison
        /// <summary>
        /// Turns only TaskComparisonException into false; any other exception from the comparison
        /// propagates to the caller.
        /// </summary>
        public bool IsSameSchedule(Schedule other)
        {
            try
            {
                ThrowExceptionIfNotSameSchedule(other);
                return true;
            }
            catch (TaskComparisonException)
            {
                return false;
            }
        }
        /// <summary>
        /// Compares every field in declaration order and throws at the first difference, including
        /// fields the current Frequency does not use, so leftover values in unused fields make two
        /// schedules differ. The lists are compared through the IEnumerable helper.
        /// </summary>
        public void ThrowExceptionIfNotSameSchedule(Schedule other)
        {
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(StartTime, other.StartTime);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(TimeZone, other.TimeZone);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(Frequency, other.Frequency);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(MonthlySchedulingKind, other.MonthlySchedulingKind);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(RecurEveryXSeconds, other.RecurEveryXSeconds);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(RecurEveryXMinutes, other.RecurEveryXMinutes);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(MinutelyRunFrom, other.MinutelyRunFrom);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(MinutelyRunTo, other.MinutelyRunTo);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(RecurEveryXHours, other.RecurEveryXHours);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(HourlyRunFrom, other.HourlyRunFrom);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(HourlyRunTo, other.HourlyRunTo);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(RecurEveryXDays, other.RecurEveryXDays);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(RecurEveryXWeeks, other.RecurEveryXWeeks);
            TaskComparisonHelper.ThrowIfIEnumerablesNotEqual(RunOnlyOnDaysOfWeek, other.RunOnlyOnDaysOfWeek);
            TaskComparisonHelper.ThrowIfIEnumerablesNotEqual(RunOnlyInMonthsOfYear, other.RunOnlyInMonthsOfYear);
            TaskComparisonHelper.ThrowIfIEnumerablesNotEqual(RunOnlyOnDaysOfMonths, other.RunOnlyOnDaysOfMonths);
            TaskComparisonHelper.ThrowIfIEnumerablesNotEqual(RunOnlyOnWeekdayOccurrences, other.RunOnlyOnWeekdayOccurrences);
            TaskComparisonHelper.ThrowIfIEnumerablesNotEqual(RunOnlyOnDaysOfWeekInMonth, other.RunOnlyOnDaysOfWeekInMonth);
        }
        #endregion

        #region Cloning
        /// <summary>
        /// Goes through init, so the clone gets its own copies of all five lists and copies of the
        /// value fields, while the TimeZoneInfo instance is shared.
        /// </summary>
        public object Clone()
        {
            var result = new Schedule();
            result.init(StartTime, TimeZone, Frequency, MonthlySchedulingKind, RecurEveryXSeconds, RecurEveryXMinutes, MinutelyRunFrom, MinutelyRunTo, RecurEveryXHours, HourlyRunFrom, HourlyRunTo, RecurEveryXDays, RecurEveryXWeeks, RunOnlyOnDaysOfWeek, RunOnlyInMonthsOfYear, RunOnlyOnDaysOfMonths, RunOnlyOnWeekdayOccurrences, RunOnlyOnDaysOfWeekInMonth);
            return result;
        }
        public Schedule CloneSchedule()
        {
            // The cast cannot yield null here because Clone always returns a Schedule.
            return Clone() as Schedule;
        }
        #endregion

        #region Requirements
        /// <summary>
        /// True only for Secondly schedules; every other frequency returns false.
        /// </summary>
        public bool IsDebugModeNeeded()
        {
            return Frequency == Frequency.Secondly;
        }
        #endregion
    }
}
