/*
 * Hosts a COM-implemented control inside a Dynamics WinForms control add-in. CreateControl
 * resolves the COM class by ProgID and creates an instance. It subscribes this object to the
 * instance's events through a connection point, then asks the COM side to build its window inside
 * a filling panel. Every failure returns a Label describing the problem instead of the panel.
 * Value, change and caption queries are delegated to the COM object, and its commands are
 * re-raised as the ControlAddIn event.
 */
using System;
using System.Xml.Serialization;
using Microsoft.Dynamics.Framework.UI.Extensibility;
using Microsoft.Dynamics.Framework.UI.Extensibility.WinForms;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Renraro.AddIn
{
    [ControlAddInExport("Renraro.AddIn")]
    public class RenraroNAVAddIn : WinFormsControlAddInBase, IValueControlAddInDefinition<string>, IEventControlAddInDefinition, IGenericNAVAddInEventsCOM
    {
        /// <summary>
        /// Starts as a Dummy so property reads work before or without a successful CreateControl;
        /// it is replaced only once the COM object is known to expose the expected interface.
        /// </summary>
        IGenericNAVAddInCOM addInCom = new Dummy();

        protected override Control CreateControl()
        {
            Trace.WriteLine("Failed to create com object Lorviro.Com.GenericNavAddIn");
            try
            {
                // GetTypeFromProgID returns null when the ProgID is not registered, so the null
                // check catches a missing install.
                Type addInType = Type.GetTypeFromProgID("Lorviro.Com.GenericNavAddIn");
                if (addInType == null)
                {
                    Trace.WriteLine("Failed to find COM object Lorviro.Com.GenericNavAddIn");
                    return new Label() { Text = "Renraro Client needs to be installed." };
                }

                Object addInObject = Activator.CreateInstance(addInType);
                if (addInObject == null)
                {
                    Trace.WriteLine("Failed to create com object Lorviro.Com.GenericNavAddIn");
                    return new Label() { Text = "Failed to create com object Lorviro.Com.GenericNavAddIn" };
                }
                // The as-cast yields null if the object lacks the interface, and in that case
                // addInCom stays the Dummy.
                IGenericNAVAddInCOM com = addInObject as IGenericNAVAddInCOM;
                if (com == null)
                {
                    return new Label() { Text = "Unable get IGenericNAVAddInCom interface from Lorviro.Com.GenericNavAddIn" };
                }
                addInCom = com;

                // Events are wired through COM connection points, so the object must also expose a
                // connection point container.
                UCOMIConnectionPointContainer cpc = addInObject as UCOMIConnectionPointContainer;
                if (cpc == null)
                {
                    Trace.WriteLine("Could not get the UCOMIConnectionPointContainer interface.");
                    return new Label() { Text = "Failed to create com object Lorviro.Com.GenericNavAddIn. See event application log." };
                }
                // Identifies the outgoing event interface whose connection point this instance
                // subscribes to.
                Guid gui = new Guid("38443383-17A4-4AF7-9CDE-8105386B362B");
                UCOMIConnectionPoint cp;
                cpc.FindConnectionPoint(ref gui, out cp);
                if (cp == null)
                {
                    return new Label() { Text = "Could not get the UCOMIConnectionPoint interface for the events." };
                }
                int cookie;
                // Registers this instance, which implements IGenericNAVAddInEventsCOM, as the
                // sink, so COM events arrive at AddInCommand.
                cp.Advise(this, out cookie);

                // Reading Handle below creates this control's window, which the COM control then
                // uses as its parent; MinimumSize keeps it at least 100 by 220 pixels.
                Control c = new Control() { Dock = DockStyle.Fill, MinimumSize = new System.Drawing.Size(100, 220) };
                if (!addInCom.CreateControlAsChildOf(c.Handle.ToInt64()))
                {
                    return new Label() { Text = "COM call to CreateControlAsChildOf return false, which is a fail indicator." };
                }
                return c;
            }
            catch (Exception e)
            {
                // Any exception is shown with its message and stack trace, and the host still
                // receives a control.
                System.Windows.Forms.MessageBox.Show(e.Message + e.StackTrace);
                return new Label() { Text = "Exception thrown" }; ;
            }
        }

        #region "Events from Renraro AddIn"
        public event ControlAddInEventHandler ControlAddIn;

        /// <summary>
        /// Events raised while nothing is subscribed are dropped.
        /// </summary>
        private void onControlAddIn(int index, string data)
        {
            if (ControlAddIn != null)
            {
                ControlAddIn(index, data);
            }
        }

        /// <summary>
        /// Called from the COM side through the connection point registered in CreateControl.
        /// </summary>
        public void AddInCommand(object sender, AddInCommandEventArgsCOM e)
        {
            onControlAddIn(e.Index, e.Data);
        }
        #endregion


        #region "Properties and methods expected by NAV"
        /// <summary>
        /// With the Dummy in place this reports false.
        /// </summary>
        public override bool AllowCaptionControl
        {
            get
            {
                return addInCom.AllowCaptionControl;
            }
        }

        #region IValueControlAddInDefinition Members

        public bool HasValueChanged
        {
            get { return addInCom.HasValueChanged; }
        }

        /// <summary>
        /// Reads and writes pass straight through to the COM object, or to the Dummy's stored value
        /// if creation failed.
        /// </summary>
        public string Value
        {
            get
            {
                return addInCom.Value;
            }
            set
            {
                addInCom.Value = value;
            }
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// Placeholder that reports failure and false flags and just keeps whatever Value is assigned.
    /// </summary>
    class Dummy : IGenericNAVAddInCOM
    {
        public bool CreateControlAsChildOf(long hWnd)
        {
            return false;
        }

        public bool AllowCaptionControl { get { return false; } }

        public bool HasValueChanged { get { return false; } }

        public string Value { get; set; }

        public event AddInCommandEventArgsHandlerCOM AddInCommand;
    }
}
