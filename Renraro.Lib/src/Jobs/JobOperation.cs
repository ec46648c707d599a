/*
 * Models one operation on a job: its type, status, creator, job id and created and completed
 * times. The private constructor first resets every field through initUninitialized, and the
 * factories then overwrite all of them through init, so Create and Clone never keep those
 * defaults. Only the id can change afterwards, through SetId.
 */
using Renraro.Data;
using System;
using System.Collections.Generic;


namespace Renraro.Jobs
{
    public class JobOperation : ICloneable
    {
        public int? Id { get; private set; }

        public JobOperationType OperationType { get; private set; }
        public JobOperationStatus OperationStatus { get; private set; }

        public string CreatedBy { get; private set; }
        public int? JobId { get; private set; }

        public DateTime Created { get; private set; }
        public DateTime? Completed { get; private set; }

        private JobOperation()
        {
            // Defaults: status Created, type None, creator "(Unknown)", no id or job id, Completed
            // null, and Created set to the current UTC time from Renraro.Data.DateTimeUtil.
            initUninitialized();
        }

        private void initUninitialized()
        {
            Id = null;

            OperationStatus = JobOperationStatus.Created;
            OperationType = JobOperationType.None;

            CreatedBy = "(Unknown)";
            JobId = null;

            Created = Renraro.Data.DateTimeUtil.NowInUtcTime;
            Completed = null;
        }

        private void init(int? id, JobOperationType operationType, JobOperationStatus operationStatus, string createdBy, int? jobId, DateTime created, DateTime? completed)
        {
            Id = id;

            OperationType = operationType;
            OperationStatus = operationStatus;

            CreatedBy = createdBy;
            JobId = jobId;

            Created = created;
            Completed = completed;
        }

        public static JobOperation CreateUninitialized()
        {
            var result = new JobOperation();
            // Runs initUninitialized a second time after the constructor; the second run only
            // refreshes Created.
            result.initUninitialized();
            return result;
        }


        /// <summary>
        /// Shortcut for a new operation: status Created, Created from DateTime.UtcNow, Completed
        /// null.
        /// </summary>
        public static JobOperation CreateJobOperation(int? id, JobOperationType operationType, string user, int? jobId)
        {
            var result = JobOperation.Create(id, operationType, JobOperationStatus.Created, user, jobId, DateTime.UtcNow, null);
            return result;
        }

        /// <summary>
        /// Takes every field as given, with no checks on ids, creator or times.
        /// </summary>
        public static JobOperation Create(int? id, JobOperationType operationType, JobOperationStatus operationStatus, string createdBy, int? jobId, DateTime created, DateTime? completed)
        {
            var result = new JobOperation();
            result.init(id,operationType, operationStatus, createdBy, jobId, created, completed);
            return result;
        }

        public override string ToString()
        {
            var result = $"{Id} - {OperationType} - (jobId: {JobId})";
            return result;
        }

        /// <summary>
        /// Copies all seven values into a new instance, so SetId on the copy leaves the original
        /// unchanged.
        /// </summary>
        public object Clone()
        {
            var result = new JobOperation();
            result.init(Id, OperationType, OperationStatus, CreatedBy, JobId, Created, Completed);

            return result;
        }

        public JobOperation CloneJobOperation()
        {
            var obj = Clone();

            var result = obj as JobOperation;

            return result;
        }

        /// <summary>
        /// Puts this same instance, not a copy, into a new list.
        /// </summary>
        public List<JobOperation> ToOneElementList()
        {
            List<JobOperation> result = new List<JobOperation>() { this };

            return result;
        }

        /// <summary>
        /// Takes a non-nullable int, so the id cannot be set back to null here.
        /// </summary>
        public void SetId(int id)
        {
            Id = id;
        }

        /// <summary>
        /// Passes each of the seven pairs to CompareHelper.ThrowIfValuesAreNotEqual, labelled with
        /// the property name, starting with Id.
        /// </summary>
        public void ThrowExceptionIfNotSame(JobOperation other)
        {
            CompareHelper.ThrowIfValuesAreNotEqual(nameof(Id), Id, other.Id);
            CompareHelper.ThrowIfValuesAreNotEqual(nameof(OperationType), OperationType, other.OperationType);
            CompareHelper.ThrowIfValuesAreNotEqual(nameof(OperationStatus), OperationStatus, other.OperationStatus);
            CompareHelper.ThrowIfValuesAreNotEqual(nameof(CreatedBy), CreatedBy, other.CreatedBy);
            CompareHelper.ThrowIfValuesAreNotEqual(nameof(JobId), JobId, other.JobId);
            CompareHelper.ThrowIfValuesAreNotEqual(nameof(Created), Created, other.Created);
            CompareHelper.ThrowIfValuesAreNotEqual(nameof(Completed), Completed, other.Completed);
        }
    }
}
