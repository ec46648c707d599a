/*
 * Stores scheduler Task objects in the Tasks table and reads them back. Insert and update turn a
 * task's triggers, actions and settings into XML text and its enum fields into numbers. Reading
 * fills a DataTable through a shared SELECT and rebuilds each Task from a row, reversing those
 * conversions. The column names in createSelectFromForTasksTable, createTaskFromRow and the INSERT
 * and UPDATE statements must stay in agreement.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Renraro.Data;
using Renraro.Utils;
using System.Xml.Linq;
using Renraro.Scheduling;

namespace Lorviro.DBInstaller
{
    public class Tasks
    {
        private readonly DbUtils _dbu;

        public Tasks(IRenraroConnectionStringSettings connectionStringSettings)
        {
            _dbu = new DbUtils(connectionStringSettings.DatabaseConnectionString, DbProvider.SqlClient);
        }


#region Select

        /// <summary>
        /// Finds tasks with an action whose Type equals the enum name. OUTER APPLY yields one row
        /// per TaskAction node and WHERE keeps the matching ones, so a task with two matching
        /// actions comes back twice, and a task with no actions never matches.
        /// </summary>
        public List<Task> GetTasksByTaskActionType(TaskActionType taskActionType)
        {
            string taskActionTypeAsString = taskActionType.ToString();
            int length = taskActionTypeAsString.Length;
            var sql = createSelectFromForTasksTable();

            sql.AppendLine("  OUTER APPLY Actions.nodes('TaskActions/TaskAction') as X(Y)");
            // The cast length is the name's length; for example, a 9-character name gives
            // NVARCHAR(9). Only this integer is formatted into the text, while the name itself
            // goes in as a parameter.
            sql.AppendLine(string.Format(@"WHERE X.Y.value('(Type)[1]', 'NVARCHAR({0})') = @TaskActionType", length));
            sql.Parameters.AddWithValue("TaskActionType", taskActionTypeAsString);

            return getTaskListFromSql(sql);
        }
#endregion Select

#region Insert and Update
        /// <summary>
        ///  Inserts a Task to the database and returns the Id for the new Task
        /// </summary>
        public int InsertTask(Task task)
        {
            // Called before the statement is built, so its checks apply before anything is sent.
            task.ValidateForSave();
            string sql = @"
INSERT INTO Tasks ( FolderId, Enabled, Name, Description,
                    Triggers, Status, Actions, Settings,
                    LastResult, LastRunTime, LastRunDuration,
                    CreatedDate, CreatedBy, ModifiedDate, ModifiedBy )
VALUES ( @FolderId, @Enabled, @Name, @Description,
         @Triggers, @Status, @Actions, @Settings,
         @LastResult, @LastRunTime, @LastRunDuration,
         getutcdate(), @CreatedBy, getutcdate(), @ModifiedBy )

SELECT Scope_Identity()";
            SqlBuilder sb = new SqlBuilder(sql);
            sb.Parameters.AddWithValue("FolderId", task.FolderId);
            sb.Parameters.AddWithValue("Enabled", task.Enabled);
            sb.Parameters.AddWithValue("Name", task.Name.Truncate(100));
            sb.Parameters.AddWithValue("Description", task.Description);
            sb.Parameters.AddWithValue("Triggers", task.Triggers?.AsXDocument().ToString());
            sb.Parameters.AddWithValue("Status", (int)task.Status);
            sb.Parameters.AddWithValue("Actions", task.ActionList?.AsXDocument().ToString());
            sb.Parameters.AddWithValue("Settings", task.Settings?.AsXDocument().ToString());
            sb.Parameters.AddWithValue("LastResult", (int)task.LastResult);
            sb.Parameters.AddWithValue("LastRunTime", task.LastRunTime);
            // The duration is stored as ticks and read back with TimeSpan.FromTicks; for example,
            // 1.5 seconds is 15,000,000 ticks.
            sb.Parameters.AddWithValue("LastRunDuration", task.LastRunDuration?.Ticks);
            sb.Parameters.AddWithValue("CreatedBy", task.CreatedBy);
            sb.Parameters.AddWithValue("ModifiedBy", task.ModifiedBy);

            try
            {
                // SCOPE_IDENTITY() returns the identity made by this INSERT as a numeric value,
                // hence Convert.ToInt32. Any failure, the conversion included, is rethrown as
                // TaskDatabaseException with the original as inner exception.
                return Convert.ToInt32(_dbu.ExecuteScalar(sb));
            }
            catch (Exception ex)
            {
                throw new TaskDatabaseException("Error storing the Task. Reason: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Updates the Task in the database
        /// </summary>
        public void UpdateTask(Task task)
        {
            task.ValidateForSave();
            SqlBuilder sb = new SqlBuilder();

            // Important!! If the TaskSql changes, also change the EventTrigger Stored procedure for the TaskTriggers table
            sb.AppendLine(@"UPDATE Tasks");
            // Every listed column is overwritten, CreatedBy included, so the task must carry all
            // its current values. CreatedDate keeps its stored value, and ModifiedDate comes from
            // the server's UTC clock.
            sb.AppendLine(@"SET");
            sb.AppendLine(@"    FolderId = @FolderId, Enabled = @Enabled, Name = @Name, Description = @Description, Triggers = @Triggers,");
            sb.AppendLine(@"    Status = @Status, Actions = @Actions, Settings = @Settings,");
            sb.AppendLine(@"    LastResult = @LastResult, LastRunTime = @LastRunTime, LastRunDuration = @LastRunDuration,");
            sb.AppendLine(@"    CreatedBy = @CreatedBy, ModifiedDate = getutcdate(), ModifiedBy = @ModifiedBy");
            sb.AppendLine(@"WHERE");
            sb.AppendLine(@"ID = @UpdateId");
            sb.Parameters.AddWithValue("FolderId", task.FolderId);
            sb.Parameters.AddWithValue("Enabled", task.Enabled);
            sb.Parameters.AddWithValue("Name", task.Name.Truncate(100));
            sb.Parameters.AddWithValue("Description", task.Description);
            sb.Parameters.AddWithValue("Triggers", task.Triggers?.AsXDocument().ToString());
            sb.Parameters.AddWithValue("Status", (int)task.Status);
            sb.Parameters.AddWithValue("Actions", task.ActionList?.AsXDocument().ToString());
            sb.Parameters.AddWithValue("Settings", task.Settings?.AsXDocument().ToString());
            sb.Parameters.AddWithValue("LastResult", (int)task.LastResult);
            sb.Parameters.AddWithValue("LastRunTime", task.LastRunTime);
            sb.Parameters.AddWithValue("LastRunDuration", task.LastRunDuration?.Ticks);
            sb.Parameters.AddWithValue("CreatedBy", task.CreatedBy);
            sb.Parameters.AddWithValue("ModifiedBy", task.ModifiedBy);
            sb.Parameters.AddWithValue("UpdateId", task.Id);

            try
            {
                // The affected-row count is not looked at, so an Id with no matching row completes
                // without error.
                _dbu.ExecuteNonQuery(sb);
            }
            catch (Exception ex)
            {
                throw new TaskDatabaseException("Error updating Task. Reason: " + ex.Message, ex);
            }
        }

#endregion Insert and Update

        /// <summary>
        /// Returns a new builder on each call, since callers append their own clauses to it.
        /// </summary>
        private static SqlBuilder createSelectFromForTasksTable()
        {
            SqlBuilder sql = new SqlBuilder();
            sql.AppendLine(@"SELECT ID, FolderId, Enabled, Name, Description,");
            sql.AppendLine(@"  Triggers, Status, Actions, Settings,");
            sql.AppendLine(@"  LastResult, LastRunTime, LastRunDuration,");
            sql.AppendLine(@"  CreatedDate, CreatedBy, ModifiedDate, ModifiedBy");
            sql.AppendLine(@"FROM Tasks");

            return sql;
        }

        /// <summary>
        /// Fills a DataTable and converts each row. A row that fails to convert becomes an
        /// uninitialized placeholder carrying its Id and the error's message and stack trace. One
        /// bad row therefore does not lose the others, and the list has one entry per row.
        /// </summary>
        private List<Task> getTaskListFromSql(SqlBuilder sql)
        {
            DataTable dtbl = new DataTable("Tasks");
            _dbu.Fill(sql, dtbl);

            List<Task> list = new List<Task>();
            foreach (DataRow row in dtbl.Rows)
            {
                try
                {
                    list.Add(createTaskFromRow(row));
                }
                catch (Exception ex)
                {
                    var task = Task.CreateTaskUninitialized();
                    // The query selects ID; DataTable column lookup falls back to a
                    // case-insensitive match, so "Id" finds it.
                    task.SetId(row.Field<int>("Id"));
                    task.ErrorMessage = ex.Message;
                    task.ErrorCallstack = ex.StackTrace;
                    list.Add(task);
                }
            }

            return list;
        }

        private static Task createTaskFromRow(DataRow row)
        {
            int? id = row.Field<int>("Id");
            int? folderId = row.Field<int?>("FolderId");
            // Only a stored 1 means enabled; any other byte reads as disabled. Enabled, Status and
            // LastResult are read as byte, so these columns must be tinyint.
            bool enabled = row.Field<byte>("Enabled") == 1;
            string name = row.Field<string>("Name");
            string description = row.Field<string>("Description");
            var taskTriggers = TaskTriggerList.CreateFromXmlString(row.Field<string>("Triggers"));
            var status = (TaskStatus)row.Field<byte>("Status");
            // A stored None status is read as Ready, so such tasks stay schedulable.
            status = status != TaskStatus.None ? status : TaskStatus.Ready;  // Fix for tasks having been set to Uninitialized in 5.5.1 due to a bug!
            var taskActions = TaskActionList.CreateFromXmlString(row.Field<string>("Actions"));
            var taskSettings = TaskSettings.CreateFromXmlString(row.Field<string>("Settings"));
            var lastResult = (TaskLastRunResult)row.Field<byte>("LastResult");
            // The stored value is marked as UTC with SpecifyKind and wrapped in a DateTimeOffset,
            // then passed on as UtcDateTime, giving the same clock time with Kind Utc. A null
            // column stays null.
            var lastRunTime = row.Field<DateTime?>("LastRunTime")?.Let(x => new DateTimeOffset(DateTime.SpecifyKind(x, DateTimeKind.Utc)));
            var lastRunDuration = row.Field<long?>("LastRunDuration")?.Let(x => TimeSpan.FromTicks(x));
            var createdDate = row.Field<DateTime?>("CreatedDate");
            var createdBy = row.Field<string>("CreatedBy");
            var modifiedDate = row.Field<DateTime?>("ModifiedDate");
            var modifiedBy = row.Field<string>("ModifiedBy");

            return Task.CreateTask(id, folderId, enabled, name, description, taskTriggers, null, status, taskActions, taskSettings, lastResult, lastRunTime?.UtcDateTime, lastRunDuration, createdDate, createdBy, modifiedDate, modifiedBy);
        }
    }
}
