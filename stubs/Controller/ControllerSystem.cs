// Stand-in for the robot controller: its whole state comes from the controller system folder named by
// the environment variable CONTROLLER_SYSTEM_PATH, whose controller.xml is read again whenever it changes.
//
// controller.xml (joint values in deg, or mm for a track; status flags as lists of 0 and 1):
// <Controller state="MotorsOn" operatingMode="Auto">
//   <MechanicalUnit name="ROB_1" task="T_ROB1"/>...
//   <Task name="T_ROB1" joints="j1 j2 j3 j4 j5 j6" external="e1 ..."/>...      (missing external axes: 9E9)
//   <DriveModule id="1">
//     <Status toolId toolPositionActive toolPositionViolated axisRangeActive axisRangeViolated/>
//     <LastViolation type supervisionId toolId ssv tcp flange flangeOrientation axes/>  (optional; mm, q1 = w,
//   </DriveModule>...                                                              axes in rad, or m for a track)
// </Controller>
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;

namespace DRAVEVIO.Robotics.Controllers
{
    internal static class ControllerSystem
    {
        private static readonly object Sync = new object();
        private static Timer _watch;
        private static string _text;

        public static string Path
        {
            get { return Environment.GetEnvironmentVariable("CONTROLLER_SYSTEM_PATH"); }
        }

        /// <summary>The current controller.xml, or null when there is none.</summary>
        public static XmlElement Root { get; private set; }

        /// <summary>Raised with the old and the new root after controller.xml changed on disk.</summary>
        public static event Action<XmlElement, XmlElement> Changed;

        /// <summary>Reads controller.xml for a new connection, and from then on watches it for changes.</summary>
        public static void Start()
        {
            lock (Sync)
            {
                Reload();
                if (_watch == null)
                {
                    _watch = new Timer(delegate { Poll(); }, null, 300, 300);
                }
            }
        }

        private static void Poll()
        {
            XmlElement old = Root;
            bool changed;
            lock (Sync)
            {
                changed = Reload();
            }
            Action<XmlElement, XmlElement> handler = Changed;
            if (changed && handler != null)
            {
                handler(old, Root);
            }
        }

        private static bool Reload()
        {
            string file = Path == null ? null : System.IO.Path.Combine(Path, "controller.xml");
            string text = null;
            try
            {
                text = file != null && File.Exists(file) ? File.ReadAllText(file) : null;
            }
            catch (IOException)
            {
                return false;   // being written: read it at the next poll
            }
            if (text == _text)
            {
                return false;
            }
            XmlElement root = null;
            if (text != null)
            {
                XmlDocument doc = new XmlDocument();
                try
                {
                    doc.LoadXml(text);
                    root = doc.DocumentElement;
                }
                catch (XmlException ex)
                {
                    Console.Error.WriteLine("controller.xml: " + ex.Message);
                    return false;
                }
            }
            _text = text;
            Root = root;
            return true;
        }

        public static T Enum<T>(XmlElement root, string attribute, T none) where T : struct
        {
            T value;
            return root != null && System.Enum.TryParse(root.GetAttribute(attribute), out value) ? value : none;
        }

        public static XmlElement Find(string path)
        {
            XmlElement root = Root;
            return root == null ? null : (XmlElement)root.SelectSingleNode(path);
        }

        public static double[] Numbers(XmlElement e, string attribute)
        {
            return e.GetAttribute(attribute).Split((char[])null, StringSplitOptions.RemoveEmptyEntries)
                .Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
        }

        public static bool[] Flags(XmlElement e, string attribute)
        {
            return Numbers(e, attribute).Select(n => n != 0).ToArray();
        }
    }
}
