using JetBrains.Annotations;

namespace Renraro
{
    /// <summary>
    /// State of validation describes the result of the validation process
    /// </summary>      
    [PublicAPI]
    public enum StateOfValidation
    {
        /// <summary> State has not yet been populated </summary>
        Unknown = 0,

        /// <summary> <property>Success</property> flag is set to true </summary>
        None = 1,

        /// <summary> <property>Success</property> flag is set to false but  <property>Intrusive</property>  flag is set to false. This refers to a severity state that does not cause data-loss and does not prevent further editing. </summary>
        Warn = 2,

        /// <summary> <property>Success</property> flag is set to false and <property>Intrusive</property>  flag is set to true. This refers to a severity state that prevents the user from editing further, this often results in data-loss, e.g. type mismatch errors (string cannot fit in decimal). </summary>
        Fail = 3,
    }
}
