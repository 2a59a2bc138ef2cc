using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Lorvolin.Bus.AdminConsole.AcCommon;
using Lorvolin.Bus.AdminConsole.AcForms;
using Lorvolin.Bus.AdminConsole.FirmVerUp;
using NUnit.Framework;

namespace FirmVerUp.Tests
{
    /// <summary>
    /// Loads the English words and the model table once, as MainApp does at its start.
    /// </summary>
    [SetUpFixture]
    public class TestSetup
    {
        [SetUp]
        public void LoadWords()
        {
            // Mono's file dialogs open on the desktop folder and complain when it is missing.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
            SharedInstance.WordingCtrl = new WordingCtrl();
            Assert.AreEqual(0, SharedInstance.WordingCtrl.LoadFile((int)WordingCtrl.LanguageType.ENGLISH, new string[] {
                Path.Combine(SharedInstance.DataPath, "words_Common.csv"), Path.Combine(SharedInstance.DataPath, "words_FirmVerUp.csv") }));
            SharedInstance.AppLog = new AppLogCtrl(Path.Combine(SharedInstance.DataPath, "VersionUpAction.log"));
            SADeviceProperty.CreateStaticVariableData(SharedInstance.WordingCtrl);
        }
    }

    /// <summary>
    /// A fixture with a main form as MainApp makes it and a folder of its own.
    /// </summary>
    public class MainFormFixture
    {
        protected MainForm m_Form;
        protected ListView m_List;
        protected string m_dir;

        [SetUp]
        public void CreateForm()
        {
            m_Form = TestSupport.CreateMainForm();
            m_List = TestSupport.DeviceList(m_Form);
            m_dir = TestSupport.TempDir();
        }

        [TearDown]
        public void CloseForm()
        {
            m_Form.DisposeProgressForm();
            m_Form.SettingModifyFlag = false;
            m_Form.Close();
            m_Form.Dispose();
            Directory.Delete(m_dir, true);
        }

        /// <summary>
        /// Answers the open dialog with a file of the given kind.
        /// </summary>
        protected static Action<Form> SelectFile(SelectTargetDeviceInformationFileForm.FileTypes type, string path)
        {
            return delegate(Form form)
            {
                SelectTargetDeviceInformationFileForm dlg = (SelectTargetDeviceInformationFileForm)form;
                dlg.SelectedFileType = type;
                dlg.SelectedFolderOrFileName = path;
                dlg.DialogResult = DialogResult.OK;
            };
        }

        /// <summary>
        /// [Open] with its dialogs answered; waits until the worker thread has filled the rows.
        /// </summary>
        protected DialogScript Open(int expectedRows, params object[] steps)
        {
            using (DialogScript script = new DialogScript(steps))
            {
                TestSupport.Call(m_Form, "btnOpenDeviceInfoFile_Click", m_Form, EventArgs.Empty);
                script.WaitDone(10000);
                TestSupport.WaitUntil(delegate { return expectedRows == m_List.Items.Count; }, 10000, expectedRows + " rows");
                return script;
            }
        }

        protected string Cell(int row, int column)
        {
            return m_List.Items[row].SubItems[column].Text;
        }

        protected string[] Column(int column)
        {
            string[] texts = new string[m_List.Items.Count];
            for (int i = 0; i < texts.Length; i++) texts[i] = Cell(i, column).Trim();
            return texts;
        }
    }

