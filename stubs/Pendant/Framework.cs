// Stand-in for the pendant framework: message box events, resources and exception reporting, the view
// interfaces and start-panel attributes, and the message channel to the pendant shell.
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.GTPU.Windows.Forms
{
    public delegate void MessageBoxEventHandler(object sender, MessageBoxEventArgs e);

    public class MessageBoxEventArgs : EventArgs
    {
        public MessageBoxEventArgs(DialogResult result) { DialogResult = result; }
        public DialogResult DialogResult { get; private set; }
    }
}

namespace DRAVEVIO.Robotics.Tps.Resources
{
    public static class ExceptionHandler
    {
        /// <summary>Reports a handled exception on standard error.</summary>
        public static void HandleException(object source, string location, Exception ex)
        {
            Console.Error.WriteLine("{0} {1}: {2}", source, location, ex);
        }

        public static void TraceHandledSystemExceptions(object source, string location, Exception ex)
        {
            HandleException(source, location, ex);
        }

        /// <summary>Throws the exception on to the caller.</summary>
        public static void ReThrowException(object source, string location, Exception ex)
        {
            ExceptionDispatchInfo.Capture(ex).Throw();
        }

        /// <summary>Throws a new exception with the message given and the original inside.</summary>
        public static void GenerateException(object source, string location, Exception ex, string message)
        {
            throw new Exception(message, ex);
        }
    }

    public class TpsResourceManager : ResourceManager
    {
        public TpsResourceManager() { }

        public TpsResourceManager(string baseName, Assembly assembly) : base(baseName, assembly) { }

        public Image GetImage(string name)
        {
            return (Image)GetObject(name);
        }
    }
}

namespace DRAVEVIO.Robotics.Tps.Taf
{
    public interface ITpsViewSetup
    {
        bool Install(object sender, object data);
        void Uninstall();
    }

    public interface ITpsViewActivation
    {
        void Activate();
        void Deactivate();
    }
}

namespace DRAVEVIO.Robotics.Taf.Base
{
    public enum TacStartPanelItemTag { Steering }
    public enum TacContainerType { SteeringPanel }
    public enum TacStartupMode { OnRequest }

    /// <summary>Names the view class that the shell creates from the start panel.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TacStartPanelInfoAttribute : Attribute
    {
        public TacStartPanelInfoAttribute(string titleTextId, string assemblyName, string typeName)
        {
            TitleTextId = titleTextId;
            AssemblyName = assemblyName;
            TypeName = typeName;
        }

        public string TitleTextId { get; private set; }
        public string AssemblyName { get; private set; }
        public string TypeName { get; private set; }
        public TacStartPanelItemTag ItemTag { get; set; }
        public string ImagePath { get; set; }
        public string ResourceAssembly { get; set; }
        public string ResourceBaseName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TacAttribute : Attribute
    {
        public TacAttribute(TacContainerType containerType, string titleTextId, string imagePath) { }

        public TacStartupMode StartupMode { get; set; }
    }

    public static class TafAssembly
    {
        /// <summary>Loads an assembly file from the application's folder.</summary>
        public static Assembly Load(string fileName)
        {
            return Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName));
        }
    }
}

namespace DRAVEVIO.Robotics.WinCore.TPAppFwkRuntime
{
    public class TafReflectionMessage
    {
        public TafReflectionMessage(string receiver, string command, object sender)
        {
            Receiver = receiver;
            Command = command;
            Sender = sender;
        }

        public string Receiver { get; private set; }
        public string Command { get; private set; }
        public object Sender { get; private set; }
        public object Data { get; set; }
    }

    public static class TafReflector
    {
        /// <summary>Raised for every message sent; the shell listens.</summary>
        public static event Action<TafReflectionMessage> MessageSent;

        public static void SendTafReflectorMessage(TafReflectionMessage message)
        {
            Action<TafReflectionMessage> handler = MessageSent;
            if (handler != null)
            {
                handler(message);
            }
        }
    }
}
