namespace SMD3_Software
{
    /// <summary>
    /// Help for one script function, attached to its autocomplete item (HelpDescription). The
    /// editor's items carry none yet.
    /// </summary>
    public class FunctionDescription
    {
    }
}