    /// <summary>
    /// Helpers shared by the tests.
    /// </summary>
    public static class TestSupport
    {
        public static readonly string BinPath = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ".."));

        public static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "FirmVerUpTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static object Call(object target, string name, params object[] args)
        {
            MethodInfo method = null;
            for (Type t = target.GetType(); null == method && null != t; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == args.Length) { method = m; break; }
                }
            }
            return method.Invoke(target, args);
        }

        public static T Field<T>(object target, string name)
        {
            for (Type t = target.GetType(); null != t; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (null != field) return (T)field.GetValue(target);
            }
            throw new ArgumentException(name);
        }

        /// <summary>
        /// Pumps the UI thread until the condition holds; fails after the timeout.
        /// </summary>
        public static void WaitUntil(Func<bool> condition, int timeoutMs, string what)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!condition())
            {
                if (DateTime.Now > end) Assert.Fail("timed out waiting for " + what);
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// A main form as MainApp makes it, registered as MainApp.MainForm.
        /// </summary>
        public static MainForm CreateMainForm()
        {
            MainForm form = new MainForm();
            typeof(MainForm).Assembly.GetType("Lorvolin.Bus.AdminConsole.FirmVerUp.MainApp")
                .GetField("s_Mainform", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, form);
            form.Show();
            Application.DoEvents();
            return form;
        }

        public static ListView DeviceList(MainForm form)
        {
            return Field<ListView>(form, "lstVwDevices");
        }

        /// <summary>
        /// Adds one device through [Add] and its dialog.
        /// </summary>
        public static void AddDevice(MainForm form, string ip, int port, string user, string password)
        {
            using (new DialogScript(DialogScript.FillDevice(ip, null, port, user, password)))
            {
                Call(form, "btnAdd_Click", form, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// Answers the dialogs that the code under test opens, one step per dialog in order, from a
    /// timer on the UI thread, and records their titles. An Idle step runs once no dialog has
    /// been open for a second, with the progress form, which the thread that waits cannot reach
    /// while the form's modal loop runs.
    /// </summary>
    public class DialogScript : IDisposable
    {
        private class IdleStep
        {
            public Action<ProgressForm> Action;
        }

        private readonly Queue<object> m_Steps;
        private readonly List<Form> m_Handled = new List<Form>();
        private readonly System.Windows.Forms.Timer m_Timer = new System.Windows.Forms.Timer();
        private DateTime m_LastActivity = DateTime.Now;
        public readonly List<string> Titles = new List<string>();
        /// <summary>The text of each answered message box; the title of other dialogs.</summary>
        public readonly List<string> Messages = new List<string>();

        public DialogScript(params object[] steps)
        {
            m_Steps = new Queue<object>(steps);
            m_Timer.Interval = 100;
            m_Timer.Tick += delegate { Answer(); };
            m_Timer.Start();
        }

        public int Remaining
        {
            get { return m_Steps.Count; }
        }

        private void Answer()
        {
            // Once an answered form closes, the forms still open may be asked again, as a
            // dialog that refused its input and stays open.
            if (m_Handled.Exists(delegate(Form f) { return !f.Visible; }))
            {
                m_Handled.Clear();
            }
            ProgressForm progress = null;
            Form main = null;
            foreach (Form form in new List<Form>(OpenForms()))
            {
                if (form is ProgressForm && form.Visible) progress = (ProgressForm)form;
                if (form is MainForm) main = form;
                if (!form.Visible || form is MainForm || form is ProgressForm) continue;
                m_LastActivity = DateTime.Now;
                if (m_Handled.Contains(form) || 0 == m_Steps.Count || m_Steps.Peek() is IdleStep) continue;
                m_Handled.Add(form);
                Titles.Add(form.Text);
                FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                Messages.Add(null != text ? (string)text.GetValue(form) : form.Text);
                // Run the step after this tick, so that a dialog it opens is answered too.
                form.BeginInvoke((Delegate)m_Steps.Dequeue(), form);
                return;
            }
            if (0 < m_Steps.Count && m_Steps.Peek() is IdleStep && 1000 < (DateTime.Now - m_LastActivity).TotalMilliseconds)
            {
                m_LastActivity = DateTime.Now;
                ProgressForm target = progress;
                Action<ProgressForm> idle = ((IdleStep)m_Steps.Dequeue()).Action;
                m_Timer.Stop();
                main.BeginInvoke((MethodInvoker)delegate { m_Timer.Start(); idle(target); });
            }
        }

        private static IEnumerable<Form> OpenForms()
        {
            foreach (Form form in Application.OpenForms) yield return form;
        }

        public void Dispose()
        {
            m_Timer.Stop();
            m_Timer.Dispose();
        }

        /// <summary>
        /// Waits until every step has run and the last answered dialog has closed.
        /// </summary>
        public void WaitDone(int timeoutMs)
        {
            TestSupport.WaitUntil(delegate { return 0 == m_Steps.Count && m_Handled.TrueForAll(delegate(Form f) { return !f.Visible; }); },
                                  timeoutMs, m_Steps.Count + " steps left after " + string.Join(" | ", Titles.ToArray()));
        }

        /// <summary>A step that runs with the progress form once no dialog is open.</summary>
        public static object Idle(Action<ProgressForm> action)
        {
            IdleStep step = new IdleStep();
            step.Action = action;
            return step;
        }

        /// <summary>Answers a message box or a dialog with the given result.</summary>
        public static Action<Form> Reply(DialogResult result)
        {
            return delegate(Form form) { form.DialogResult = result; };
        }

        /// <summary>
        /// Types a path into a file dialog and presses its [Open] or [Save].
        /// </summary>
        public static Action<Form> ChooseFile(string path)
        {
            return delegate(Form form)
            {
                foreach (Control c in AllControls(form))
                {
                    if (typeof(ComboBox) == c.GetType() && ComboBoxStyle.DropDown == ((ComboBox)c).DropDownStyle) c.Text = path;
                }
                foreach (Control c in AllControls(form))
                {
                    if (c is Button && ("Open" == c.Text || "Save" == c.Text)) ((Button)c).PerformClick();
                }
            };
        }

        private static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control child in AllControls(c)) yield return child;
            }
        }

        /// <summary>Fills the device dialog and presses its [Save].</summary>
        public static Action<Form> FillDevice(string from, string to, int port, string user, string password)
        {
            return delegate(Form form)
            {
                TestSupport.Field<TextBox>(form, "txtIPv4From").Text = from;
                TestSupport.Field<TextBox>(form, "txtIPv4To").Text = to ?? string.Empty;
                TestSupport.Field<TextBox>(form, "txtHttpPortNo").Text = port.ToString();
                TestSupport.Field<TextBox>(form, "txtUserName").Text = user;
                TestSupport.Field<TextBox>(form, "txtPassword").Text = password;
                TestSupport.Field<Button>(form, "btnSave").PerformClick();
            };
        }
    }

    /// <summary>
    /// The device stand-in of stubs/ serving the given devices on loopback addresses.
    /// </summary>
    public class Devices : IDisposable
    {
        private readonly Process m_Process;

        public Devices(params string[] specs)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(TestSupport.BinPath, "DeviceStandIn.exe") + "\" " + string.Join(" ", specs));
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            m_Process = Process.Start(info);
            foreach (string spec in specs)
            {
                string[] addr = spec.Split(',')[0].Split(':');
                TestSupport.WaitUntil(delegate { return IsListening(addr[0], int.Parse(addr[1])); }, 15000, "device " + spec);
            }
        }

        private static bool IsListening(string host, int port)
        {
            try
            {
                using (TcpClient client = new TcpClient(host, port)) return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        public void Dispose()
        {
            m_Process.Kill();
            m_Process.WaitForExit();
            m_Process.Dispose();
        }
    }
}
