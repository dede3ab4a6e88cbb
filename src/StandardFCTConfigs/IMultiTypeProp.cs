namespace StandardFCTConfigs
{
    /// <summary>
    /// What every typed property serves: its name and its value, boxed.
    /// </summary>
    public interface IMultiTypeProp
    {
        string Name { get; }
        object getValue();
    }
}
