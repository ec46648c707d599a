/*
 * Wraps a writable registry key Software\company\application under LocalMachine or CurrentUser,
 * creating the two subkeys when missing. An indexer reads and writes named values, and DeleteValue
 * removes one.
 */
using Microsoft.Win32;

namespace Renraro
{
    public class RegistryValues
    {
        private RegistryKey reg;

        /// <summary>
        /// The two-argument form uses LocalMachine.
        /// </summary>
        public RegistryValues( string company, string application )
            : this( company, application, false )
        { }

        public RegistryValues( string company, string application, bool currentUser )
        {
            reg = currentUser ? Registry.CurrentUser : Registry.LocalMachine;
            reg = reg.OpenSubKey( "Software", true );
            reg = reg.CreateSubKey( company );
            reg = reg.CreateSubKey( application );
        }

        public object this[ string name ]
        {
            get
            {
                // GetValue returns null for a name that does not exist.
                return reg.GetValue( name );
            }
            set
            {
                reg.SetValue( name, value );
            }
        }

        public void DeleteValue( string name )
        {
            // RegistryKey.DeleteValue with only a name throws when the value does not exist.
            reg.DeleteValue( name );
        }

        public RegistryKey RegistryKey
        {
            get
            {
                return reg;
            }
        }
    }
}
