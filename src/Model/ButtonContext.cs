/*
 * Names the open form and the button to click inside it.
 */
namespace AutoRequestToolEnCode.AutoDoWork.Model
{
  public class ButtonContext
    {
        public string FormName { get; set; }

        public  string ButtonName { get; set; }
       
    }
}
