using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Renraro.Utils;

namespace Renraro.Scheduling
{
    /// <summary>
    /// Ordered list of task actions; order is kept through XML and matters for comparison. The
    /// factory methods clone the actions they receive, but Add and the indexer store and return the
    /// caller's own references.
    /// </summary>
    public class TaskActionList : ICloneable, IEnumerable<TaskAction>
    {
        CloneableList<TaskAction> taskActionList;

        internal TaskActionList()
        {
            initEmptyList();
        }

        /// <summary>
        /// Create an empty task action list
        /// </summary>
        private void initEmptyList()
        {
            taskActionList = new CloneableList<TaskAction>();
        }

        /// <summary>
        /// Initializes this TaskActionList using the settings of another TaskActionList, by cloning it's elements
        /// </summary>
        /// <param name="taskActionList">The TaskActionList that should be used to initialize this instance.</param>
        private void init(CloneableList<TaskAction> taskActionList)
        {
            // Only Clone calls this, and it always passes the non-null list of the source.
            this.taskActionList = taskActionList != null ? taskActionList.Clone() : null;
        }

        /// <summary>
        /// Create an empty task action list
        /// </summary>
        /// <returns></returns>
        public static TaskActionList CreateEmptyTaskActionList()
        {
            return new TaskActionList();
        }

        public static TaskActionList CreateTaskActionListWithOneTask(TaskAction taskAction)
        {
            // The action is cloned here and again in CreateFromListOfTaskActions. The caller's
            // object is never stored.
            return CreateFromListOfTaskActions(new List<TaskAction> { taskAction.CloneTaskAction() });
        }

        /// <summary>
        /// Creates a new TaskActionList from a list of task actions
        /// </summary>
        /// <param name="taskActionList">Ordered list of TaskAction instances</param>
        /// <returns>A new TaskActionList</returns>
        public static TaskActionList CreateFromListOfTaskActions(List<TaskAction> taskActionList)
        {
            TaskActionList t = new TaskActionList();
            foreach (var ta in taskActionList)
            {
                t.Add(ta.CloneTaskAction());
            }
            return t;
        }

        /// <summary>
        /// Creates a new TaskActionList from an xml string
        /// </summary>
        /// <param name="taskActionListAsXmlString">The serialization data as an xml string</param>
        /// <returns>A TaskActionList from an xml  string</returns>
        public static TaskActionList CreateFromXmlString(string taskActionListAsXmlString)
        {
            // Null, empty or whitespace input gives an empty list instead of an XML parse error.
            if (String.IsNullOrWhiteSpace(taskActionListAsXmlString))
            {
                return new TaskActionList();
            }

            TaskActionList t = new TaskActionList();
            t.initFromXmlString(taskActionListAsXmlString);
            return t;
        }

        /// <summary>
        /// Creates a new TaskActionList from an XDocument
        /// </summary>
        /// <param name="taskActionListAsXDocument">The serialization data as an XDocument</param>
        /// <returns>A TaskActionList from an XDocument</returns>
        public static TaskActionList CreateFromXDocument(XDocument taskActionListAsXDocument)
        {
            TaskActionList t = new TaskActionList();
            t.initFromXDocument(taskActionListAsXDocument);
            return t;
        }

        /// <summary>
        /// Stops at the first action that fails and lets its exception propagate.
        /// </summary>
        public void Validate()
        {
            foreach (var taskAction in taskActionList)
            {
                taskAction.Validate();
            }
        }

        /// <summary>
        /// Clears the list of TaskAction instances
        /// </summary>
        public void Clear()
        {
            taskActionList.Clear();
        }

        /// <summary>
        /// Returns the number of TaskAction elements in this list
        /// </summary>
        public int Count
        {
            get
            {
                return taskActionList.Count;
            }
        }

        /// <summary>
        /// Add a TaskActionElement to this list
        /// </summary>
        /// <param name="taskAction">The element to add</param>
        public void Add(TaskAction taskAction)
        {
            taskActionList.Add(taskAction);
        }

        public void Remove(TaskAction action)
        {
            taskActionList.Remove(action);
        }

        /// <summary>
        /// Indexer into the list of TaskAction
        /// </summary>
        /// <param name="i">The index</param>
        /// <returns>The TaskAction instance at <paramref name="i"/></returns>
        public TaskAction this[int i]
        {
            get
            {
                return taskActionList[i];
            }
        }

