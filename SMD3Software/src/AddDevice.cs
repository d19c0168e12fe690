namespace SMD3_Software
{
    /// <summary>
    /// Adds devices to the open project: the wizard's port search and device list without the
    /// name page. ViewMain.AddDevice reads projectCreated and pg4.datagrid.
    /// </summary>
    public class AddDevice : ViewWizard
    {
        public AddDevice() : base(false)
        {
            Text = "Add devices";
        }
    }
}
