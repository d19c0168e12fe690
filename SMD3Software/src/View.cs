namespace SMD3_Software
{
    /// <summary>
    /// Observer side of the MVC: every view that registers with SMD3system.AddObserver is told of each change.
    /// </summary>
    public interface View
    {
        void Update(SMD3system paramSmdSystem);
    }
}
