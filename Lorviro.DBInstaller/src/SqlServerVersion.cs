/*
 * Maps SQL Server release names to their version numbers; the code here compares only the Major
 * component, such as 13 for 2016.
 */
using System;

namespace Lorviro.DBInstaller;

public static class SqlServerVersion
{
    public static Version SqlServer2012 = new Version("11.00");
    public static Version SqlServer2014 = new Version("12.00");
    public static Version SqlServer2016 = new Version("13.00");
    public static Version SqlServer2017 = new Version("14.00");
    public static Version SqlServer2019 = new Version("15.00");
    public static Version SqlServer2022 = new Version("16.00");
    public static Version SqlServer2025 = new Version("17.00");
}
