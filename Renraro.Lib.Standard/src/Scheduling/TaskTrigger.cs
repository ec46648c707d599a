/*
 * Models a task trigger that is either of no type or fires on a schedule, together with an enabled
 * flag. The constructor is private, so instances come only from the static factories or Clone, and
 * each starts disabled, with type None and no schedule. XML goes out through AsXElement and back
 * in through CreateFromXElement, which use the same Enabled, Type and Schedule element names.
 * Comparison goes through ThrowExceptionIfNotSameTaskTrigger, and IsSameTaskTrigger turns its
 * exception into false.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Renraro.Localization;

namespace Renraro.Scheduling
{
    public class TaskTrigger : ICloneable
    {
        public bool Enabled;
        public TriggerType TriggerType;
        public Schedule Schedule { get; private set; }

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

        private void init(
            bool enabled, TriggerType triggerType,
            Schedule schedule)
        {
            Enabled = enabled;
            TriggerType = triggerType;
            // Stores whatever CloneSchedule returns rather than the caller's reference; a null
            // schedule stays null.
            Schedule = schedule?.CloneSchedule();
        }

        public bool Validate()
        {
            // A disabled trigger passes without its type or schedule being looked at; the method
            // never returns false, since every failure is raised as TaskValidationException.
            if (!Enabled)
                return true;

            switch (TriggerType)
            {
                case TriggerType.None:
                    throw new TaskValidationException(LOC.TEXT(LOC.ID.TaskTriggerValidate_TriggerEnabledButNotTriggerTypeSet));

                case TriggerType.OnASchedule:
                    if (Schedule == null)
                        throw new TaskValidationException(LOC.TEXT(LOC.ID.TaskTriggerValidate_TriggerEnabledButNoScheduleSet));
                    Schedule.Validate();
                    break;

                default:
                    throw new TaskValidationException($"Unknown Trigger Type '{TriggerType}'-");
            }

            return true;
        }

        public void DefaultInit(TriggerType type)
        {
            TriggerType = type;

            // An existing schedule is kept. Switching to None also leaves Schedule set, but
            // AsXElement then does not write it.
            if (type == TriggerType.OnASchedule && Schedule == null)
            {
                Schedule = Schedule.CreateDisabledSchedule();
                Schedule.InitRunOnceSchedule();
            }
        }

        public static TaskTrigger CreateDisabledTrigger()
        {
            var trigger = new TaskTrigger();
            return trigger;
        }

        public static TaskTrigger CreateOnAScheduleTrigger(bool enabled, Schedule schedule)
        {
            var trigger = new TaskTrigger();
            trigger.init(enabled, TriggerType.OnASchedule, schedule);
            return trigger;
        }


        public static TaskTrigger CreateFromXElement(XElement xElement)
        {
            var taskTrigger = new TaskTrigger();
            taskTrigger.initFromXElement(xElement);

            return taskTrigger;
        }

        public void initFromXElement(XElement xElement)
        {
            var enabled = false;
            var triggerType = TriggerType.None;
            Schedule schedule = null;

            try
            {
                if (xElement == null)
                    throw new TaskSerializationException("Cannot deserialize Trigger from XElement that is null");

                var eEnabled = xElement.Element("Enabled");
                if (eEnabled != null)
                {
                    var asString = eEnabled.Value;
                    // Only the exact text "1" enables the trigger; "0", "true" or an empty element
                    // all read as disabled.
                    enabled = asString == "1";
                }
                else
                {
                    // Plain exceptions thrown in this block are wrapped into
                    // TaskSerializationException by the last catch, which keeps their message.
                    throw new Exception("Error finding Enabled-element!");
                }

                var eType = xElement.Element("Type");
                if (eType != null)
                {
                    var asString = eType.Value;
                    // Enum.TryParse is case-sensitive here and also accepts numeric text, so
                    // "onaschedule" is rejected, while "7" parses to an undefined value that
                    // reaches the default case below.
                    if (Enum.TryParse(asString, out TriggerType tmp))
                    {
                        triggerType = tmp;
                    }
                    else
                    {
                        throw new Exception("Error parsing Type-element! Value that could not be parsed was '" + asString + "'");
                    }
                }
                else
                {
                    throw new Exception("Error finding Type-element!");
                }

                switch (triggerType)
                {
                    case TriggerType.None:
                        break;

                    case TriggerType.OnASchedule:
                        var eSchedule = xElement.Element("Schedule");
                        if (eSchedule == null)
                            throw new Exception($"When {nameof(TriggerType)} is {TriggerType.OnASchedule} a Schedule-element must be present.");
                        schedule = Schedule.CreateFromXElement(eSchedule);
                        break;

                    default:
                        throw new TaskSerializationException($"Unknown {nameof(TriggerType)} {TriggerType}");
                }

                // Fields are assigned only after every element has been read, so a failure part
                // way through leaves this instance's previous state untouched.
                init(enabled, triggerType, schedule);
            }
            catch (TaskSerializationException)
            {
                // Rethrown as is rather than wrapped a second time.
                throw;
            }
            catch (Exception exception)
            {
                throw new TaskSerializationException("Error deserializing TaskTrigger. Exception thrown was '" + exception.Message + "'", exception);
            }
        }

        public XElement AsXElement()
        {
            // For None this stays null, and XElement skips null content, so no Schedule element is
            // written.
            XElement eSchedule = null;
            switch (TriggerType)
            {
                case TriggerType.None:
                    break;

                case TriggerType.OnASchedule:
                    eSchedule = Schedule.AsXElement();
                    break;

                default:
                    throw new Exception($"Error serializing {nameof(TriggerType)}. Unknown {nameof(TriggerType)} '{TriggerType}");
            }

            // The type is written through the enum's ToString, e.g. OnASchedule, which is the text
            // Enum.TryParse reads back in initFromXElement.
            var xml = new XElement("Trigger",
                        new XElement("Enabled", Enabled ? "1" : "0"),
                        new XElement("Type", TriggerType),
                        eSchedule);

            return xml;
        }

        public bool IsSameTaskTrigger(TaskTrigger other)
        {
            // Null is answered here because the throwing comparison below reads members of other.
            if (other == null)
                return false;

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

        public void ThrowExceptionIfNotSameTaskTrigger(TaskTrigger other)
        {
            // Enabled is not compared, so an enabled and a disabled trigger with the same type and
            // schedule count as the same.
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(TriggerType, other.TriggerType);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(Schedule, other.Schedule);
        }

        public object Clone()
        {
            var newOne = new TaskTrigger();
            newOne.init(Enabled, TriggerType, Schedule);
            return newOne;
        }

        public TaskTrigger CloneTaskTrigger()
        {
            return Clone() as TaskTrigger;
        }

        public TaskTriggerList ToOneElementList()
        {
            // The list holds a new TaskTrigger built by CloneTaskTrigger, not this instance.
            var list = TaskTriggerList.CreateTaskTriggerListWithOneTask(this);
            return list;
        }

        /// <summary>
        /// Null whenever Schedule is null, as for a trigger from CreateDisabledTrigger.
        /// </summary>
        public DateTime? NextDate => Schedule?.NextDate;

        public bool IsDebugModeNeeded()
        {
            // Only OnASchedule triggers that have a schedule defer to it; Enabled plays no part.
            var needed =
                TriggerType == TriggerType.OnASchedule
                && Schedule != null
                && Schedule.IsDebugModeNeeded();
            return needed;
        }
    }
}
