/*
 * Fills in and runs one automation step that finds an open form and a control inside it by name
 * and sets that control's text, failing while either is missing.
 */
using System;
using System.Windows.Forms;

namespace AutoRequestToolEnCode.AutoDoWork
{
   public class InputControlCommand:IAutoActionCommand
    {
        public Model.InputContext InputContext;
        public Model.ExecuteState AutoExcute()
        {
            var form = PubMethod.SearchForm(InputContext.FormName);
            if (form?.Controls == null)
                return Model.ExecuteState.Failure;

            Control[] ctrl = form.Controls.Find(InputContext.InputName, true);

            if (ctrl.Length < 1)
            {
                return Model.ExecuteState.Failure;
            }
            // Sets Text on the first match of any control type, and the assignment runs on the
            // form's UI thread.
            form.Invoke(new Action(() => { ctrl[0].Text = InputContext.InputText; }));

            return Model.ExecuteState.Successful;
        }

    }
}
