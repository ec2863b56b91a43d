/*
 * Drives CmdDataCenter and ConfigHelper against a real PathRout.xml written beside the test
 * binaries, and runs a form on its own thread with its own message loop so a route can find and
 * operate that form's controls. WriteConfig builds a document whose selected route is P/R and
 * whose R steps come from formatted Node elements. Each test then checks the texts that were
 * filled in, whether the button was pressed, or the steps that were parsed.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using AutoRequestToolEnCode.AutoDoWork;
using AutoRequestToolEnCode.AutoDoWork.XmlConfig;
using Xunit;

// Every test writes the one cfg/PathRout.xml that ConfigHelper reads.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AutoDoWork.Tests
{
    /// <summary>
    /// The text boxes sit inside a Panel while the button sits directly on the form, so a route has
    /// to find controls at both depths. The click handler records both texts at the moment of the
    /// press.
    /// </summary>
    public class RouteTestForm : Form
    {
        public readonly TextBox txtUser = new TextBox { Name = "txtUser" };
        public readonly TextBox txtPwd = new TextBox { Name = "txtPwd" };
        public readonly Button btnLogin = new Button { Name = "btnLogin" };
        /// <summary>
        /// Set from Shown, which fires once the window is first displayed; RunOnOwnThread blocks on
        /// it.
        /// </summary>
        public readonly ManualResetEvent WasShown = new ManualResetEvent(false);
        public readonly ManualResetEvent Clicked = new ManualResetEvent(false);
        /// <summary>
        /// Written on the form's thread as user and password joined by "|", for example
        /// "alice|secret", and read only after Clicked is signalled.
        /// </summary>
        public string TextsAtClick;

        public RouteTestForm()
        {
            Controls.Add(new Panel { Controls = { txtUser, txtPwd } });
            Controls.Add(btnLogin);
            Shown += (s, e) => WasShown.Set();
            btnLogin.Click += (s, e) => { TextsAtClick = txtUser.Text + "|" + txtPwd.Text; Clicked.Set(); };
        }

        /// <summary>
        /// The form is built on the new thread so that thread owns its handle. The caller must wait
        /// on created before reading form, because form is assigned inside the lambda. The caller
        /// then waits up to 10 s for Shown. The thread is a background thread, so a loop that is
        /// never closed cannot keep the test process alive.
        /// </summary>
        public static RouteTestForm RunOnOwnThread()
        {
            RouteTestForm form = null;
            var created = new ManualResetEvent(false);
            var thread = new Thread(() => { form = new RouteTestForm(); created.Set(); Application.Run(form); });
            thread.IsBackground = true;
            thread.Start();
            created.WaitOne();
            Assert.True(form.WasShown.WaitOne(10000));
            return form;
        }

        /// <summary>
        /// Close has to run on the thread that owns the form; Invoke marshals it there, which also
        /// ends that thread's Application.Run.
        /// </summary>
        public void CloseFromTest() => Invoke(new Action(Close));
    }

    public class AutoDoWorkTests
    {
        /// <summary>
        /// Uses the parent of the startup folder, so a startup path ending in bin\Debug gives
        /// bin\cfg\PathRout.xml.
        /// </summary>
        private static readonly string ConfigFile =
            Path.Combine(Path.GetDirectoryName(Application.StartupPath), "cfg", "PathRout.xml");

        /// <summary>
        /// Overwrites the file on every call. The sibling RoutPath named Other comes before R, so a
        /// lookup that just takes the first route gets the wrong steps.
        /// </summary>
        private static void WriteConfig(string steps)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ConfigFile));
            File.WriteAllText(ConfigFile,
                "<Rout><Paths><SelectedRoutPath><ProjectName>P</ProjectName><RoutPathName>R</RoutPathName></SelectedRoutPath>" +
                "<Project name=\"P\"><RoutPath name=\"Other\"/>" +
                "<RoutPath name=\"R\">" + steps + "</RoutPath></Project></Paths></Rout>");
        }

        /// <summary>
        /// The slots are {0} NodeType, {1} CtrlName and {2} InputText. Button steps pass an empty
        /// InputText, yet the parsing test expects InputValue to be null for them.
        /// </summary>
        private const string Step = "<Node FormName=\"RouteTestForm\" NodeType=\"{0}\" CtrlName=\"{1}\" InputText=\"{2}\"/>";

        [Fact]
        public void StartClickFillsTheSelectedRouteAndPressesItsButtonInOrder()
        {
            WriteConfig(string.Format(Step, "Input", "txtUser", "alice") +
                                  string.Format(Step, "Input", "txtPwd", "secret") +
                                  string.Format(Step, "Button", "btnLogin", ""));
            // The form is already shown before the route starts, so its controls exist for the
            // lookup.
            var form = RouteTestForm.RunOnOwnThread();

            new CmdDataCenter().StartClick();

            // The press happens on the form's thread, so the test waits for the signal.
            // TextsAtClick then proves both inputs were filled before the button was pressed.
            Assert.True(form.Clicked.WaitOne(10000));
            Assert.Equal("alice|secret", form.TextsAtClick);
            form.CloseFromTest();
        }

        [Fact]
        public void AStepWhoseControlNeverShowsUpStopsTheRoute()
        {
            WriteConfig(string.Format(Step, "Input", "txtUser", "alice") +
                                  string.Format(Step, "Input", "txtMissing", "x") +
                                  string.Format(Step, "Button", "btnLogin", ""));
            var form = RouteTestForm.RunOnOwnThread();

            // The test expects AutoDoCmd to have given up by the time it returns: the first input
            // is filled, and the button is never pressed once txtMissing is not found.
            new CmdDataCenter().AutoDoCmd();

            // The text box belongs to the form's thread, so its text is read through Invoke.
            Assert.Equal("alice", (string)form.Invoke(new Func<string>(() => form.txtUser.Text)));
            // WaitOne(0) only polls the event and does not wait.
            Assert.False(form.Clicked.WaitOne(0));
            form.CloseFromTest();
        }

        [Fact]
        public void ConfigHelperReadsTheSelectedRouteAndItsSteps()
        {
            // The leading XML comment must not count as a step, which is why the test expects a
            // count of 2.
            WriteConfig("<!-- skipped -->" + string.Format(Step, "Input", "txtUser", "alice") +
                                  string.Format(Step, "Button", "btnLogin", ""));
            var helper = new ConfigHelper();

            var selected = helper.GetRoutPathSelectedNode();
            Assert.Equal("P", selected.ProjectName);
            Assert.Equal("R", selected.RoutPathName);

            var steps = helper.GetRoutePathConfigItems2RoutPathNode("P", "R");
            Assert.Equal(2, steps.Count);
            Assert.Equal(NodeType.Input, steps[0].Type);
            Assert.Equal("RouteTestForm", steps[0].FormName);
            Assert.Equal("txtUser", steps[0].CtrlName);
            Assert.Equal("alice", steps[0].InputValue);
            Assert.Equal(NodeType.Button, steps[1].Type);
            Assert.Equal("btnLogin", steps[1].CtrlName);
            Assert.Null(steps[1].InputValue);

            // Expected results: an unknown route in a known project gives an empty list, an
            // unknown project gives null, and an empty or null name throws. Assert.Throws requires
            // exactly Exception, not a subclass.
            Assert.Empty(helper.GetRoutePathConfigItems2RoutPathNode("P", "Unknown"));
            Assert.Null(helper.GetRoutePathConfigItems2RoutPathNode("Unknown", "R"));
            Assert.Throws<Exception>(() => helper.GetRoutePathConfigItems2RoutPathNode("", "R"));
            Assert.Throws<Exception>(() => helper.GetRoutePathConfigItems2RoutPathNode("P", null));
        }

        [Fact]
        public void ConfigHelperWritesAnEmptyDefaultFileWhenThereIsNone()
        {
            // A first run has no cfg folder either.
            if (Directory.Exists(Path.GetDirectoryName(ConfigFile)))
                Directory.Delete(Path.GetDirectoryName(ConfigFile), true);

            // The constructor alone is expected to create both the folder and the file.
            var helper = new ConfigHelper();

            Assert.True(File.Exists(ConfigFile));
            Assert.Empty(helper.GetRoutePathConfigItems());
            Assert.Null(helper.GetRoutPathSelectedNode().ProjectName);
            // The default file holds an empty Paths element, so the test expects no route items
            // and a null selected project.
            Assert.Contains("<Paths />", File.ReadAllText(ConfigFile));
        }
    }
}
