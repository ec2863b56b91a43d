using System;
using System.Windows.Forms;
using log4net;

namespace AutoRequestToolEnCode.AutoDoWork
{
    /// <summary>
    /// Shared helpers and the logger used by the automation commands.
    /// </summary>
    public class PubMethod
    {
        public static ILog CmdLog;
        /// <summary>
        /// 搜查打开的页面
        /// </summary>
        /// <param name="formname"></param>
        /// <returns></returns>
        public static Form SearchForm(string formname)
        {
            Form backform = null;
            if (Application.OpenForms.Count > 0)
            {
                foreach (Form fm in Application.OpenForms)
                {
                    if (fm.GetType().ToString().Contains(formname))
                    {
                        backform = fm;
                        // A form whose type name is exactly the requested name wins over one whose
                        // name only contains it.
                        if (fm.GetType().Name == formname)
                            break;
                    }
                }
            }
            return backform;
        }
        
    }
}
