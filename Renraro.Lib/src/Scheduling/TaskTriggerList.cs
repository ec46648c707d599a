/*
 * Ordered collection of TaskTrigger objects backed by a CloneableList. The static factories store
 * clones of the triggers they receive, but Add stores the given instance as is. AsXDocument writes
 * a Triggers element with one Trigger child per entry, and initFromXDocument rebuilds the list
 * from that shape through TaskTrigger.CreateFromXElement. Comparison walks both lists position by
 * position, so order matters.
 */
using Renraro.Scheduling;
using Renraro.Utils;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml.Linq;
using System.Linq;

namespace Renraro.Scheduling
{
    public class TaskTriggerList : ICloneable, IEnumerable<TaskTrigger>
    {
        private CloneableList<TaskTrigger> taskTriggerList;

        internal TaskTriggerList()
        {
            initEmptyList();
        }

        private void initEmptyList()
        {
            taskTriggerList = new CloneableList<TaskTrigger>();
        }

        private void init(CloneableList<TaskTrigger> taskTriggerList)
        {
            // Stores the result of CloneableList.Clone rather than the passed list. Clone is the
            // only caller and passes this instance's own list.
            this.taskTriggerList = taskTriggerList?.Clone();
        }

        public static TaskTriggerList CreateEmptyTaskTriggerList()
        {
            return new TaskTriggerList();
        }

        public static TaskTriggerList CreateTaskTriggerListWithOneTask(TaskTrigger taskTrigger)
        {
            // The trigger is cloned here and again inside CreateFromListOfTaskTriggers, so the
            // list holds a copy of a copy of the argument; a null trigger throws
            // NullReferenceException.
            return CreateFromListOfTaskTriggers(new List<TaskTrigger>() { taskTrigger.CloneTaskTrigger() });
        }

        public static TaskTriggerList CreateFromListOfTaskTriggers(List<TaskTrigger> taskTriggerList)
        {
            TaskTriggerList clonedTaskTriggerList = new TaskTriggerList();
            // Each trigger is cloned before being added, so the list holds copies rather than the
            // caller's trigger objects.
            foreach (TaskTrigger taskTrigger in taskTriggerList)
            {
                clonedTaskTriggerList.Add(taskTrigger.CloneTaskTrigger());
            }

            return clonedTaskTriggerList;
        }

        public static TaskTriggerList CreateFromXmlString(string taskTriggerListAsXmlString)
        {
            // Null, empty or whitespace-only text gives an empty list. Anything else must parse as
            // XML with a Triggers root element.
            if (string.IsNullOrWhiteSpace(taskTriggerListAsXmlString))
            {
                return new TaskTriggerList();
            }

            TaskTriggerList taskTriggerList = new TaskTriggerList();
            taskTriggerList.initFromXmlString(taskTriggerListAsXmlString);
            return taskTriggerList;
        }

        public static TaskTriggerList CreateFromXDocument(XDocument taskTriggerListAsXDocument)
        {
            TaskTriggerList taskTriggerList = new TaskTriggerList();
            taskTriggerList.initFromXDocument(taskTriggerListAsXDocument);
            return taskTriggerList;
        }

        public void Validate()
        {
            // Stops at the first trigger whose Validate throws; disabled triggers always pass.
            foreach (TaskTrigger taskTrigger in taskTriggerList)
            {
                taskTrigger.Validate();
            }
        }

        public void Clear()
        {
            taskTriggerList.Clear();
        }

        public int Count { get { return taskTriggerList.Count; } }

        public void Add(TaskTrigger taskTrigger)
        {
            // Unlike the factories, stores the caller's instance without cloning, so later changes
            // to that object show in the list.
            taskTriggerList.Add(taskTrigger);
        }

        public void Remove(TaskTrigger taskTrigger)
        {
            taskTriggerList.Remove(taskTrigger);
        }

        public TaskTrigger this[int i] { get { return taskTriggerList[i]; } }

        public XDocument AsXDocument()
        {
            return XDocumentUtility.BuildEmptyDocument(new XElement("Triggers",
                from e in taskTriggerList select e.AsXElement()));
        }

        public void initFromXDocument(XDocument taskTriggerListXDocument)
        {
            // The list is cleared first. If a later Trigger element fails to deserialize, the list
            // keeps only the triggers read before it.
            taskTriggerList.Clear();
            XElement triggersElement = taskTriggerListXDocument.Element("Triggers");
            if (triggersElement == null)
            {
                throw new TaskSerializationException("Did not find any Triggers-element in Xml");
            }

            // Only child elements named Trigger are read; any others under Triggers are ignored.
            foreach (var triggerXElement in triggersElement.Elements("Trigger"))
            {
                TaskTrigger taskTrigger = TaskTrigger.CreateFromXElement(triggerXElement);
                taskTriggerList.Add(taskTrigger);
            }
        }

        public void initFromXmlString(string taskTriggerListXmlString)
        {
            XDocument xDocument = XDocument.Parse(taskTriggerListXmlString);
            initFromXDocument(xDocument);
        }

        public bool IsSameTaskTriggerList(TaskTriggerList other)
        {
            // A null other also yields false, because ThrowExceptionIfNotSameTaskTriggerList
            // reports it as a TaskComparisonException.
            try
            {
                ThrowExceptionIfNotSameTaskTriggerList(other);
                return true;
            }
            catch (TaskComparisonException)
            {
                return false;
            }
        }

        public object Clone()
        {
            TaskTriggerList newTaskTriggerList = new TaskTriggerList();
            newTaskTriggerList.init(taskTriggerList);
            return newTaskTriggerList;
        }

        public TaskTriggerList CloneTaskTriggerList()
        {
            return Clone() as TaskTriggerList;
        }

        public IEnumerator<TaskTrigger> GetEnumerator()
        {
            return taskTriggerList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return taskTriggerList.GetEnumerator();
        }

        public void ThrowExceptionIfNotSameTaskTriggerList(TaskTriggerList other)
        {
            if (other == null)
            {
                throw new TaskComparisonException("Task Action List cannot be compared to other list wich is null!");
            }

            // Counts are checked first, so the index loop below never reads past the end of other.
            if (taskTriggerList.Count != other.Count)
            {
                throw new TaskComparisonException($"Task trigger list does not contain the same number of Task Actions as the list compared to ({Count} vs {other.Count}, respectively)");
            }

            // Example: [A, B] against [B, A] is reported as different at index 0, unless A and B
            // have equal type and schedule.
            for (int i = 0; i < taskTriggerList.Count; i++)
            {
                try
                {
                    TaskTrigger thisItem = taskTriggerList[i];
                    TaskTrigger otherItem = other[i];
                    thisItem.ThrowExceptionIfNotSameTaskTrigger(otherItem);
                }
                catch (TaskComparisonException ce)
                {
                    // Comparison failures are rewrapped with the failing index and the original as
                    // the inner exception. Any other exception is wrapped with its message only,
                    // without the inner exception.
                    throw new TaskComparisonException($"Task Action lists defer on Task Element {i} in list. Difference was '{ce.Message}'.", ce);
                }
                catch (Exception e)
                {
                    throw new TaskComparisonException("Failed to compare the two Task Action Lists. Error message was '" + e.Message + "'.");
                }
            }
        }
    }
}
