namespace SMD3_Software
{
    /// <summary>
    /// Base of the controllers that link the Model (SMD3system) and the User interface.
    /// </summary>
    public class Control
    {
    }
}
