using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Dynamics.Framework.UI.Extensibility;
using Microsoft.Dynamics.Framework.UI.Extensibility.WinForms;

namespace NavHost
{
    /// <summary>
    /// Does the NAV client's part: finds the add-in exported as "Renraro.AddIn", creates it, shows its control in a
    /// window, sets and reads its value and listens to its ControlAddIn event.
    /// Usage: NavHost.exe [--close-after SECONDS]
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Type type = typeof(Renraro.AddIn.RenraroNAVAddIn).Assembly.GetTypes()
                .First(t => t.GetCustomAttribute<ControlAddInExportAttribute>()?.Name == "Renraro.AddIn");
            var addIn = (WinFormsControlAddInBase)Activator.CreateInstance(type);
            ((IEventControlAddInDefinition)addIn).ControlAddIn += (index, data) => Console.WriteLine($"ControlAddIn({index}, {data})");
            var field = (IValueControlAddInDefinition<string>)addIn;
            field.Value = "ITEM-1000";

            var form = new Form { Text = "NAV page - Renraro.AddIn", Width = 400, Height = 300 };
            if (args.Length == 2 && args[0] == "--close-after")
            {
                // closes every open window (the add-in's message box too) after the given seconds
                var timer = new Timer { Interval = int.Parse(args[1]) * 1000 };
                timer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) f.Close(); };
                timer.Start();
            }
            Control control = addIn.Control;
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            Console.WriteLine($"Control: {control.GetType().Name} \"{control.Text}\"");
            Console.WriteLine($"Value: {field.Value}, HasValueChanged: {field.HasValueChanged}, AllowCaptionControl: {addIn.AllowCaptionControl}");
            Application.Run(form);
        }
    }
}
