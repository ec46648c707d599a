/*
 * Records one scheduler operation: its type, its status, the requesting user, the task it concerns
 * if any, and when it was created, enqueued, started and completed. The private constructor resets
 * everything to None or null, with a creation time from TaskHelper.GetUtcNow. The static factories
 * then overwrite the fields through init, either for a new pending operation or from stored
 * values. Properties are read-only from outside except Id, which SetId assigns.
 */
using System;

namespace Renraro.Scheduling
{
    public class TaskOperation : ICloneable
    {
        public int? Id { get; private set; }
        public OperationType OperationType { get; private set; }
        public OperationStatus OperationStatus { get; private set; }
        public string UserId { get; private set; }
        public int? TaskId { get; private set; }
        public DateTime CreatedTimestamp { get; private set; }

        public DateTime? EnqueuedTimestamp { get; private set; }
        public DateTime? StartedTimestamp { get; private set; }
        public DateTime? CompletedTimestamp { get; private set; }

        private TaskOperation()
        {
            this.initUninitialized();
        }

        /// <summary>
        /// CreatedTimestamp reads the scheduler clock, so an assigned GetUtcNowOverride decides it;
        /// every other field is None or null.
        /// </summary>
        private void initUninitialized()
        {
            Id = null;
            this.OperationType = Scheduling.OperationType.None;
            this.OperationStatus = Scheduling.OperationStatus.None;
            UserId = null;
            TaskId = null;
            CreatedTimestamp = TaskHelper.GetUtcNow();
            EnqueuedTimestamp = null;
            StartedTimestamp = null;
            CompletedTimestamp = null;
        }

        /// <summary>
        /// The seventh parameter is named schedulerTimestamp but is stored in EnqueuedTimestamp;
        /// Create and Clone pass their enqueued value in that position.
        /// </summary>
        private void init(int? id,
                    OperationType operationType,
                    OperationStatus operationStatus,
                    string userId,
                    int? taskId,
                    DateTime createdTimestamp,
                    DateTime? schedulerTimestamp,
                    DateTime? startedTimestamp,
                    DateTime? completedTimestamp)
        {
            Id = id;
            this.OperationType = operationType;
            this.OperationStatus = operationStatus;
            UserId = userId;
            TaskId = taskId;

            CreatedTimestamp = createdTimestamp;
            EnqueuedTimestamp = schedulerTimestamp;
            StartedTimestamp = startedTimestamp;
            CompletedTimestamp = completedTimestamp;
        }

        /// <summary>
        /// initUninitialized runs twice, once from the constructor and once here, so
        /// CreatedTimestamp holds the clock value from the second call.
        /// </summary>
        public static TaskOperation CreateUninitialized()
        {
            TaskOperation taskOperation = new TaskOperation();
            taskOperation.initUninitialized();

            return taskOperation;
        }

        /// <summary>
        /// Produces a new, unsaved operation: Id null, status Pending, created now, and no
        /// enqueued, started or completed time. taskId defaults to null. For Start, Stop, Created,
        /// Edited or Deleted, a null taskId later makes GetTaskIdWhereOperationTypeRequiresIt
        /// throw.
        /// </summary>
        public static TaskOperation CreateTaskOperationForRunning(OperationType operationType, string userId, int? taskId = null)
        {
            TaskOperation taskOperation = new TaskOperation();
            taskOperation.init(
                null, // id
                operationType,
                OperationStatus.Pending,
                userId,
                taskId,
                TaskHelper.GetUtcNow(), //createdTimestamp
                null, // schedulerTimestamp
                null, // startedTimestamp
                null
                );
            return taskOperation;
        }

        public static TaskOperation Create(int? id,
                    OperationType operationType,
                    OperationStatus operationStatus,
                    string userId,
                    int? taskId,
                    DateTime createdTimestamp,
                    DateTime? enqueuedTimestamp,
                    DateTime? startedTimestamp,
                    DateTime? completedTimestamp)
        {
            TaskOperation taskOperation = new TaskOperation();
            taskOperation.init(id, operationType, operationStatus, userId, taskId, createdTimestamp, enqueuedTimestamp, startedTimestamp, completedTimestamp);
            return taskOperation;
        }

        /// <summary>
        /// Copies all nine fields through init, so the clone keeps the original CreatedTimestamp
        /// instead of a new clock reading.
        /// </summary>
        public object Clone()
        {
            TaskOperation clone = new TaskOperation();
            clone.init(Id, this.OperationType, this.OperationStatus, UserId, TaskId, CreatedTimestamp, EnqueuedTimestamp, StartedTimestamp,  CompletedTimestamp);

            return clone;
        }

        public TaskOperation CloneTaskOperation()
        {
            return Clone() as TaskOperation;
        }

        public void SetId(int? id)
        {
            Id = id;
        }

        /// <summary>
        /// Only TaskComparisonException becomes false; anything else propagates, such as the
        /// NullReferenceException that a null other causes.
        /// </summary>
        public bool IsSameTaskOperation(TaskOperation other)
        {
            try
            {
                ThrowExceptionIfNotSameTaskOperation(other);
                return true;
            }
            catch (TaskComparisonException ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Checks the fields one after another. The first pair that TaskComparisonHelper finds
        /// unequal throws, and the remaining fields are not compared.
        /// </summary>
        public void ThrowExceptionIfNotSameTaskOperation(TaskOperation other)
        {
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(Id, other.Id);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(this.OperationType, other.OperationType);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(this.OperationStatus, other.OperationStatus);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(UserId, other.UserId);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(TaskId, other.TaskId);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(CreatedTimestamp, other.CreatedTimestamp);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(EnqueuedTimestamp, other.EnqueuedTimestamp);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(StartedTimestamp, other.StartedTimestamp);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(CompletedTimestamp, other.CompletedTimestamp);
        }

        /// <summary>
        /// Returns -1 for operation types outside the task-related set; for example, Ping gives -1
        /// whatever TaskId holds. For Start, Stop, Created, Edited or Deleted it returns TaskId,
        /// e.g. 42, and it throws if TaskId is null.
        /// </summary>
        public int GetTaskIdWhereOperationTypeRequiresIt()
        {
            int taskId = -1;

            if (TaskHelper.IsOperationTypeReleatedToTask(this.OperationType))
            {
                if (this.TaskId != null)
                {
                    taskId = (int)this.TaskId;
                }
                else
                {
                    throw new Exception(string.Format("No Task Id found on Task Operation despite it is of type '{0}'", this.OperationType));
                }
            }

            return taskId;
        }
    }
}
