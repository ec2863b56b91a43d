/*
 * Builds a list of UI automation commands and runs them in order on a background thread against
 * the application's open forms. The list comes either from the route selected in the XML
 * configuration, read through ConfigHelper, or from fixed chains in the two Load…Config methods,
 * and every load clears the list first. Each command is retried every 500 ms until it succeeds or
 * about 20 seconds pass, and a command that still fails stops the run. Progress and errors go to
 * the static PubMethod.CmdLog logger, which the constructor sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace AutoRequestToolEnCode.AutoDoWork
{
    public class CmdDataCenter
    {
        /// <summary>
        /// Commands in execution order. Each load method clears it before refilling it, so loads
        /// never append to an earlier list.
        /// </summary>
        private readonly List<IAutoActionCommand> _cmdList = new List<IAutoActionCommand>();
        /// <summary>
        /// Assigns the shared static logger. AutoDoCmd is an instance method, so when runs go
        /// through this class the logger is always set before the first log call.
        /// </summary>
        public CmdDataCenter()
        {
            PubMethod.CmdLog = FaDu.BaseUtils.Logger.GetCustomLogger("AutoCmd");
            PubMethod.CmdLog.Info("插件启动...");
        }

        /// <summary>
        /// Starts AutoDoCmd on a new thread so the retries and sleeps do not freeze the UI thread
        /// whose forms the commands wait for. As a background thread it does not keep the process
        /// alive once the application exits.
        /// </summary>
        public void StartClick()
        {
            System.Threading.Thread mThread = new System.Threading.Thread(AutoDoCmd);
            mThread.IsBackground = true;
            mThread.Start();
        }

        /// <summary>
        /// Runs the commands in order. Any exception, including a configuration load failure, ends
        /// the whole run and is only logged.
        /// </summary>
        public void AutoDoCmd()
        {
            // Catching here matters because an unhandled exception on this worker thread would
            // otherwise bring down the whole application.
            try
            {
                // Reloading replaces any list built earlier by LoadCmdConfig or
                // LoadBusinessConfig, so a run started here always follows the route currently
                // selected in the XML file.
                this.LoadConfigItemsFromXmlFile();
                // An empty list is only logged. The loop below then does nothing and the run ends
                // without error.
                if (_cmdList.Count < 1)
                {
                    PubMethod.CmdLog.Info("没有加载到配置节点————");
                }

                // Waitting is only the starting value. The two command classes return just
                // Successful or Failure, so after each retry loop the state is one of those two.
                var executeState = Model.ExecuteState.Waitting;
                // A single invoker is reused, and each command is handed to it before its retry
                // loop starts.
                AutoActionInvoker autoActionInvoker = new AutoActionInvoker();

                foreach (var cmd in _cmdList)
                {
                    PubMethod.CmdLog.Info("Cmd : " + cmd + "开始————");
                    autoActionInvoker.SetAutoActionCommand(cmd);
                    // Retry budget in milliseconds. With 20000 and steps of 500, attempts happen
                    // at timeout 20000, 19500, … , 0, which is 41 attempts with a 500 ms sleep
                    // after each failure, about 20.5 seconds before giving up.
                    int timeout = 20000;
                    var timespan = 500;
                    // Retrying covers forms that are not open yet and controls not yet created,
                    // because the commands return Failure at once in those cases rather than
                    // waiting.
                    while (timeout >= 0)
                    {
                        executeState = autoActionInvoker.ExcuteAutoActionCommand();
                        if (executeState == Model.ExecuteState.Successful)
                        {
                            PubMethod.CmdLog.Info(cmd + "成功");
                            // Leaves executeState at Successful, so the check below lets the run
                            // go on to the next command.
                            break;
                        }
                        PubMethod.CmdLog.Info(cmd + "失败，再来一次");
                        // The sleep gives the UI thread time to open the next form after the
                        // previous step's click.
                        System.Threading.Thread.Sleep(timespan);
                        timeout -= timespan;
                    }

                    // Reached with Failure only when the whole budget ran out. Stopping here keeps
                    // later steps from acting on a screen that the failed step never reached.
                    if (executeState == Model.ExecuteState.Failure)
                    {
                        PubMethod.CmdLog.Info(cmd + "命令终止");
                        break;
                    }

                }
            }
            catch (Exception e)
            {
                // The exception's full text, including its stack trace, is logged at Info level,
                // and the run simply stops.
                PubMethod.CmdLog.Info("AutoDoCmd" + e);
            }
        }
        /// <summary>
        /// 从配置文件中加载 配置项列表
        /// </summary>
        public void LoadConfigItemsFromXmlFile()
        {
            try
            {
                // Creating the helper finds or creates cfg\PathRout.xml in the parent of the
                // startup folder and loads it.
                var confighelper = new XmlConfig.ConfigHelper();
                // Reads the project and route names stored under SelectedRoutPath. Either may be
                // null, and the lookup below then throws on its empty-name check.
                var selectedNode = confighelper.GetRoutPathSelectedNode();

                // Cleared only after the file and the selection were read, so a failure before
                // this point leaves the previous list as it was.
                _cmdList.Clear();

                // Returns the route's entries in document order. The commands are added in that
                // same order, which is the order AutoDoCmd runs them in.
                var configItems = confighelper.GetRoutePathConfigItems2RoutPathNode(selectedNode.ProjectName, selectedNode.RoutPathName);

                foreach (var configInfo in configItems)
                {
                    // Only Input entries carry a value to type, so InputValue is mapped to
                    // InputText here and ignored for buttons.
                    if (configInfo.Type == XmlConfig.NodeType.Input)
                    {
                        var inputcmd = new InputControlCommand();
                        inputcmd.InputContext = new Model.InputContext
                        {
                            FormName = configInfo.FormName,
                            InputName = configInfo.CtrlName,
                            InputText = configInfo.InputValue
                        };
                        _cmdList.Add(inputcmd);
                    }
                    else if (configInfo.Type == XmlConfig.NodeType.Button)
                    {
                        var buttonCmd = new ButtomPerformClickCommand();

                        buttonCmd.ButtonContext = new Model.ButtonContext
                        {
                            FormName = configInfo.FormName,
                            ButtonName = configInfo.CtrlName
                        };
                        _cmdList.Add(buttonCmd);
                    }
                }
            }
            catch (Exception e)
            {
                // Every failure in reading the file or the route ends up here as one exception
                // whose message holds the original exception text. AutoDoCmd catches and logs it.
                throw new Exception("加载XML 配置文件失败" + e);
            }
        }

        //测试用加载 命令
        public void LoadCmdConfig(string loadLine="Ws")
        {
            // Clearing first keeps commands from an earlier load out of the new chain.
            _cmdList.Clear();
            // All candidate commands are built up front and the switch below picks which ones go
            // into the list. Here the login steps target a form whose type name contains
            // LoginForm.
            var loginNameCmd = new InputControlCommand();

            loginNameCmd.InputContext = new Model.InputContext
            {
                FormName = "LoginForm",
                InputName = "txtDidsUserName",
                InputText = "demo_user"
            };


            var loginPwdCmd = new InputControlCommand();
            loginPwdCmd.InputContext = new Model.InputContext
            {
                FormName = "LoginForm",
                InputName = "txtDidsPasspwd",
                InputText = "<password>"
            };

            var btnLoginCmd = new ButtomPerformClickCommand();
            btnLoginCmd.ButtonContext = new Model.ButtonContext
            {
                FormName = "LoginForm",
                ButtonName = "btnCountLogin"
            };

            var btnMyDataListCmd = new ButtomPerformClickCommand();
            btnMyDataListCmd.ButtonContext = new Model.ButtonContext
            {
                FormName = "SysMainForm",
                ButtonName = "btnMyDataList"
            };

            var btnAjListCmd = new ButtomPerformClickCommand();
            btnAjListCmd.ButtonContext = new Model.ButtonContext
            {
                FormName = "MyDataListForm",
                ButtonName = "btnAjList"
            };

            var btnAjAddCmd = new ButtomPerformClickCommand();
            btnAjAddCmd.ButtonContext = new Model.ButtonContext
            {
                FormName = "MyAJListForm",
                ButtonName = "btnAdd"
            };

            var btnBlListCmd = new ButtomPerformClickCommand();
            btnBlListCmd.ButtonContext = new Model.ButtonContext
            {
                FormName = "MyDataListForm",
                ButtonName = "btnBiluList"
            };

            var btnBlUpdateCmd = new ButtomPerformClickCommand();
            btnBlUpdateCmd.ButtonContext = new Model.ButtonContext
            {
                FormName = "BiluListForm",
                ButtonName = "btnUpdate"
            };

            var btnWsListCmd = new ButtomPerformClickCommand();
            btnWsListCmd.ButtonContext = new Model.ButtonContext
            {
                FormName = "MyDataListForm",
                ButtonName = "btnWenShuList"
            };

            var btnMyAjsCmd = new ButtomPerformClickCommand(); btnMyAjsCmd.ButtonContext = new Model.ButtonContext
            {
                FormName = "SysMainForm",
                ButtonName = "btnNewAj"
            };

            var txtAjmcCmd = new InputControlCommand(); txtAjmcCmd.InputContext = new Model.InputContext
            {
                FormName = "AddAJForm",
                InputName = "txtAjmc",
                InputText="123"
            };

            var txtCbr2Cmd = new InputControlCommand();
            txtCbr2Cmd.InputContext = new Model.InputContext
            {
                FormName = "AddAJForm",
                InputName = "txtCbr2",
                InputText = "123"
            };

            var btnAjAddConfirmCmd = new ButtomPerformClickCommand(); btnAjAddConfirmCmd.ButtonContext = new Model.ButtonContext
            {
                FormName = "AddAJForm",
                ButtonName = "btnConfirm"
            };

            var btnMsgBoxCmd = new ButtomPerformClickCommand(); btnMsgBoxCmd.ButtonContext = new Model.ButtonContext
            {
                FormName = "MessageBoxForm",
                ButtonName = "btnCenter"
            };
            var btnYswsCmd = new ButtomPerformClickCommand(); btnYswsCmd.ButtonContext = new Model.ButtonContext
            {
                FormName = "AJManageForm",
                ButtonName = "btnBAWS"
            };




            // Each case begins with the same three login steps and then adds the forms reached
            // after logging in. A loadLine that matches no case, null included, leaves the list
            // empty.
            switch (loadLine)
            {
                // Login: fill the user name and the password, then click the login button, 3 steps
                // in all.
                case "Login":
                    {
                        _cmdList.Add(loginNameCmd);
                        _cmdList.Add(loginPwdCmd);
                        _cmdList.Add(btnLoginCmd);
                        break;
                    }
                // Aj: log in, click btnMyDataList on SysMainForm, then btnAjList on
                // MyDataListForm, 5 steps.
                case "Aj":
                    {
                        _cmdList.Add(loginNameCmd);
                        _cmdList.Add(loginPwdCmd);
                        _cmdList.Add(btnLoginCmd);
                        _cmdList.Add(btnMyDataListCmd);
                        _cmdList.Add(btnAjListCmd);
                        break;
                    }
                // Bl: log in, open the data list, click btnBiluList, then btnUpdate on
                // BiluListForm, 6 steps.
                case "Bl":
                    {
                        _cmdList.Add(loginNameCmd);
                        _cmdList.Add(loginPwdCmd);
                        _cmdList.Add(btnLoginCmd);
                        _cmdList.Add(btnMyDataListCmd);
                        _cmdList.Add(btnBlListCmd);
                        _cmdList.Add(btnBlUpdateCmd);
                        break;
                    }
                // Ws: log in, open the data list, then click btnWenShuList, 5 steps.
                case "Ws":
                    {
                        _cmdList.Add(loginNameCmd);
                        _cmdList.Add(loginPwdCmd);
                        _cmdList.Add(btnLoginCmd);
                        _cmdList.Add(btnMyDataListCmd);
                        _cmdList.Add(btnWsListCmd);
                        break;
                    }
                // newReport, 9 steps: after login it clicks btnNewAj on SysMainForm, fills txtAjmc
                // and txtCbr2 on AddAJForm, confirms, clicks btnCenter on MessageBoxForm and then
                // btnBAWS on AJManageForm. The message box step must come after the confirm, since
                // its retries wait for MessageBoxForm to be open.
                case "newReport":
                    {
                        _cmdList.Add(loginNameCmd);
                        _cmdList.Add(loginPwdCmd);
                        _cmdList.Add(btnLoginCmd);
                        _cmdList.Add(btnMyAjsCmd);
                        _cmdList.Add(txtAjmcCmd);
                        _cmdList.Add(txtCbr2Cmd);
                        _cmdList.Add(btnAjAddConfirmCmd);
                        _cmdList.Add(btnMsgBoxCmd);
                        _cmdList.Add(btnYswsCmd);
                        break;
                    }
            }

        }

        /// <summary>
        /// Builds the same chains in the same step order as LoadCmdConfig. The login steps here
        /// look for a form whose type name contains SystemLogin and enter a different user name,
        /// and the default chain is Login rather than Ws.
        /// </summary>
        public  void LoadBusinessConfig(string loadLine = "Login")
        {
            // Cleared first, as in LoadCmdConfig, so chains never mix between loads.
            _cmdList.Clear();

            var loginNameCmd = new InputControlCommand();

            loginNameCmd.InputContext = new Model.InputContext
            {
                FormName = "SystemLogin",
                InputName = "txtDidsUserName",
                InputText = "admin"
            };


            var loginPwdCmd = new InputControlCommand();
            loginPwdCmd.InputContext = new Model.InputContext
            {
                FormName = "SystemLogin",
                InputName = "txtDidsPasspwd",
                InputText = "<password>"
            };

            var btnLoginCmd = new ButtomPerformClickCommand();
            btnLoginCmd.ButtonContext = new Model.ButtonContext
            {
                FormName = "SystemLogin",
                ButtonName = "btnCountLogin"
            };

            var btnMyDataListCmd = new ButtomPerformClickCommand();
            btnMyDataListCmd.ButtonContext = new Model.ButtonContext
            {
                FormName = "SysMainForm",
                ButtonName = "btnMyDataList"
            };

            var btnAjListCmd = new ButtomPerformClickCommand();
            btnAjListCmd.ButtonContext = new Model.ButtonContext
            {
                FormName = "MyDataListForm",
                ButtonName = "btnAjList"
            };

            var btnAjAddCmd = new ButtomPerformClickCommand();
            btnAjAddCmd.ButtonContext = new Model.ButtonContext
            {
                FormName = "MyAJListForm",
                ButtonName = "btnAdd"
            };

            var btnBlListCmd = new ButtomPerformClickCommand();
            btnBlListCmd.ButtonContext = new Model.ButtonContext
            {
                FormName = "MyDataListForm",
                ButtonName = "btnBiluList"
            };

            var btnBlUpdateCmd = new ButtomPerformClickCommand();
            btnBlUpdateCmd.ButtonContext = new Model.ButtonContext
            {
                FormName = "BiluListForm",
                ButtonName = "btnUpdate"
            };

            var btnWsListCmd = new ButtomPerformClickCommand();
            btnWsListCmd.ButtonContext = new Model.ButtonContext
            {
                FormName = "MyDataListForm",
                ButtonName = "btnWenShuList"
            };

            var btnMyAjsCmd = new ButtomPerformClickCommand(); btnMyAjsCmd.ButtonContext = new Model.ButtonContext
            {
                FormName = "SysMainForm",
                ButtonName = "btnNewAj"
            };

            var txtAjmcCmd = new InputControlCommand(); txtAjmcCmd.InputContext = new Model.InputContext
            {
                FormName = "AddAJForm",
                InputName = "txtAjmc",
                InputText="123"
            };

            var txtCbr2Cmd = new InputControlCommand();
            txtCbr2Cmd.InputContext = new Model.InputContext
            {
                FormName = "AddAJForm",
                InputName = "txtCbr2",
                InputText = "123"
            };

            var btnAjAddConfirmCmd = new ButtomPerformClickCommand(); btnAjAddConfirmCmd.ButtonContext = new Model.ButtonContext
            {
                FormName = "AddAJForm",
                ButtonName = "btnConfirm"
            };

            var btnMsgBoxCmd = new ButtomPerformClickCommand(); btnMsgBoxCmd.ButtonContext = new Model.ButtonContext
            {
                FormName = "MessageBoxForm",
                ButtonName = "btnCenter"
            };
            var btnYswsCmd = new ButtomPerformClickCommand(); btnYswsCmd.ButtonContext = new Model.ButtonContext
            {
                FormName = "AJManageForm",
                ButtonName = "btnBAWS"
            };




            // The cases match LoadCmdConfig's one for one, so a chain edited in one method has to
            // be edited in the other to keep the two alike.
            switch (loadLine)
            {
                case "Login":
                    {
                        _cmdList.Add(loginNameCmd);
                        _cmdList.Add(loginPwdCmd);
                        _cmdList.Add(btnLoginCmd);
                        break;
                    }
                case "Aj":
                    {
                        _cmdList.Add(loginNameCmd);
                        _cmdList.Add(loginPwdCmd);
                        _cmdList.Add(btnLoginCmd);
                        _cmdList.Add(btnMyDataListCmd);
                        _cmdList.Add(btnAjListCmd);
                        break;
                    }
                case "Bl":
                    {
                        _cmdList.Add(loginNameCmd);
                        _cmdList.Add(loginPwdCmd);
                        _cmdList.Add(btnLoginCmd);
                        _cmdList.Add(btnMyDataListCmd);
                        _cmdList.Add(btnBlListCmd);
                        _cmdList.Add(btnBlUpdateCmd);
                        break;
                    }
                case "Ws":
                    {
                        _cmdList.Add(loginNameCmd);
                        _cmdList.Add(loginPwdCmd);
                        _cmdList.Add(btnLoginCmd);
                        _cmdList.Add(btnMyDataListCmd);
                        _cmdList.Add(btnWsListCmd);
                        break;
                    }
                // newReport runs 9 steps, ending with the message box click and btnBAWS on
                // AJManageForm.
                case "newReport":
                    {
                        _cmdList.Add(loginNameCmd);
                        _cmdList.Add(loginPwdCmd);
                        _cmdList.Add(btnLoginCmd);
                        _cmdList.Add(btnMyAjsCmd);
                        _cmdList.Add(txtAjmcCmd);
                        _cmdList.Add(txtCbr2Cmd);
                        _cmdList.Add(btnAjAddConfirmCmd);
                        _cmdList.Add(btnMsgBoxCmd);
                        _cmdList.Add(btnYswsCmd);
                        break;
                    }
            }
        }
    }
}
