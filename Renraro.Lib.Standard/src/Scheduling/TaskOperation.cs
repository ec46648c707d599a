/*
 * Holds one operation request with its type, status, user, optional task id and the timestamps of
 * its stages. Instances come only from the static factories and Clone, each of which runs the
 * private constructor and then sets every field through init or initUninitialized; afterwards only
 * Id can change, through SetId. Comparison is field by field with exact timestamps, and the bool
 * form turns a TaskComparisonException into false.
 */
namespace Renraro.Scheduling
{
    public class TaskOperation : System.ICloneable
    {
        public int? Id { get; private set; }
        public OperationType OperationType { get; private set; }
        public OperationStatus OperationStatus { get; private set; }
        public string UserId { get; private set; }
        public int? TaskId { get; private set; }
        public System.DateTime CreatedTimestamp { get; private set; }
        public System.DateTime? EnqueuedTimestamp { get; private set; }
        public System.DateTime? StartedTimestamp { get; private set; }
        public System.DateTime? CompletedTimestamp { get; private set; }

        /// <summary>
        /// Fills defaults so every instance starts from a known state before a factory overwrites
        /// it.
        /// </summary>
        private TaskOperation()
        {
            initUninitialized();
        }

        private void initUninitialized()
        {
            this.Id = null;
            this.OperationType = OperationType.None;
            this.OperationStatus = OperationStatus.None;
            this.UserId = null;
            this.TaskId = null;
            // The only default that is not empty or None: the current UTC time from
            // TaskHelper.GetUtcNow.
            this.CreatedTimestamp = TaskHelper.GetUtcNow();
            this.EnqueuedTimestamp = null;
            this.StartedTimestamp = null;
            this.CompletedTimestamp = null;
        }

        /// <summary>
        /// Assigns every field as given; the schedulerTimestamp argument becomes EnqueuedTimestamp.
        /// </summary>
        private void init(int? id, OperationType operationType, OperationStatus operationStatus, string userId, int? taskId, System.DateTime createdTimestamp,
                          System.DateTime? schedulerTimestamp, System.DateTime? startedTimestamp, System.DateTime? completedTimestamp)
        {
            this.Id = id;
            this.OperationType = operationType;
            this.OperationStatus = operationStatus;
            this.UserId = userId;
            this.TaskId = taskId;
            this.CreatedTimestamp = createdTimestamp;
            this.EnqueuedTimestamp = schedulerTimestamp;
            this.StartedTimestamp = startedTimestamp;
            this.CompletedTimestamp = completedTimestamp;
        }

        /// <summary>
        /// Gives an operation with type and status None, no user or task, and only CreatedTimestamp
        /// set.
        /// </summary>
        public static TaskOperation CreateUninitialized()
        {
            TaskOperation newObj = new TaskOperation();
            newObj.initUninitialized();
            return newObj;
        }

        /// <summary>
        /// New request with status Pending, no id yet, created now, and no enqueue, start or
        /// completion time.
        /// </summary>
        public static TaskOperation CreateTaskOperationForRunning(OperationType operationType, string userId, int? taskId = null)
        {
            TaskOperation newObj = new TaskOperation();
            newObj.init(null, operationType, OperationStatus.Pending, userId, taskId, TaskHelper.GetUtcNow(), null, null, null);
            return newObj;
        }

        /// <summary>
        /// Rebuilds an operation from stored values exactly as given, with no checks.
        /// </summary>
        public static TaskOperation Create(int? id, OperationType operationType, OperationStatus operationStatus, string userId, int? taskId,
                                           System.DateTime createdTimestamp, System.DateTime? enqueuedTimestamp, System.DateTime? startedTimestamp, System.DateTime? completedTimestamp)
        {
            TaskOperation newObj = new TaskOperation();
            newObj.init(id, operationType, operationStatus, userId, taskId, createdTimestamp, enqueuedTimestamp, startedTimestamp, completedTimestamp);
            return newObj;
        }

        /// <summary>
        /// Every field is a value, nullable value or string, so copying them gives an object that
        /// shares nothing changeable with this one.
        /// </summary>
        public object Clone()
        {
            TaskOperation newObj = new TaskOperation();
            newObj.init(this.Id, this.OperationType, this.OperationStatus, this.UserId, this.TaskId, this.CreatedTimestamp, this.EnqueuedTimestamp, this.StartedTimestamp, this.CompletedTimestamp);
            return newObj;
        }

        public TaskOperation CloneTaskOperation() => Clone() as TaskOperation;

        public void SetId(int? id)
        {
            this.Id = id;
        }

        public bool IsSameTaskOperation(TaskOperation other)
        {
            try
            {
                ThrowExceptionIfNotSameTaskOperation(other);
                return true;
            }
            catch (TaskComparisonException)
            {
                return false;
            }
        }
        /// <summary>
        /// Compares all nine values in order, including Id and every timestamp without rounding,
        /// stopping at the first mismatch.
        /// </summary>
        public void ThrowExceptionIfNotSameTaskOperation(TaskOperation other)
        {
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(Id, other.Id);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(OperationType, other.OperationType);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(OperationStatus, other.OperationStatus);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(UserId, other.UserId);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(TaskId, other.TaskId);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(CreatedTimestamp, other.CreatedTimestamp);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(EnqueuedTimestamp, other.EnqueuedTimestamp);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(StartedTimestamp, other.StartedTimestamp);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(CompletedTimestamp, other.CompletedTimestamp);
        }

        /// <summary>
        /// Returns -1 when TaskHelper reports the operation type as not tied to a task, even if
        /// TaskId is set. For a task-related type it returns TaskId, for example 7 when TaskId is
        /// 7, and throws when TaskId is null.
        /// </summary>
        public int GetTaskIdWhereOperationTypeRequiresIt()
        {
            int theTaskId = -1;
            if(TaskHelper.IsOperationTypeReleatedToTask(OperationType))
            {
                if(TaskId != null)
                {
                    theTaskId = TaskId.Value;
                }
                else
                {
                    throw new System.Exception($"No Task Id found on Task Operation despite it is of type '{OperationType}'");
                }
            }
            return theTaskId;
        }
    }
}
