/*
 * Provides one shared wrapper around a controller connection, created on first use under a lock.
 * The wrapper keeps the current operating mode and state cached and passes the controller's change
 * events on to its own subscribers. Public members call CreateController first, so the connection
 * is rebuilt if it has been disposed. Further helpers look up the RAPID task that drives a named
 * mechanical unit.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Tps.Resources;

//Contains controller specific helper functions

namespace DRAVEVIO.Robotics.Helper
{
    public class DRAVEVIOController : IDisposable
    {
        /// <summary>
        /// The lock makes concurrent first calls share a single instance. The first call also
        /// connects, so a connection failure surfaces here.
        /// </summary>
        public static DRAVEVIOController GetInstance()
        {
            try
            {
                lock (ObjLock)
                {
                    return _dravevioController ?? (_dravevioController = new DRAVEVIOController());
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException("DravevioController", "GetInstance", ex);
                throw;
            }
        }

        /// <summary>
        /// Protected, so instances come from GetInstance or from a subclass.
        /// </summary>
        protected DRAVEVIOController()
        {
            try
            {
                CreateController();
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "DRAVEVIOController", ex);
                throw;
            }
        }

        /// <summary>
        /// Creates the Controller object.
        /// </summary>
        private void CreateController() 
        {
            try 
            {
                // Repeated calls are cheap once a connection exists. After Dispose clears the
                // field, the next call makes a new connection and subscribes to it again.
                if (_dravevioCtrl != null) return;

                _dravevioCtrl = new Controller();
                if (_dravevioCtrl == null) return;
                // make sure we register the variables calls first, so they are ready when called
                CtrlOpMode = _dravevioCtrl.OperatingMode;
                CtrlStatus = _dravevioCtrl.State;
                _dravevioCtrl.OperatingModeChanged += _dravevioController_OperatingModeChanged;
                _dravevioCtrl.StateChanged += _dravevioController_StateChanged;
            }
            catch (Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "CreateController", ex);
                throw;
            }
        }

        #region Dispose
        /// <summary>
        /// Suppresses finalization because all cleanup is done here.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.String.ToLower"),
         SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.String.CompareTo")]
        protected virtual void Dispose(bool disposing)
        {
            // Only explicit disposal releases anything.
            if (!disposing) return;
            try
            {
                // Dispose of the managed/unmanaged thingies
                if (_dravevioCtrl != null)
                {
                    _dravevioCtrl.OperatingModeChanged -= _dravevioController_OperatingModeChanged;
                    _dravevioCtrl.StateChanged -= _dravevioController_StateChanged;
                    _dravevioCtrl.Dispose();
                    _dravevioCtrl = null;
                }
                // Clearing the shared instance makes the next GetInstance build a fresh wrapper.
                _dravevioController = null;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "Dispose", ex);
            }
        }
        #endregion

        #region EventPropagation
        /// <summary>
        /// A private backing event behind public add and remove accessors, so outside code can
        /// subscribe but cannot raise it.
        /// </summary>
        private event EventHandler<OperatingModeChangedEventArgs> DRAVEVIOControllerOperatingModeChanged;
        public event EventHandler<OperatingModeChangedEventArgs> CtrlOpModeChanged
        {
            add { DRAVEVIOControllerOperatingModeChanged += value; }
            remove { DRAVEVIOControllerOperatingModeChanged -= value; }
        }

        private event EventHandler<StateChangedEventArgs> DRAVEVIOControllerStateChanged;
        public event EventHandler<StateChangedEventArgs> CtrlStateChanged
        {
            add { DRAVEVIOControllerStateChanged += value; }
            remove { DRAVEVIOControllerStateChanged -= value; }
        }


        /// <summary>
        /// Updates the cached state before forwarding, so subscribers that read CtrlStatus see the
        /// new value.
        /// </summary>
        private void _dravevioController_StateChanged(object sender, StateChangedEventArgs e)
        {
            CtrlStatus = e.NewState;
            //------
            //Fire event now
            EventHandler<StateChangedEventArgs> handler = DRAVEVIOControllerStateChanged;
            // Calls each subscriber separately, so one that throws is handled and the remaining
            // subscribers still run.
            if (handler != null)
            {
                foreach (EventHandler<StateChangedEventArgs> target in handler.GetInvocationList())
                {
                    try
                    {
                        target(sender, e);
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandler.HandleException(this, "_dravevioController_StateChanged", ex);
                    }
                }
            }
        }

        /// <summary>
        /// Works the same way as the state handler, for operating-mode changes.
        /// </summary>
        private void _dravevioController_OperatingModeChanged(object sender, OperatingModeChangedEventArgs e)
        {
            CtrlOpMode = e.NewOperatingMode;
            //------
            //Fire event now
            EventHandler<OperatingModeChangedEventArgs> handler = DRAVEVIOControllerOperatingModeChanged;
            if (handler != null)
            {
                foreach (EventHandler<OperatingModeChangedEventArgs> target in handler.GetInvocationList())
                {
                    try
                    {
                        target(sender, e);
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandler.HandleException(this, "_dravevioController_OperatingModeChanged", ex);
                    }
                }
            }
        }
        #endregion

        
        /// <summary>Gets or sets the ctrl status object, should be interpreted as RW by us because we can register for status changes</summary>
        public ControllerState CtrlStatus { get; private set; }

        /// <summary>Gets or sets the ctrl operating mode object, should be interpreted as RW by us because we can register for status changes</summary>
        public ControllerOperatingMode CtrlOpMode { get; private set; }

        /// <summary>
        /// Connects on demand, so this never returns a disposed connection.
        /// </summary>
        public Controller Ctrl {
            get { CreateController(); return _dravevioCtrl; }
        }

        public string SystemName
        {
            // Ensures a connection exists before reading the system name.
            get { CreateController(); return Controllers.SystemInfoDomain.SystemInfo.SystemName; }
        }
        
        /// <summary>
        /// True everywhere except on Windows CE.
        /// </summary>
        public static bool IsVirtual
        {
            get { return !(Environment.OSVersion.Platform == PlatformID.WinCE); }
        }

        /// <summary>
        /// Returns the task of the first unit whose name matches, ignoring case, or an empty string
        /// if none matches.
        /// </summary>
        public string GetMotionTaskName(string mechanicalUnitName) 
        {
            CreateController();
            using (Controllers.MotionDomain.MotionSystem ms = _dravevioCtrl.MotionSystem) {
                var mechanicalUnits = ms.GetMechanicalUnits();
                try {
                    foreach (Controllers.MotionDomain.MechanicalUnit mgrpToPath in mechanicalUnits) {
                        if (mgrpToPath.Name.Equals(mechanicalUnitName, StringComparison.OrdinalIgnoreCase))
                            return mgrpToPath.Task;
                    }
                    return string.Empty;
                }
                finally {
                    // Runs even after the early return above, so every unit object fetched is
                    // disposed, not just the ones that were checked.
                    foreach (Controllers.MotionDomain.MechanicalUnit mechanicalUnit in mechanicalUnits)
                        mechanicalUnit.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns null when no mechanical unit matches the name; otherwise it asks the
        /// controller's RAPID domain for the task by name.
        /// </summary>
        public Controllers.RapidDomain.Task GetMotionTask(string mechanicalUnitName)
        {
            CreateController();
            var motionTask = GetMotionTaskName(mechanicalUnitName);
            if (string.IsNullOrEmpty(motionTask))
                return null;
            return _dravevioCtrl.Rapid.GetTask(motionTask);
        }

        /// <summary>
        /// A static lock guards creation of the shared instance.
        /// </summary>
        private static readonly object ObjLock = new object();

        private static DRAVEVIOController _dravevioController;
        /// <summary>
        /// The per-instance connection, created by CreateController and released by Dispose.
        /// </summary>
        private Controller _dravevioCtrl;
    }
}
