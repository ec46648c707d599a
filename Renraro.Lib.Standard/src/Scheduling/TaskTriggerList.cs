/*
 * Holds an ordered collection of task triggers with XML round-tripping, validation and
 * order-sensitive comparison. Factories that take existing triggers store clones of them, while
 * Add stores the given instance itself. AsXDocument writes a Triggers root with one Trigger
 * element per entry through TaskTrigger.AsXElement, and the init methods read that shape back
 * through TaskTrigger.CreateFromXElement. Enumeration and the indexer expose the stored triggers
 * directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Renraro.Utils;

namespace Renraro.Scheduling
{
    public class TaskTriggerList : ICloneable, IEnumerable<TaskTrigger>
    {
        /// <summary>
        /// Not null after construction: the constructor creates it, and init is called only from
        /// Clone, with this list's own field.
        /// </summary>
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
            this.taskTriggerList = taskTriggerList?.Clone();
        }

        public static TaskTriggerList CreateEmptyTaskTriggerList()
        {
            var list = new TaskTriggerList();
            return list;
        }

        public static TaskTriggerList CreateTaskTriggerListWithOneTask(TaskTrigger taskTrigger)
        {
            // The trigger is cloned here and again inside CreateFromListOfTaskTriggers, so the
            // list holds a copy of a copy.
            var list = CreateFromListOfTaskTriggers(new List<TaskTrigger>()
                                                        {
                                                            taskTrigger.CloneTaskTrigger()
                                                        });
            return list;
        }

        public static TaskTriggerList CreateFromListOfTaskTriggers(List<TaskTrigger> taskTriggerList)
        {
            var list = new TaskTriggerList();
            // Each trigger is stored as a clone; a null list or a null entry throws
            // NullReferenceException.
            foreach (var taskTrigger in taskTriggerList)
            {
                list.Add(taskTrigger.CloneTaskTrigger());
            }

            return list;
        }

        public static TaskTriggerList CreateFromXmlString(string taskTriggerListAsXmlString)
        {
            // Null, empty or whitespace text yields an empty list instead of an XML parse error.
            if (string.IsNullOrWhiteSpace(taskTriggerListAsXmlString))
                return new TaskTriggerList();

            var list = new TaskTriggerList();
            list.initFromXmlString(taskTriggerListAsXmlString);
            return list;
        }

        public static TaskTriggerList CreateFromXDocument(XDocument taskTriggerListAsXDocument)
        {
            var list = new TaskTriggerList();
            list.initFromXDocument(taskTriggerListAsXDocument);
            return list;
        }

        public void Validate()
        {
            // Stops at the first trigger that throws TaskValidationException; the bool result of
            // TaskTrigger.Validate is not used.
            foreach (var trigger in taskTriggerList)
            {
                trigger.Validate();
            }
        }

        public void Clear()
        {
            taskTriggerList.Clear();
        }

        public int Count => taskTriggerList.Count;

        public void Add(TaskTrigger taskTrigger)
        {
            // Stores the reference as given, unlike the factories, so later changes to the trigger
            // show through the list.
            taskTriggerList.Add(taskTrigger);
        }

        public void Remove(TaskTrigger taskTrigger)
        {
            taskTriggerList.Remove(taskTrigger);
        }

        public TaskTrigger this[int i] => taskTriggerList[i];

        public XDocument AsXDocument()
        {
            // Each trigger becomes one Trigger child, in list order.
            var doc = XDocumentUtility.BuildEmptyDocument(
                new XElement("Triggers",
                    taskTriggerList.Select(e => e.AsXElement())
                )
            );

            return doc;
        }
        
        public void initFromXDocument(XDocument taskTriggerListXDocument)
        {
            // Clearing first means a missing Triggers root leaves the list empty, and a Trigger
            // element that fails to parse leaves the triggers read before it in the list.
            taskTriggerList.Clear();

            // XDocument.Element finds only the root element, so Triggers must be the document
            // root; children other than Trigger are ignored.
            var root = taskTriggerListXDocument.Element("Triggers");
            if (root == null)
                throw new TaskSerializationException("Did not find any Triggers-element in Xml");

            var triggersAsXmlList = root.Elements("Trigger");
            foreach (var triggerAsXml in triggersAsXmlList)
            {
                var trigger = TaskTrigger.CreateFromXElement(triggerAsXml);
                taskTriggerList.Add(trigger);
            }
        }

        public void initFromXmlString(string taskTriggerListXmlString)
        {
            // Malformed XML throws XmlException from XDocument.Parse before the current list is
            // cleared.
            var taskTriggerListAsXDocument = XDocument.Parse(taskTriggerListXmlString);
            initFromXDocument(taskTriggerListAsXDocument);
        }

        public bool IsSameTaskTriggerList(TaskTriggerList other)
        {
            try
            {
                // Every TaskComparisonException becomes false, including the one for a null other.
                // Other exception types raised inside the loop are already wrapped into
                // TaskComparisonException there.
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
            var newOne = new TaskTriggerList();
            // init stores the result of CloneableList.Clone rather than this list's own instance.
            newOne.init(taskTriggerList);
            return newOne;
        }

        public TaskTriggerList CloneTaskTriggerList()
        {
            var list = Clone() as TaskTriggerList;
            return list;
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
                throw new TaskComparisonException("Task Action List cannot be compared to other list wich is null!");
            // The count is checked before any element, e.g. 2 vs 3 triggers fails without
            // comparing the first two.
            if (taskTriggerList.Count != other.Count)
                throw new TaskComparisonException($"Task trigger list does not contain the same number of Task Actions as the list compared to ({Count} vs {other.Count}, respectively)");

            // Comparison is by position: [A, B] and [B, A] differ at element 0 even though they
            // hold the same triggers.
            for (var i = 0; i < taskTriggerList.Count; i++)
            {
                try
                {
                    var myTrigger = taskTriggerList[i];
                    var otherTrigger = other[i];
                    myTrigger.ThrowExceptionIfNotSameTaskTrigger(otherTrigger);
                }
                catch (TaskComparisonException tce)
                {
                    // The index is added to the message so it shows which position differed, e.g.
                    // element 1 when only the second schedules differ.
                    throw new TaskComparisonException($"Task Action lists defer on Task Element {i} in list. Difference was '{tce.Message}'.", tce);
                }
                catch (Exception e)
                {
                    // Any other failure, such as a null trigger at that position, also becomes
                    // TaskComparisonException, so IsSameTaskTriggerList reports false instead of
                    // throwing.
                    throw new TaskComparisonException("Failed to compare the two Task Action Lists. Error message was '" + e.Message + "'.");
                }
            }
        }
    }
}
