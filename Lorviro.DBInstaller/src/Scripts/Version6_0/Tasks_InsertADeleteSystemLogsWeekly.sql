IF NOT EXISTS (SELECT 1 FROM dbo.Tasks WHERE Actions.exist('/TaskActions/TaskAction[Type="System_DeleteOldLogEntries"]') = 1)
    INSERT INTO dbo.Tasks (FolderId, Enabled, Name, Description, Triggers, Status, Actions, Settings, LastResult, CreatedDate, CreatedBy, ModifiedDate, ModifiedBy)
    VALUES (NULL, 1, N'Delete System Logs', N'Delete System Logs (Auto-created by DB-Installer)',
        N'<Triggers><Trigger><Enabled>1</Enabled><Type>OnASchedule</Type><Schedule><Frequency>Weekly</Frequency><StartTime>2024-01-07 04:00:00</StartTime><TimeZone>UTC</TimeZone><RecurEvery>1</RecurEvery><DaysOfWeek><Value>Sunday</Value></DaysOfWeek></Schedule></Trigger></Triggers>',
        1, N'<TaskActions><TaskAction><Type>System_DeleteOldLogEntries</Type><DaysOld>30</DaysOld><DeleteLogEntriesCommandTimeout>300</DeleteLogEntriesCommandTimeout></TaskAction></TaskActions>',
        NULL, 4, GETUTCDATE(), N'Admin', GETUTCDATE(), N'Admin');
