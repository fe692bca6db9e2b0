/*
 * Test harness that writes a temporary controller system folder, points CONTROLLER_SYSTEM_PATH at
 * it and starts TpsHost.Host, which loads, installs and activates the view. A WinForms timer
 * answers every modal box with Answer and records its caption. Get and Click reach private fields
 * by reflection, and Pump runs the message loop for a while or until a condition holds. Tests are
 * not run in parallel, because the environment variable is process-wide and Pump, Click and the
 * dialog timer all rely on the calling thread's message loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TpsViewSafeMovePro.Tests
{
    /// <summary>
    /// The view started by the shell's stand-in on a controller system folder that the test writes;
    /// modal message boxes are answered and their captions kept.
    /// </summary>
    internal sealed class Pendant : IDisposable
    {
        /// <summary>
        /// The sample folder is copied next to the test binaries; these static reads run at type
        /// initialisation, so a missing file fails every test that touches Pendant.
        /// </summary>
        private static readonly string Sample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "system");
        public static readonly string SampleConfig = File.ReadAllText(Path.Combine(Sample, "internal/options/sc/sc_cfg.xml"));
        public static readonly string SampleController = File.ReadAllText(Path.Combine(Sample, "controller.xml"));

        /// <summary>
        /// A WinForms timer ticks only through the message loop of its thread, which runs during
        /// Pump, DoEvents or a modal box's own loop.
        /// </summary>
        private readonly System.Windows.Forms.Timer _dialogCloser = new System.Windows.Forms.Timer { Interval = 100 };

        /// <summary>A null text leaves that file out.</summary>
        public Pendant(string config, string controller)
        {
            // The folder and variable must exist before the host is created, because the host's
            // constructor loads the view.
            SystemPath = WriteSystem(config, controller);
            _dialogCloser.Tick += delegate
            {
                // ToList takes a snapshot, because closing a form changes OpenForms during the
                // loop.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (form.Modal)
                    {
                        Dialogs.Add(form.Text);
                        // Setting DialogResult on a modal form closes it and returns Answer to the
                        // code that showed it.
                        form.DialogResult = Answer;
                    }
                }
            };
            // The timer starts before Show so that boxes raised during install and activation,
            // which run in the host's OnLoad, are answered too.
            _dialogCloser.Start();
            Host = new TpsHost.Host();
            Host.Show();
            // 300 ms of pumping lets the view finish the setup it starts from OnLoad before a test
            // looks at it.
            Pump(() => false, 300);
        }

        public static Pendant OnSample() { return new Pendant(SampleConfig, SampleController); }

        public string SystemPath { get; private set; }
        public TpsHost.Host Host { get; private set; }
        public TpsViewSafeMovePro View { get { return (TpsViewSafeMovePro)Host.View; } }
        /// <summary>Captions of the message boxes shown, in order.</summary>
        public List<string> Dialogs { get; } = new List<string>();
        public DialogResult Answer { get; set; } = DialogResult.OK;

        /// <summary>Writes a controller system folder and points the controller at it.</summary>
        public static string WriteSystem(string config, string controller)
        {
            // A fresh GUID per call keeps folders from different tests apart.
            string path = Path.Combine(Path.GetTempPath(), "tpsview-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(path, "internal/options/sc"));
            if (config != null) File.WriteAllText(Path.Combine(path, "internal/options/sc/sc_cfg.xml"), config);
            if (controller != null) File.WriteAllText(Path.Combine(path, "controller.xml"), controller);
            // The variable is process-wide, so the most recent WriteSystem decides which folder
            // every reader sees.
            Environment.SetEnvironmentVariable("CONTROLLER_SYSTEM_PATH", path);
            return path;
        }

        public void WriteController(string xml)
        {
            // Overwrites the whole file; the view sees the change only on its next read.
            File.WriteAllText(Path.Combine(SystemPath, "controller.xml"), xml);
        }

        /// <summary>Runs the message loop until the condition holds or the time is up.</summary>
        public static bool Pump(Func<bool> until, int milliseconds = 3000)
        {
            // Example: with the default 3000 ms and a condition that never holds, the loop pumps
            // about every 20 ms until the deadline and then returns false.
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!until() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            // One last DoEvents and check, so a condition that becomes true right at the deadline
            // still counts.
            Application.DoEvents();
            return until();
        }

        public static T Get<T>(object target, string field)
        {
            // Walks the base types, because GetField with NonPublic does not return private fields
            // that a base class declares.
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (info != null) return (T)info.GetValue(target);
            }
            // A renamed field fails the test here instead of yielding a default value.
            throw new MissingFieldException(target.GetType().Name, field);
        }

        public static void Click(object target, string field)
        {
            object control = Get<object>(target, field);
            // Menu items and buttons use PerformClick; other controls get their protected OnClick
            // called by reflection, so a control without one throws.
            if (control is DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem)
                ((DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem)control).PerformClick();
            else if (control is System.Windows.Forms.Button)
                ((System.Windows.Forms.Button)control).PerformClick();
            else
                control.GetType().GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
            // Processes messages the click posted before the caller checks the result.
            Application.DoEvents();
        }

        public void Dispose()
        {
            // The timer goes first so that it no longer ticks; Close runs the host's OnFormClosed,
            // which deactivates, uninstalls and disposes the view, and the folder is deleted only
            // after that.
            _dialogCloser.Dispose();
            Host.Close();
            Host.Dispose();
            Application.DoEvents();
            Directory.Delete(SystemPath, true);
        }

        /// <summary>Runs a test body on a thread of its own, as a window's thread.</summary>
        public static void Run(Action body)
        {
            // Windows Forms needs an STA thread; the error is rethrown on the test thread through
            // ExceptionDispatchInfo, which keeps its original stack trace.
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                try { body(); }
                catch (Exception ex) { error = ex; }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }
    }
}
