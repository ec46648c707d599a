namespace Renraro.API.AddIn
{
    /// <summary>
    /// One value of a configurable parameter, as handed to an add-in.
    /// </summary>
    public interface IConfigurableParameterValue
    {
        string GetName();
        object GetValue();
        T GetValue<T>() where T : class;
        bool TryGetValue<T>(out T result) where T : struct;
        bool IsSelected();
    }
}
