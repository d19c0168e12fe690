using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms.Design;

namespace SMD3_Software
{
    /// <summary>
    /// Modal editor for velocity cells; the dialog needs the sibling start, step and stop
    /// frequencies of the same object.
    /// </summary>
    class VelocityEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal; // call EditValue method
        }

        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context,
            IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService editorService = provider.GetService( // display a dialog form
                typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;

            //Retrive the frequency values
            string propertyName = context.PropertyDescriptor.Name;
            //Get the instance from where to retrive the other frequency values
            object myInstance = context.Instance;
            //Create new list of Propertys from the instance for finding the correct ones
            List<PropertyInfo> properties = new List<PropertyInfo>(myInstance.GetType().GetProperties());
            // Null here means the edited object has no such property, which later disables seconds
            // entry.
            object StepFrequency = null;
            object StartFrequency = null;
            object StopFrequency = null;
            //Loop through the list of properties and get the values from the correct propertys
            foreach (PropertyInfo p in properties)
            {
                // Names are matched exactly and case-sensitively; an instance without these
                // properties leaves the matching local null.
                if (p.Name == "startFrequency")
                {
                    StartFrequency = p.GetValue(myInstance, null);
                }
                else if (p.Name == "stepFrequency")
                {
                    StepFrequency = p.GetValue(myInstance, null);
                }
                else if (p.Name == "stopFrequency")
                {
                    StopFrequency = p.GetValue(myInstance, null);
                }
            }

            if (editorService != null)
            {
                using (VelocityEditorForm form = new VelocityEditorForm())
                {
                    form.Stepfrequency = Convert.ToDouble(StepFrequency);
                    form.StartFrequency = Convert.ToDouble(StartFrequency);
                    form.StopFrequency = Convert.ToDouble(StopFrequency);
                    form.propertyName = propertyName;

                    //If the value is not null then set the formulaEditor value and show it in the editor
                    if (value != null && StepFrequency != null && StartFrequency != null && StopFrequency != null)
                    {
                        form.value = Convert.ToDouble(value);
                    }
                    else
                    {
                        //Disable the editing for seconds if the HFO vel config is selected
                        //If Single value selected seconds can be entered
                        form.txtSec.Enabled = false;
                        form.lblInfo.Text = "Enter value in Hz/s. Values can also be entered in seconds if a single device is selected.";
                    }

                    // Only an OK result replaces the value; any other result returns the original
                    // value unchanged.
                    if (editorService.ShowDialog(form) == System.Windows.Forms.DialogResult.OK)
                    {
                        // if something is choosed then update the value to the selected value
                        value = form.value;
                    }
                    else
                        form.Close();

                }
            }
            // Without the editor service no dialog is shown and the incoming value is returned as
            // is.
            return value;

        }
    }
}
