/*
 * Holds an ordered collection of task actions and converts it to and from XML under a root element
 * named TaskActions. The static factories copy each incoming action, but Add stores the caller's
 * instance. Comparison goes element by element through ThrowExceptionIfNotSameTaskActionList,
 * which raises TaskComparisonException on the first difference. IsSameTaskActionList turns that
 * exception into a false result.
 */
using Renraro.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Renraro.Scheduling
{
    /// <summary>
    /// Order is part of the content. Both the XML output and the comparison walk the actions by
    /// index.
    /// </summary>
    public class TaskActionList : ICloneable, IEnumerable<TaskAction>
    {
        private CloneableList<TaskAction> taskActionList;

        /// <summary>
        /// The constructor is internal, so outside code builds instances through the static Create
        /// methods.
        /// </summary>
        internal TaskActionList()
        {
            initEmptyList();
        }

        private void initEmptyList()
        {
            taskActionList = new CloneableList<TaskAction>();
        }

        /// <summary>
        /// Keeps a clone of the given list rather than the list itself, so later changes to the
        /// source do not reach this instance. A null argument leaves the field null.
        /// </summary>
        private void init(CloneableList<TaskAction> taskActionList)
        {
            this.taskActionList = taskActionList != null ? taskActionList.Clone() : null;
        }

        public static TaskActionList CreateEmptyTaskActionList()
        {
            TaskActionList taskActionList = new TaskActionList();
            return taskActionList;
        }

        /// <summary>
        /// The action is copied here and copied again inside CreateFromListOfTaskActions, so the
        /// caller's instance is never stored.
        /// </summary>
        public static TaskActionList CreateTaskActionListWithOneTask(TaskAction taskAction)
        {
            TaskActionList taskActionList = CreateFromListOfTaskActions(new List<TaskAction>() {
                taskAction.CloneTaskAction()
            });
            return taskActionList;
        }

        public static TaskActionList CreateFromListOfTaskActions(List<TaskAction> taskActionList)
        {
            TaskActionList res = new TaskActionList();
            foreach (TaskAction taskAction in taskActionList)
            {
                res.Add(taskAction.CloneTaskAction());
            }
            return res;
        }

        /// <summary>
        /// Null, empty or whitespace-only text gives an empty list instead of a parse error. Other
        /// text goes through XDocument.Parse, which throws XmlException on malformed XML.
        /// </summary>
        public static TaskActionList CreateFromXmlString(string taskActionListAsXmlString)
        {
            if (string.IsNullOrWhiteSpace(taskActionListAsXmlString))
            {
                return new TaskActionList();
            }

            TaskActionList result = new TaskActionList();
            result.initFromXmlString(taskActionListAsXmlString);
            return result;
        }

        public static TaskActionList CreateFromXDocument(XDocument taskActionListAsXDocument)
        {
            TaskActionList result = new TaskActionList();
            result.initFromXDocument(taskActionListAsXDocument);
            return result;
        }

        /// <summary>
        /// Validates in list order. The first action whose Validate throws stops the loop, and the
        /// later actions are not checked.
        /// </summary>
        public void Validate()
        {
            foreach (TaskAction action in taskActionList)
            {
                action.Validate();
            }
        }

        public void Clear()
        {
            taskActionList.Clear();
        }

        public int Count
        {
            get { return taskActionList.Count; }
        }

        /// <summary>
        /// Stores the given reference without cloning, unlike the factory methods.
        /// </summary>
        public void Add(TaskAction taskAction)
        {
            taskActionList.Add(taskAction);
        }

        public void Remove(TaskAction action)
        {
            taskActionList.Remove(action);
        }

        public TaskAction this[int i]
        {
            get { return taskActionList[i]; }
        }

        /// <summary>
        /// Each action becomes a child element in list order. This is the layout that
        /// initFromXDocument reads back.
        /// </summary>
        public XDocument AsXDocument()
        {
            XDocument result = XDocumentUtility.BuildEmptyDocument(
                new XElement("TaskActions",
                taskActionList.Select(e => e.AsXElement())
                ));

            return result;
        }

        public void initFromXDocument(XDocument taskActionListXDocument)
        {
            // The list is cleared before the root element is checked, so a document without
            // TaskActions leaves this instance empty when the exception is thrown.
            taskActionList.Clear();

            XElement taskActionListElement = taskActionListXDocument.Element("TaskActions");
            if (taskActionListElement == null)
            {
                throw new TaskSerializationException("Did not find any TaskActions-element in Xml");
            }

            // Every child element is passed to TaskAction.CreateFromXElement, whatever its name.
            foreach (XElement taskActionElement in taskActionListElement.Elements())
            {
                TaskAction taskAction = TaskAction.CreateFromXElement(taskActionElement);
                taskActionList.Add(taskAction);
            }
        }

        public void initFromXmlString(string taskActionListXmlString)
        {
            XDocument taskActionListXDocument = XDocument.Parse(taskActionListXmlString);
            initFromXDocument(taskActionListXDocument);
        }

        /// <summary>
        /// Returns false only when a TaskComparisonException is thrown. Any other exception raised
        /// before the per-element loop still propagates.
        /// </summary>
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

        /// <summary>
        /// The copy comes from init, which calls Clone on the underlying CloneableList.
        /// </summary>
        public Object Clone()
        {
            TaskActionList result = new TaskActionList();
            result.init(this.taskActionList);
            return result;
        }

        public TaskActionList CloneTaskActionList()
        {
            TaskActionList result = Clone() as TaskActionList;
            return result;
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
        /// Compares by position, so two lists holding the same actions in a different order are
        /// reported as different. For example, lists of 3 and 2 actions fail at the count check
        /// with the text "(3 vs 2, respectively)".
        /// </summary>
        public void ThrowExceptionIfNotSameTaskActionList(TaskActionList other)
        {
            if (other == null) {
                throw new TaskComparisonException("Task Action List cannot be compared to other list wich is null!");
            }

            if (taskActionList.Count != other.Count)
            {
                throw new TaskComparisonException(string.Format("Task action list does not contain the same number of Task Actions as the list compared to ({0} vs {1}, respectively)", Count, other.Count));
            }

            for (int i = 0; i < taskActionList.Count; i++)
            {
                try
                {
                    TaskAction thisAction = taskActionList[i];
                    TaskAction otherAction = other[i];
                    thisAction.ThrowExceptionIfNotSameTaskAction(otherAction);
                }
                catch (TaskComparisonException e)
                {
                    // Adds the failing index to the inner difference message and keeps the
                    // original exception as the inner one.
                    throw new TaskComparisonException(string.Format("Task Action lists defer on Task Element {0} in list. Difference was '{1}'.", i, e.Message), e);
                }
                catch (Exception e)
                {
                    // Any other failure, such as an exception from the indexer or the action
                    // comparison, is turned into a TaskComparisonException that carries only the
                    // original message text.
                    throw new TaskComparisonException("Failed to compare the two Task Action Lists. Error message was '" + e.Message + "'.");
                }
            }
        }
    }
}
