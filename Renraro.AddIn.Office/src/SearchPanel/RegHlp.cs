/*
 * Static shortcut for reading and writing named string settings through one shared RegistryValues
 * instance.
 */
namespace Renraro.AddIn.Office.SearchPanel
{
    #region - Registry classes

    public static class RegHlp
    {
        private static RegistryValues reg = new RegistryValues("Renraro", "Renraro.AddIn.Office", true);

        public static void Set(string name, string value)
        {         
            reg[name] = value;
        }

        public static string Get(string name)
        {
            // A stored value that is not a string throws on this cast; null passes through.
            return (string)reg[name];
        }
    }

    #endregion - Registry classes
}
