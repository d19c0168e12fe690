/*
 * Opens LimitsEditorForm from a property grid to edit a limit switch setting held as one string.
 * The current value goes into the form's Value. The dialog takes the property's display name as
 * its title when the grid supplies one. Only OK returns the form's Value; a missing editor service
 * or Cancel returns the value unchanged.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace SMD3_Software
{
    /// <summary>
    /// Edits a limit switch given as "enable, polarity, tag" (the format of SMD3model.limitPositive
    /// and limitNegative) in a small dialog.
    /// </summary>
    public class LimitsEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService editorService = provider?.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (editorService == null)
            {
                return value;
            }
            using (LimitsEditorForm form = new LimitsEditorForm())
            {
                // A value that is not a string reaches the form as null.
                form.Value = value as string;
                if (context?.PropertyDescriptor != null)
                {
                    form.Text = context.PropertyDescriptor.DisplayName;
                }
                if (editorService.ShowDialog(form) == DialogResult.OK)
                {
                    return form.Value;
                }
            }
            return value;
        }
    }
}
