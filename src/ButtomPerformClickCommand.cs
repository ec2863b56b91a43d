/*
 * Fills in and runs one automation step that finds an open form by name, looks up a button
 * anywhere inside it and clicks it. It reports Failure when the form or button is not there yet,
 * so the caller can retry.
 */
using System;
using System.Windows.Forms;

namespace AutoRequestToolEnCode.AutoDoWork
{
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

            // A control that matches the name but is not a Button counts as a failed attempt.
            if (!(ctrl[0] is Button button))
            {
                return Model.ExecuteState.Failure;
            }
            // AutoExcute runs on the worker thread, so the click is marshalled onto the form's UI
            // thread, and Invoke waits for it to finish.
            form.Invoke(new Action(() => button.PerformClick()));

            return Model.ExecuteState.Successful;
        }
    }
}
