/*
 * Finds the NAV control add-in by its export name, then checks that it stores its value without
 * flagging a change and relays commands to its ControlAddIn event.
 */
using System;
using System.Linq;
using System.Reflection;
using Microsoft.Dynamics.Framework.UI.Extensibility;
using Renraro.AddIn;
using Xunit;

namespace Renraro.Tests
{
    public class NavAddInTests
    {
        [Fact]
        public void AddInFoundByExportNameKeepsValueAndRelaysCommands()
        {
            // Single fails unless exactly one type carries the export name.
            Type type = typeof(RenraroNAVAddIn).Assembly.GetTypes()
                .Single(t => t.GetCustomAttribute<ControlAddInExportAttribute>()?.Name == "Renraro.AddIn");
            var addIn = (RenraroNAVAddIn)Activator.CreateInstance(type);
            var field = (IValueControlAddInDefinition<string>)addIn;

            field.Value = "ITEM-1000";
            Assert.Equal("ITEM-1000", field.Value);
            // Setting Value from outside does not count as a change.
            Assert.False(field.HasValueChanged);
            Assert.False(addIn.AllowCaptionControl);

            string seen = null;
            addIn.ControlAddIn += (index, data) => seen = index + ":" + data;
            // The command's Index and Data reach the event handler unchanged.
            addIn.AddInCommand(null, new AddInCommandEventArgsCOM { Index = 2, Data = "open" });
            Assert.Equal("2:open", seen);
        }
    }
}
