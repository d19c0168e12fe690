using System;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace SMD3_Software
{
    /// <summary>
    /// The dock panel inside the scripting form, in which every script editor is a document tab.
    /// </summary>
    public class InnerDock : UserControl
    {
        public DockPanel dockPanel1;

        public InnerDock()
        {
            dockPanel1 = new DockPanel
            {
                Dock = DockStyle.Fill,
                DocumentStyle = DocumentStyle.DockingWindow,
                Theme = new PlainDockTheme()
            };
            Controls.Add(dockPanel1);
            // Under Mono the library tracks no focus, so an editor shown by code would not become
            // the ActiveDocument; resuming the layout once it is shown makes the panel take it.
            dockPanel1.ContentAdded += (s, e) =>
            {
                if (IsHandleCreated)
                    BeginInvoke((Action)(() =>
                    {
                        dockPanel1.SuspendLayout(true);
                        dockPanel1.ResumeLayout(true, true);
                    }));
            };
        }
    }
}
