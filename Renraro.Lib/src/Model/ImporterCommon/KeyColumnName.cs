namespace Renraro.Model.ImporterCommon
{
    /// <summary>
    /// The name of the column that holds the key of the imported items; equal when the names are.
    /// </summary>
    public class KeyColumnName
    {
        public string Name { get; }

        public KeyColumnName(string name)
        {
            Name = name;
        }

        public override bool Equals(object obj) => obj is KeyColumnName other && Name == other.Name;

        public override int GetHashCode() => Name?.GetHashCode() ?? 0;

        public override string ToString() => Name;
    }
}
