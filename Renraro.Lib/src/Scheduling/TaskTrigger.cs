/*
 * Represents one task trigger: an enabled flag, a trigger type and, for OnASchedule triggers, a
 * schedule. Only the None and OnASchedule types are handled; validation, XML reading and XML
 * writing reject any other type. init stores the copy returned by CloneSchedule rather than the
 * caller's schedule, and only DefaultInit assigns a schedule directly. AsXElement writes the
 * Enabled, Type and optional Schedule children that initFromXElement reads back.
 */
using Renraro.Utils;
using System;
using System.Xml.Linq;

namespace Renraro.Scheduling
{
    public class TaskTrigger : ICloneable
    {
        /// <summary>
        /// The setter is private; the value changes only through init and DefaultInit.
        /// </summary>
        public Schedule Schedule { get; private set; }
        public bool Enabled;
        public TriggerType TriggerType;

        private TaskTrigger()
        {
            initNoneTrigger();
        }

        private void initNoneTrigger()
        {
            Enabled = false;
            TriggerType = TriggerType.None;
            Schedule = null;
        }

        private void init(bool enabled, TriggerType triggerType, Schedule schedule)
        {
            Enabled = enabled;
            TriggerType = triggerType;
            Schedule = schedule?.CloneSchedule();
        }

        public bool Validate()
        {
            // A disabled trigger passes without any check, even with type None or no schedule. An
            // enabled one must be OnASchedule with a schedule that passes its own Validate,
            // otherwise this throws.
            if (Enabled)
            {
                switch (TriggerType)
                {
                    case TriggerType.None:
                        throw new TaskValidationException(MSG.TaskTrigger_TriggerMustHaveItsTypeSet());
                    case TriggerType.OnASchedule:
                        if (Schedule == null)
                        {
                            throw new TaskValidationException(MSG.TaskTrigger_WhenTriggerTypeisOnAScheduleAScheduleMustBeAssigned());
                        }
                        Schedule.Validate();
                        break;
                    default:
                        throw new TaskValidationException($"Unknown Trigger Type '{TriggerType}'-");
                }
            }
            return true;
        }

        private void initOnAScheduleTrigger(bool enabled, Schedule schedule)
        {
            init(enabled, TriggerType.OnASchedule, schedule);
        }

        /// <summary>
        /// Changes only the type, never Enabled. An OnASchedule trigger without a schedule gets a
        /// new disabled schedule set up as run-once. An existing schedule is kept as is, even when
        /// switching to another type.
        /// </summary>
        public void DefaultInit(TriggerType type)
        {
            this.TriggerType = type;            // Set the type the user requested

            if (type == TriggerType.OnASchedule && this.Schedule == null)
            {
                this.Schedule = Schedule.CreateDisabledSchedule();
                this.Schedule.InitRunOnceSchedule();
            }
        }

        public static TaskTrigger CreateDisabledTrigger()
        {
            return new TaskTrigger();
        }

        public static TaskTrigger CreateOnAScheduleTrigger(bool enabled, Schedule schedule)
        {
            TaskTrigger taskTrigger = new TaskTrigger();
            taskTrigger.init(enabled, TriggerType.OnASchedule, schedule);
            return taskTrigger;
        }

        public static TaskTrigger CreateFromXElement(XElement xElement)
        {
            TaskTrigger taskTrigger = new TaskTrigger();
            taskTrigger.initFromXElement(xElement);
            return taskTrigger;
        }

