/*
 * Represents one immutable name/value pair of strings attached to a task log entry. It has value
 * equality, so two parameters are equal exactly when both strings match.
 */
using System;

namespace Renraro.Scheduling
{
    public class TaskLogParameter : ICloneable, IEquatable<TaskLogParameter>
    {
        public readonly string Name; // e.g. StartTextId
        public readonly string Value; // e.g. 20959

        public TaskLogParameter(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public object Clone()
        {
            return new TaskLogParameter(Name, Value);
        }

        public TaskLogParameter CloneTaskLogParameter()
        {
            return Clone() as TaskLogParameter;
        }

        public override String ToString()
        {
            return "Name: '" + Name + "' Value: '" + Value + "'";
        }

        public override bool Equals(object other)
        {
            if (!(other is TaskLogParameter))
            {
                return false;
            }

            return this.Equals((TaskLogParameter)other);
        }

        public bool Equals(TaskLogParameter other)
        {
            // Uses string ==, which is ordinal and case-sensitive, so a Name of StartTextId does
            // not equal starttextid.
            return (this.Name == other.Name) && (this.Value == other.Value);
        }

        public override int GetHashCode()
        {
            // Combines both string hashes with the 17/31 pattern, i.e. (17*31 + hash(Name))*31 +
            // hash(Value). A Name and Value that are equal give equal hashes, which keeps this
            // consistent with Equals.
            int hash = 17;
            hash = hash * 31 + this.Name.GetHashCode();
            hash = hash * 31 + this.Value.GetHashCode();
            return hash;
        }
    }
}
