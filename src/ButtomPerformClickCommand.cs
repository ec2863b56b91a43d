using System;
using System.Windows.Forms;

namespace AutoRequestToolEnCode.AutoDoWork
{
  /// <summary>
  /// Presses a named button on an open form, performing the click on the form's UI thread.
  /// </summary>
  public  class ButtomPerformClickCommand:IAutoActionCommand
    {

        public Model.ButtonContext ButtonContext;
        public Model.ExecuteState AutoExcute()
        {
            var form = PubMethod.SearchForm(ButtonContext.FormName);
            if (form?.Controls == null)
                return Model.ExecuteState.Failure;

            Control[] ctrl = form.Controls.Find(ButtonContext.ButtonName, true);

            if (ctrl.Length < 1)
            {
                return Model.ExecuteState.Failure;
            }

            // A control that matches the name but is not a Button throws InvalidCastException
            // inside Invoke, which ends the whole run in AutoDoCmd.
            form.Invoke(new Action(() => ((Button)ctrl[0]).PerformClick()));

            return Model.ExecuteState.Successful;
        }
    }
}