        public void initFromXElement(XElement xElement)
        {
            // Values are gathered in locals and applied through init only at the end, so a failure
            // leaves this trigger's fields unchanged.
            bool enabled = false;
            TriggerType triggerType = TriggerType.None;
            Schedule schedule = null;

            try
            {
                if (xElement == null)
                {
                    throw new TaskSerializationException($"Cannot deserialize Trigger from XElement that is null");
                }

                // Read Enabled element
                XElement enabledCheckXElement = xElement.Element("Enabled");
                if (enabledCheckXElement != null)
                {
                    // Only the exact text "1" means enabled; "0", "true" or anything else reads as
                    // disabled.
                    enabled = enabledCheckXElement.Value == "1";
                }
                else
                {
                    throw new Exception("Error finding Enabled-element!");
                }

                // Read Type element
                XElement typeCheckXElement = xElement.Element("Type");
                if (typeCheckXElement != null)
                {
                    string typeAsString = typeCheckXElement.Value;

                    // Enum.TryParse matches member names case-sensitively and also accepts numeric
                    // text. A parsed value other than None or OnASchedule is rejected further
                    // down.
                    if (Enum.TryParse(typeAsString, out TriggerType parsedTriggerType))
                    {
                        triggerType = parsedTriggerType;
                    }
                    else
                    {
                        throw new Exception($"Error parsing Type-element! Value that could not be parsed was '{typeAsString}'");
                    }
                }
                else
                {
                    throw new Exception("Error finding Type-element!");
                }

                // Based on the trigger type, search for the actual schedule
                if (triggerType != TriggerType.None)
                {
                    if (triggerType == TriggerType.OnASchedule)
                    {
                        XElement scheduleElement = xElement.Element("Schedule");
                        if (scheduleElement == null)
                        {
                            throw new Exception($"When {nameof(TriggerType)} is {TriggerType.OnASchedule} a Schedule-element must be present.");
                        }
                        schedule = Schedule.CreateFromXElement(scheduleElement);
                    }
                    else
                    {
                        throw new TaskSerializationException($"Unknown {nameof(TriggerType)} {triggerType}");
                    }
                }

                // Initialize all variables
                init(enabled, triggerType, schedule);
            }
            catch (TaskSerializationException)
            {
                // TaskSerializationExceptions raised above keep their message. Every other failure
                // is wrapped, with its message and the original as the inner exception.
                throw;
            }
            catch (Exception e)
            {
                throw new TaskSerializationException($"Error deserializing {nameof(TaskTrigger)}. Exception thrown was '{e.Message}'", e);
            }
        }

        public XElement AsXElement()
        {
            XElement scheduleElement = null;
            // For OnASchedule the Schedule must be non-null, or Schedule.AsXElement throws a
            // NullReferenceException; Validate requires a schedule only for enabled triggers.
            switch (TriggerType)
            {
                case TriggerType.None:
                    break;
                case TriggerType.OnASchedule:
                    scheduleElement = Schedule.AsXElement();
                    break;
                default:
                    throw new Exception($"Error serializing {nameof(TriggerType)}. Unknown {nameof(TaskTrigger.TriggerType)} '{TriggerType}");
            }
            // XElement skips null content, so for None no Schedule child is written. Type is
            // written as the enum member name, which Enum.TryParse reads back.
            return new XElement("Trigger",
                new XElement("Enabled", Enabled ? "1" : "0"),
                new XElement("Type", TriggerType),
                scheduleElement
                );
        }

        public bool IsSameTaskTrigger(TaskTrigger other)
        {
            if (other == null)
            {
                return false;
            }
            try
            {
                ThrowExceptionIfNotSameTaskTrigger(other);
                return true;
            }
            catch (TaskComparisonException)
            {
                return false;
            }
        }

        /// <summary>
        /// Compares only the type and the schedule. Enabled is not compared, so triggers that
        /// differ only in Enabled count as the same.
        /// </summary>
        public void ThrowExceptionIfNotSameTaskTrigger(TaskTrigger other)
        {
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(TriggerType, other.TriggerType);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(Schedule, other.Schedule);
        }

        public object Clone()
        {
            TaskTrigger taskTrigger = new TaskTrigger();
            taskTrigger.init(Enabled, TriggerType, Schedule);
            return taskTrigger;
        }

        public TaskTrigger CloneTaskTrigger()
        {
            return Clone() as TaskTrigger;
        }

        public TaskTriggerList ToOneElementList()
        {
            // The list factory clones this trigger and clones it again while building the list, so
            // the list never holds this instance.
            return TaskTriggerList.CreateTaskTriggerListWithOneTask(this);
        }

        public NextDatesEnumerableForTrigger NextDates
        {
            get { return new NextDatesEnumerableForTrigger(this); }
        }

        public bool IsDebugModeNeeded()
        {
            // Only an OnASchedule trigger with a schedule can need debug mode, and the schedule
            // makes the decision.
            if (TriggerType == TriggerType.OnASchedule && Schedule != null)
            {
                return Schedule.IsDebugModeNeeded();
            }
            return false;
        }
    }
}