        /// <summary>
        /// Creates a new XDocument that represents this instance
        /// </summary>
        /// <returns>A new XDocument that represents this instance</returns>
        public XDocument AsXDocument()
        {
            // Actions are written in list order, and initFromXDocument reads them back in that
            // same order.
            XDocument newDoc = XDocumentUtility.BuildEmptyDocument(
                new XElement("TaskActions", from task in taskActionList select task.AsXElement()));

            return newDoc;
        }
        /// <summary>
        /// Initializes this instance with the information contained in a serialized XDocument
        /// </summary>
        /// <param name="taskActionListXDocument">The serialized data</param>
        public void initFromXDocument(XDocument taskActionListXDocument)
        {
            // Cleared before reading. If an element fails part-way, the list keeps only the
            // actions read before it.
            taskActionList.Clear();

            // On an XDocument, Element only matches the root. A root with any other name throws
            // here, unlike the settings reader, which accepts any root name.
            var taskActionsElement = taskActionListXDocument.Element("TaskActions");
            if (taskActionsElement == null)
            {
                throw new TaskSerializationException("Did not find any TaskActions-element in Xml");
            }
            // Every child element is read as a task action, whatever its name.
            foreach(var taskElement in taskActionsElement.Elements())
            {
                TaskAction task = TaskAction.CreateFromXElement(taskElement);
                taskActionList.Add(task);
            }
        }

        /// <summary>
        /// Initializes this instance with the information contained within a serialized xml string
        /// </summary>
        /// <param name="taskActionListXmlString">The xml string containing the serialized data</param>
        public void initFromXmlString(string taskActionListXmlString)
        {
            XDocument doc = XDocument.Parse(taskActionListXmlString);
            initFromXDocument(doc);
        }

        /// <summary>
        /// Determines if this instance is the same as another TaskActionList instance by performing various checks.
        /// </summary>
        /// <param name="other">The other TaskActionList that this instance will be compared to.</param>
        /// <returns>True if the Task Action List are the same, false otherwise.</returns>
        public bool IsSameTaskActionList(TaskActionList other)
        {
            try
            {
                ThrowExceptionIfNotSameTaskActionList(other);
                return true;
            }
            catch (TaskComparisonException)
            {
                return false;
            }
        }

        public object Clone()
        {
            TaskActionList clonedList = new TaskActionList();
            clonedList.init(taskActionList);
            return clonedList;
        }

        public TaskActionList CloneTaskActionList()
        {
            return this.Clone() as TaskActionList;
        }

        public IEnumerator<TaskAction> GetEnumerator()
        {
            return taskActionList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return taskActionList.GetEnumerator();
        }

        /// <summary>
        /// The comparison depends on order: the same actions in a different order differ. Counts
        /// are compared first, so 3 vs 2 actions fails before any action is examined.
        /// </summary>
        public void ThrowExceptionIfNotSameTaskActionList(TaskActionList other)
        {
            // A null list raises TaskComparisonException, so IsSameTaskActionList returns false
            // for null.
            if (other == null)
                throw new TaskComparisonException("Task Action List cannot be compared to other list wich is null!");

            if (taskActionList.Count != other.Count)
            {
                throw new TaskComparisonException(String.Format("Task action list does not contain the same number of Task Actions as the list compared to ({0} vs {1}, respectively)", this.Count, other.Count));
            }

            for (int i = 0; i < taskActionList.Count; i++)
            {
                try
                {
                    var taskAction = taskActionList[i];
                    var otherTaskAction = other[i];

                    taskAction.ThrowExceptionIfNotSameTaskAction(otherTaskAction);
                }
                catch (TaskComparisonException ex)
                {
                    // The message adds the zero-based position where the lists first differ.
                    throw new TaskComparisonException(String.Format("Task Action lists defer on Task Element {0} in list. Difference was '{1}'.", i, ex.Message), ex);
                }
                catch (Exception ex)
                {
                    // Any other failure is also turned into TaskComparisonException, so
                    // IsSameTaskActionList returns false rather than throwing.
                    throw new TaskComparisonException("Failed to compare the two Task Action Lists. Error message was '" + ex.Message + "'.");
                }
            }
        }
    }
}
