// Stand-in for the robot controller SDK (DRAVEVIO.Robotics.Controllers): state, operating mode,
// mechanical units and the RAPID tasks' joint values, read from controller.xml (see ControllerSystem).
using System;
using System.IO;
using System.Linq;
using System.Xml;

namespace DRAVEVIO.Robotics
{
    public class GeneralException : Exception { }

    public class InternalException : GeneralException
    {
        public string ExtendedErrorInformation { get { return ToString(); } }
    }
}

namespace DRAVEVIO.Robotics.Controllers
{
    public enum ControllerState { Unknown, Init, MotorsOff, MotorsOn, GuardStop, EmergencyStop, SystemFailure }

    public enum ControllerOperatingMode { Unknown, Init, Auto, ManualReducedSpeed, ManualFullSpeed }

    public class StateChangedEventArgs : EventArgs
    {
        public StateChangedEventArgs(ControllerState newState) { NewState = newState; }
        public ControllerState NewState { get; private set; }
    }

    public class OperatingModeChangedEventArgs : EventArgs
    {
        public OperatingModeChangedEventArgs(ControllerOperatingMode mode) { NewOperatingMode = mode; }
        public ControllerOperatingMode NewOperatingMode { get; private set; }
    }

    public delegate void StateChangedEventHandler(object sender, StateChangedEventArgs e);

    public class Controller : IDisposable
    {
        public Controller()
        {
            ControllerSystem.Start();
            ControllerSystem.Changed += OnChanged;
        }

        public ControllerState State
        {
            get { return ControllerSystem.Enum(ControllerSystem.Root, "state", ControllerState.Unknown); }
        }

        public ControllerOperatingMode OperatingMode
        {
            get { return ControllerSystem.Enum(ControllerSystem.Root, "operatingMode", ControllerOperatingMode.Unknown); }
        }

        public event EventHandler<StateChangedEventArgs> StateChanged;
        public event EventHandler<OperatingModeChangedEventArgs> OperatingModeChanged;

        public MotionDomain.MotionSystem MotionSystem { get { return new MotionDomain.MotionSystem(); } }

        public RapidDomain.Rapid Rapid { get { return new RapidDomain.Rapid(); } }

        public void Dispose()
        {
            ControllerSystem.Changed -= OnChanged;
        }

        private void OnChanged(XmlElement old, XmlElement now)
        {
            ControllerState state = ControllerSystem.Enum(now, "state", ControllerState.Unknown);
            if (state != ControllerSystem.Enum(old, "state", ControllerState.Unknown) && StateChanged != null)
            {
                StateChanged(this, new StateChangedEventArgs(state));
            }
            ControllerOperatingMode mode = ControllerSystem.Enum(now, "operatingMode", ControllerOperatingMode.Unknown);
            if (mode != ControllerSystem.Enum(old, "operatingMode", ControllerOperatingMode.Unknown) && OperatingModeChanged != null)
            {
                OperatingModeChanged(this, new OperatingModeChangedEventArgs(mode));
            }
        }
    }
}

namespace DRAVEVIO.Robotics.Controllers.SystemInfoDomain
{
    public static class SystemInfo
    {
        public static string SystemName { get { return Path.GetFileName(ControllerSystem.Path); } }
    }
}

namespace DRAVEVIO.Robotics.Controllers.IOSystemDomain
{
    public class DigitalSignal : IDisposable
    {
        public void Dispose() { }
    }
}

namespace DRAVEVIO.Robotics.Controllers.MotionDomain
{
    public class MotionSystem : IDisposable
    {
        public MechanicalUnit[] GetMechanicalUnits()
        {
            XmlElement root = ControllerSystem.Root;
            return root == null ? new MechanicalUnit[0] : root.SelectNodes("MechanicalUnit").Cast<XmlElement>()
                .Select(e => new MechanicalUnit { Name = e.GetAttribute("name"), Task = e.GetAttribute("task") }).ToArray();
        }

        public void Dispose() { }
    }

    public class MechanicalUnit : IDisposable
    {
        public string Name { get; internal set; }
        public string Task { get; internal set; }
        public void Dispose() { }
    }
}

namespace DRAVEVIO.Robotics.Controllers.RapidDomain
{
    public class Rapid
    {
        /// <summary>The RAPID task of that name, or null when the controller has none.</summary>
        public Task GetTask(string name)
        {
            return ControllerSystem.Find(string.Format("Task[@name='{0}']", name)) == null ? null : new Task(name);
        }
    }

    public class Task
    {
        private readonly string _name;

        internal Task(string name) { _name = name; }

        /// <summary>The task's current joint values, in deg or mm; unused external axes hold 9E9.</summary>
        public JointTarget GetJointTarget()
        {
            XmlElement e = ControllerSystem.Find(string.Format("Task[@name='{0}']", _name));
            if (e == null)
            {
                throw new InvalidOperationException("No task " + _name);
            }
            double[] j = ControllerSystem.Numbers(e, "joints").Concat(Enumerable.Repeat(0.0, 6)).ToArray();
            double[] x = ControllerSystem.Numbers(e, "external").Concat(Enumerable.Repeat(9E9, 6)).ToArray();
            JointTarget target = new JointTarget();
            target.RobAx = new RobJoint { Rax_1 = (float)j[0], Rax_2 = (float)j[1], Rax_3 = (float)j[2], Rax_4 = (float)j[3], Rax_5 = (float)j[4], Rax_6 = (float)j[5] };
            target.ExtAx = new ExtJoint { Eax_a = (float)x[0], Eax_b = (float)x[1], Eax_c = (float)x[2], Eax_d = (float)x[3], Eax_e = (float)x[4], Eax_f = (float)x[5] };
            return target;
        }
    }

    public struct JointTarget
    {
        public RobJoint RobAx;
        public ExtJoint ExtAx;
    }

    public struct RobJoint
    {
        public float Rax_1, Rax_2, Rax_3, Rax_4, Rax_5, Rax_6;
    }

    public struct ExtJoint
    {
        public float Eax_a, Eax_b, Eax_c, Eax_d, Eax_e, Eax_f;
    }
}
