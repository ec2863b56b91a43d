// Stand-in for the host program that loads the plug-in: one login form for the route to drive.
using System;
using System.Windows.Forms;
using AutoRequestToolEnCode.AutoDoWork;

namespace ExampleHost
{
    /// <summary>
    /// The controls carry explicit Name values because a route looks them up by name.
    /// </summary>
    public class LoginForm : Form
    {
        private readonly TextBox txtDidsUserName = new TextBox { Name = "txtDidsUserName", Top = 10 };
        private readonly TextBox txtDidsPasspwd = new TextBox { Name = "txtDidsPasspwd", Top = 40 };
        private readonly Button btnCountLogin = new Button { Name = "btnCountLogin", Top = 70, Text = "Login" };

        public LoginForm()
        {
            Controls.AddRange(new Control[] { txtDidsUserName, txtDidsPasspwd, btnCountLogin });
            // The click handler prints the entered user name and password to the console. It then
            // closes the form, which ends Application.Run in Main.
            btnCountLogin.Click += (s, e) =>
            {
                Console.WriteLine(txtDidsUserName.Text);
                Console.WriteLine(txtDidsPasspwd.Text);
                Close();
            };
        }
    }

    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            var form = new LoginForm();
            form.Show();
            // Called after Show, so the login form already exists as a window when StartClick
            // runs. Application.Run then pumps its messages.
            new CmdDataCenter().StartClick();
            Application.Run(form);
        }
    }
}
