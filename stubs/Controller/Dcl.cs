// Stand-in for the safety controller link (DRAVEVIO.Robotics.Dcl): the system path, the supervision
// status per drive module and the last violation, read from controller.xml (see ControllerSystem).
using System;
using System.IO;
using System.Xml;
using DRAVEVIO.Robotics.Controllers;

namespace DRAVEVIO.Robotics.Dcl
{
    public enum SupervisionType
    {
        None,
        AxisPosition,
        AxisSpeed,
        StandStill,
        ToolOrientation,
        ToolPosition,
        ToolSpeed,
        SSV = ToolSpeed,
        Speed,
        SafetyStop,
        AxisSafePosSuperv,
        PositionSafePosSuperv
    }

    public class SupervisionStatus
    {
        private double[] _tcp, _flange, _flangeOrientation, _axes;

        public SupervisionStatus()
        {
            LastSafetyViolation = new LastViolation();
            ToolPositionActiveStatus = ToolPositionViolationStatus = AxisRangeActiveStatus = AxisRangeViolationStatus = new bool[0];
        }

        public int DriveModuleId { get; private set; }
        public int ToolId { get; private set; }
        public LastViolation LastSafetyViolation { get; private set; }
        public bool[] ToolPositionActiveStatus { get; private set; }
        public bool[] ToolPositionViolationStatus { get; private set; }
        public bool[] AxisRangeActiveStatus { get; private set; }
        public bool[] AxisRangeViolationStatus { get; private set; }

        /// <summary>World position of the TCP at the violation, mm.</summary>
        public double[] GetTCP() { return _tcp; }
        public double[] GetFlangePosition() { return _flange; }
        public double[] GetFlangeOrientation() { return _flangeOrientation; }
        /// <summary>Axis positions at the violation in rad (m for a track), in the drive module's axis order.</summary>
        public double[] GetAxesPositions() { return _axes; }

        internal static SupervisionStatus Read(XmlElement module, bool lastViolation)
        {
            XmlElement s = (XmlElement)module.SelectSingleNode("Status");
            XmlElement v = (XmlElement)module.SelectSingleNode("LastViolation");
            if ((lastViolation ? v : s) == null)
            {
                return null;
            }
            SupervisionStatus status = new SupervisionStatus { DriveModuleId = int.Parse(module.GetAttribute("id")) };
            if (s != null)
            {
                status.ToolId = int.Parse(s.GetAttribute("toolId"));
                status.ToolPositionActiveStatus = ControllerSystem.Flags(s, "toolPositionActive");
                status.ToolPositionViolationStatus = ControllerSystem.Flags(s, "toolPositionViolated");
                status.AxisRangeActiveStatus = ControllerSystem.Flags(s, "axisRangeActive");
                status.AxisRangeViolationStatus = ControllerSystem.Flags(s, "axisRangeViolated");
            }
            if (lastViolation)
            {
                status.ToolId = int.Parse(v.GetAttribute("toolId"));
                status.LastSafetyViolation = new LastViolation
                {
                    LastViolationType = (SupervisionType)Enum.Parse(typeof(SupervisionType), v.GetAttribute("type")),
                    LastViolatedSupervisionId = int.Parse(v.GetAttribute("supervisionId")),
                    ViolatingSsvIds = ControllerSystem.Flags(v, "ssv")
                };
                status._tcp = ControllerSystem.Numbers(v, "tcp");
                status._flange = ControllerSystem.Numbers(v, "flange");
                status._flangeOrientation = ControllerSystem.Numbers(v, "flangeOrientation");
                status._axes = ControllerSystem.Numbers(v, "axes");
            }
            return status;
        }

        public class LastViolation
        {
            public SupervisionType LastViolationType { get; internal set; }
            public int LastViolatedSupervisionId { get; internal set; }
            /// <summary>One flag per geometry of the violated tool; true marks the violating one.</summary>
            public bool[] ViolatingSsvIds { get; internal set; }
        }
    }

    public class Controller : IDisposable
    {
        public delegate void StateChangeHandler(object sender, StateTypeArgs state);
        public delegate void OperatingModeChangeHandler(object sender, OperatingModeTypeArgs mode);

        public enum StateType { Unknown, Init, MotorsOff, MotorsOn, GuardStop, EmergencyStop, SystemFailure }

        public class StateTypeArgs : EventArgs
        {
            public StateType State { get; internal set; }
        }

        public class OperatingModeTypeArgs : EventArgs { }

        public event StateChangeHandler StateChange;
        public event OperatingModeChangeHandler OperatingModeChange;

        public Controller()
        {
            ControllerSystem.Start();
            ControllerSystem.Changed += OnChanged;
        }

        /// <summary>Gives the controller system folder; negative when there is none.</summary>
        public int GetSystemPath(ref string systemPath, ref string mode)
        {
            systemPath = ControllerSystem.Path;
            return systemPath == null ? -1 : 0;
        }

        /// <summary>
        /// The drive module's current status, or the one stored at its last violation; negative when
        /// the controller has no such status.
        /// </summary>
        public int GetSafetySupervisionStatus(short driveModuleId, bool getLastViolation, ref SupervisionStatus status)
        {
            XmlElement module = ControllerSystem.Find(string.Format("DriveModule[@id='{0}']", driveModuleId));
            SupervisionStatus read = module == null ? null : SupervisionStatus.Read(module, getLastViolation);
            if (read == null)
            {
                return -1;
            }
            status = read;
            return 0;
        }

        public void Dispose()
        {
            ControllerSystem.Changed -= OnChanged;
        }

        private void OnChanged(XmlElement old, XmlElement now)
        {
            StateType state = ControllerSystem.Enum(now, "state", StateType.Unknown);
            if (state != ControllerSystem.Enum(old, "state", StateType.Unknown) && StateChange != null)
            {
                StateChange(this, new StateTypeArgs { State = state });
            }
            if (ControllerSystem.Enum(now, "operatingMode", ControllerOperatingMode.Unknown) !=
                ControllerSystem.Enum(old, "operatingMode", ControllerOperatingMode.Unknown) && OperatingModeChange != null)
            {
                OperatingModeChange(this, new OperatingModeTypeArgs());
            }
        }
    }

    /// <summary>Files on the controller; the stand-in's controller file system is the local one.</summary>
    public class FileSystem : IDisposable
    {
        public bool FileExists(string controllerPath) { return File.Exists(controllerPath); }

        public void GetFileUsingPath(string controllerPath, string localPath) { File.Copy(controllerPath, localPath, true); }

        public void Dispose() { }
    }

    public static class ExceptionHelp
    {
        public static void HandleException(string fileName, string methodName, Exception ex)
        {
            Console.Error.WriteLine("{0} {1}: {2}", fileName, methodName, ex);
        }

        public static void TraceHandledSystemExceptions(object sender, string methodName, Exception ex)
        {
            Console.Error.WriteLine("{0} {1}: {2}", sender, methodName, ex);
        }
    }
}

namespace DRAVEVIO.Robotics.Dcl.Alg
{
    public enum StateTypes { NotViolated = 0, Active = 1, Violated = 2, Undefined = 3 }
}
