// The COM contract between the add-in and the product client's COM server (Lorviro.Com.GenericNavAddIn),
// written from its use in RenraroNAVAddIn.cs and Dummy.
using System;
using System.Runtime.InteropServices;

namespace Renraro.AddIn
{
    /// <summary>The product client's control: it creates its window inside a host window and carries the page value.</summary>
    [ComVisible(true)]
    public interface IGenericNAVAddInCOM
    {
        bool CreateControlAsChildOf(long hWnd);

        bool AllowCaptionControl { get; }

        bool HasValueChanged { get; }

        string Value { get; set; }

        event AddInCommandEventArgsHandlerCOM AddInCommand;
    }

    /// <summary>The outgoing event interface; the add-in advises itself as its sink on the connection point.</summary>
    [ComVisible(true)]
    [Guid("38443383-17A4-4AF7-9CDE-8105386B362B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IGenericNAVAddInEventsCOM
    {
        void AddInCommand(object sender, AddInCommandEventArgsCOM e);
    }

    /// <summary>A command from the product client: its index and data go to the host's ControlAddIn event.</summary>
    [ComVisible(true)]
    public class AddInCommandEventArgsCOM : EventArgs
    {
        public int Index { get; set; }

        public string Data { get; set; }
    }

    public delegate void AddInCommandEventArgsHandlerCOM(object sender, AddInCommandEventArgsCOM e);
}
