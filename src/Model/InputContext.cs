/*
 * Names the form, the control to fill and the text to put in.
 */
namespace AutoRequestToolEnCode.AutoDoWork.Model
{
    public class InputContext
    {
        public string FormName { get; set; }

        public string InputName  { get; set; }

        public  string InputText { get; set; }
    }

}
