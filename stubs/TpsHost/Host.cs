// Stand-in for the pendant shell: it does the shell's part for one view and no more. It loads
// TpsViewSafeMovePro.dll, creates the class its start-panel attribute names, installs and activates it
// in a window, prints the messages the view sends to the shell, and takes the view down when the
// window closes.
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Taf.Base;
using DRAVEVIO.Robotics.Tps.Taf;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using DRAVEVIO.Robotics.WinCore.TPAppFwkRuntime;

namespace TpsHost
{
    public class Host : Form
    {
        public Host()
        {
            ClientSize = new Size(640, TpsForm.TitleBarHeight + 390 + TpsForm.MenuBarHeight);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            TafReflector.MessageSent += OnMessage;

            Assembly assembly = TafAssembly.Load("TpsViewSafeMovePro.dll");
            foreach (Type type in assembly.GetExportedTypes())
            {
                TacStartPanelInfoAttribute info = (TacStartPanelInfoAttribute)Attribute.GetCustomAttribute(type, typeof(TacStartPanelInfoAttribute));
                if (info != null)
                {
                    Text = new ResourceManager(info.ResourceBaseName, TafAssembly.Load(info.ResourceAssembly)).GetString(info.TitleTextId);
                    View = (TpsForm)Activator.CreateInstance(assembly.GetType(info.TypeName));
                }
            }
            View.Location = new Point(0, TpsForm.TitleBarHeight);
            Controls.Add(View);
        }

        /// <summary>The view the start panel names.</summary>
        public TpsForm View { get; private set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ((ITpsViewSetup)View).Install(this, null);
            ((ITpsViewActivation)View).Activate();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            ((ITpsViewActivation)View).Deactivate();
            ((ITpsViewSetup)View).Uninstall();
            View.Dispose();
            TafReflector.MessageSent -= OnMessage;
            base.OnFormClosed(e);
        }

        private static void OnMessage(TafReflectionMessage message)
        {
            Console.WriteLine("Shell message to {0}: {1} {2}", message.Receiver, message.Command, message.Data);
        }

        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new Host());
        }
    }
}
