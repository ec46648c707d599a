// Stand-in for the Dynamics NAV client's extensibility library (Microsoft.Dynamics.Framework.UI.Extensibility),
// for running the control add-in here: the export attribute, the value and event contracts, and the WinForms base
// through which the host gets the add-in's control.
using System;
using System.Windows.Forms;

namespace Microsoft.Dynamics.Framework.UI.Extensibility
{
    /// <summary>Marks a class as a control add-in; the host finds it by this name.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ControlAddInExportAttribute : Attribute
    {
        public ControlAddInExportAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>Raised by an add-in; the host runs the page's OnControlAddIn trigger with it.</summary>
    public delegate void ControlAddInEventHandler(int index, string data);

    /// <summary>An add-in bound to a field value of type T.</summary>
    public interface IValueControlAddInDefinition<T>
    {
        bool HasValueChanged { get; }

        T Value { get; set; }
    }

    /// <summary>An add-in that raises the ControlAddIn event.</summary>
    public interface IEventControlAddInDefinition
    {
        event ControlAddInEventHandler ControlAddIn;
    }
}

namespace Microsoft.Dynamics.Framework.UI.Extensibility.WinForms
{
    /// <summary>Base of a Windows Forms add-in: the host reads Control, which is created once by CreateControl.</summary>
    public abstract class WinFormsControlAddInBase
    {
        private Control control;

        public Control Control
        {
            get
            {
                if (control == null)
                {
                    control = CreateControl();
                }
                return control;
            }
        }

        /// <summary>true: the host shows a caption next to the control.</summary>
        public virtual bool AllowCaptionControl
        {
            get { return true; }
        }

        protected abstract Control CreateControl();
    }
}
