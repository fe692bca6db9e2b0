/*
 * Wraps one safety-configuration drive module and answers questions about its supervisions for the
 * view. The constructor connects a SafetyViolationManager for the module's Id and routes its
 * violation events through OnSafetyViolation. That method records the status as
 * LastViolatedSupervisionStatus before notifying subscribers, and Status, IsZoneViolated,
 * IsRangeViolated, ViolatedTool and GetViolatedRangeId all read that recorded status.
 * Active-supervision checks instead read a full system supervision status fetched through
 * GetCurrentSupervisionStatus and cached for three seconds, which ActiveTool also relies on. Joint
 * helpers build an axis map and convert raw joint values by transmission type.
 */
using System;
using System.Text;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Safety;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Taf;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.Helper;
using DRAVEVIO.Robotics.Dcl;

namespace TpsViewSafeMovePro
{
    public class DriveModuleManager : IDisposable, ITpsViewActivation
    {
        #region events

        /// <summary>
        /// Occur when a safety violation happen.
        /// </summary>
        public event SafetyViolationEventHandler SafetyViolation;

        /// <summary>
        /// Throw a safety violation event caused by some surpervision's violation.
        /// </summary>
        private void OnSafetyViolation(object sender, SafetyViolationEventArgs args)
        {
            // A null args is ignored entirely, so it never clears the stored last violation and no
            // subscriber is notified.
            if (args != null)
            {
                //update local last violated supervision status
                LastViolatedSupervisionStatus = args.Status;

                //Invoke event
                Delegate[] targets = null;
                if (SafetyViolation != null)
                {
                    // The invocation list is walked one delegate at a time so a throwing handler
                    // is reported through HandleException while the remaining subscribers are
                    // still called.
                    targets = SafetyViolation.GetInvocationList();
                }

                if (targets != null)
                {
                    SafetyViolationEventHandler handler;
                    foreach (Delegate target in targets)
                    {
                        handler = target as SafetyViolationEventHandler;
                        try
                        {
                            handler(this, args);
                        }
                        catch (Exception ex)
                        {
                            DRAVEVIO.Robotics.Dcl.ExceptionHelp.HandleException("DriveModuleManager.cs", "OnSafetyViolation", ex);
                        }
                    }
                }
            }
            
            
        }
        #endregion
        #region private fields
        private DRAVEVIOController _dravevioCtrl = null;
        private DRAVEVIO.Robotics.Controllers.RapidDomain.Task _robotTask = null;

        //the drive module to be handled
        private DRAVEVIO.Robotics.Safety.DriveModule _driveModule = null;

        /// <summary>
        /// Rotation value held for callers; it starts at 0 and no other member of this class reads
        /// it.
        /// </summary>
        private int _iView_XY_Rotation;

        // a drive module may have many safety violations 
        // caused by different supervisions(safe zone, safe range...)
        private SafetyViolationManager _safetyViolationMgr = null;

        /// <summary>
        /// Seeded from the manager's stored last violation at construction and replaced on each
        /// violation event; null means no violation is known, which Status reports as OK.
        /// </summary>
        private DRAVEVIO.Robotics.Dcl.SupervisionStatus _lastViolatedSupervisionStatus;        

        // NOTE: System supervision status data - refreshed by GetCurrentSupervisionStatus()
        private DRAVEVIO.Robotics.Dcl.SupervisionStatus    _sysSupervisionStatus;                 ///< Full system supervision status
        /// <summary>
        /// Null until the first fetch, which makes GetCurrentSupervisionStatus query on its first
        /// call.
        /// </summary>
        private DateTime? _sysSupervisionStatusTimestamp = null;      ///< Last/current full system supervision status time stamp
#endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="driveModule">Drive module to be handled</param>
        public DriveModuleManager(DRAVEVIO.Robotics.Safety.DriveModule driveModule)
        {
            try
            {
                // The cache is reset first so that even an early return below leaves no status
                // cached.
                _sysSupervisionStatusTimestamp = null;
                _sysSupervisionStatus = null;

                _driveModule = driveModule;
                _iView_XY_Rotation = 0;
                _dravevioCtrl = DRAVEVIOController.GetInstance();
                // Without a drive module or robot the constructor returns early, leaving
                // _robotTask and _safetyViolationMgr null; GetCurrentSupervisionStatus then
                // returns null and GetJointTarget falls back to a default JointTarget.
                if (_driveModule == null)
                {
                    return;
                }

                if (_driveModule.Robot == null)
                {
                    return;
                }

                // The motion task is looked up by the robot's name and is only used by
                // GetJointTarget.
                _robotTask = _dravevioCtrl.GetMotionTask(_driveModule.Robot.Name);                

                _lastViolatedSupervisionStatus = null;
                _safetyViolationMgr = new SafetyViolationManager(driveModule.Id);
                if (_safetyViolationMgr != null)
                {
                    // After subscribing, the manager's stored last violation is read so a
                    // violation that happened before this object existed still shows in Status.
                    _safetyViolationMgr.SafetyViolation += new SafetyViolationEventHandler(this.OnSafetyViolation);
                    DRAVEVIO.Robotics.Dcl.SupervisionStatus lastStatus = _safetyViolationMgr.GetLastViolationStatus();
                    if (lastStatus != null)
                    {
                        _lastViolatedSupervisionStatus = lastStatus;
                    }
                }
            
            }
            catch (DRAVEVIO.Robotics.InternalException ex)
            {
                // On any platform other than WinCE (IsVirtual) an InternalException caused by a
                // missing file is swallowed and the object is returned partly built; any other
                // InternalException goes to ReThrowException.
                if (ex.InnerException != null && 
                    ex.InnerException is System.IO.FileNotFoundException &&
                    IsVirtual) 
                {
                    return;
                }
                ExceptionHandler.ReThrowException(this, "DriveModuleManager.ctor", ex);
            }
            catch (DRAVEVIO.Robotics.GeneralException ex)
            {
                ExceptionHandler.ReThrowException(this, "DriveModuleManager.ctor", ex);
            }
            catch (System.Exception sysEx)
            {
                // Other system exceptions are wrapped with the drive module Id as context.
                ExceptionHandler.GenerateException(this, "DriveModuleManager.ctor", sysEx, String.Format("Drive module {0}", driveModule.Id));
            }
        }
        #endregion

        #region public properties
        public DRAVEVIO.Robotics.Safety.DriveModule DriveModule
        {
            get
            {
                return _driveModule;
            }
        }

        public DRAVEVIOController Controller
        {
            get
            {
                return _dravevioCtrl;
            }
        }

        public int DriveModuleId
        {
            get
            {
                return _driveModule.Id;
            }
        }

        public int ViewXYRotation
        {
            get
            {
                return _iView_XY_Rotation;
            }
            set
            {
                try
                {
                    _iView_XY_Rotation = value;
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(this, "ViewXYRotation.set", ex);
                }
            }
        }

        /// <summary>
        /// Is real controller or virtual controller
        /// </summary>
        public bool IsVirtual
        {
            get
            {
                // True on every platform other than WinCE, so a desktop run counts as virtual.
                return !(Environment.OSVersion.Platform == PlatformID.WinCE);
            }
        }

        /// <summary>
        /// Safety status of drive module
        /// </summary>
        public SafetyStatus Status
        {
            get
            {
                // Unknown is never returned: the result is Violation when the stored last
                // violation has one of the six supported types, otherwise OK, including when
                // nothing is stored.
                SafetyStatus status = SafetyStatus.Unknown;
                if (HasSupportedLastViolation())
                {
                    status = SafetyStatus.Violation;
                }
                else
                {
                    status = SafetyStatus.OK;
                }

                return status;
            }
        }

        /// <summary>
        /// Last supervision status that has violated safety rule
        /// </summary>
        public DRAVEVIO.Robotics.Dcl.SupervisionStatus LastViolatedSupervisionStatus
        {
            get { return _lastViolatedSupervisionStatus; }
            private set { _lastViolatedSupervisionStatus = value; }
        }

        /// <summary>
        /// Maps the violation type to a localized text looked up by resource key; a null violation
        /// or a type outside the six listed cases yields an empty string.
        /// </summary>
        internal string GetViolationName(DRAVEVIO.Robotics.Dcl.SupervisionStatus.LastViolation violation)
        {
            string name = "";
            if (violation == null)
            {
                return name;
            }

            switch (violation.LastViolationType)
            {
                case SupervisionType.AxisPosition:
                    name = GRM.GetString("TXT_VIOLATION_AXIS_POSITION");
                    break;
                case SupervisionType.AxisSpeed:
                    name = GRM.GetString("TXT_VIOLATION_AXIS_SPEED");
                    break;
                case SupervisionType.StandStill:
                    name = GRM.GetString("TXT_VIOLATION_STAND_STILL");
                    break;
                case SupervisionType.ToolOrientation:
                    name = GRM.GetString("TXT_VIOLATION_TOOL_ORIENTATION");
                    break;
                case SupervisionType.ToolPosition:
                    name = GRM.GetString("TXT_VIOLATION_TOOL_POSITION");
                    break;
                case SupervisionType.ToolSpeed:
                    name = GRM.GetString("TXT_VIOLATION_TOOL_SPEED");
                    break;
            }

            return name;
        }
        #endregion
        /// <summary>
        /// Determine whether if the specific safe zone supervision is still active
        /// </summary>
        public bool HasActiveSupervision(int zoneId)
        {
            // Uses the cached system status, so the answer can be up to about three seconds old.
            SupervisionStatus status = GetCurrentSupervisionStatus();

            // Both arrays must be present; if either is missing the zone is reported inactive.
            if ((status == null) ||
                (status.ToolPositionActiveStatus == null) ||
                (status.ToolPositionViolationStatus == null))
            {
                return false;
            }

            int toolId = -1;
            // Only the first tool-position supervision bound to the zone is used, and its Id
            // serves as a 1-based index into ToolPositionActiveStatus.
            foreach (DRAVEVIO.Robotics.Safety.ToolPositionSupervision supervision in DriveModule.ToolPositionSupervisions)
            {
                if (supervision.SafeZoneId == zoneId)
                {
                    toolId = supervision.Id;
                    break;
                }
            }

            if (toolId == -1)
            { return false; }

            // Example: supervision Id 3 reads element 2; with an array of length 2 this check
            // returns false instead of indexing past the end.
            if (status.ToolPositionActiveStatus.Length < toolId)
            { return false; }

            return status.ToolPositionActiveStatus[toolId - 1];
        }

        /// <summary>
        /// Determine whether if a certain safe zone has been violated.
        /// </summary>
        public bool IsZoneViolated(int zoneId)
        {
            // Answers from the last recorded violation, not the live status, so a zone stays
            // violated until a later violation event replaces the record.
            if (LastViolatedSupervisionStatus == null)
            {
                return false;
            }

            // Zones are tied to tool-position supervisions, so any other violation type means no
            // zone is violated.
            if (LastViolatedSupervisionStatus.LastSafetyViolation.LastViolationType != DRAVEVIO.Robotics.Dcl.SupervisionType.ToolPosition)
            {
                return false; 
            }

            int violatedId = LastViolatedSupervisionStatus.LastSafetyViolation.LastViolatedSupervisionId;
            foreach (DRAVEVIO.Robotics.Safety.ToolPositionSupervision supervision in DriveModule.ToolPositionSupervisions)
            {
                // The supervision must both carry the recorded violated Id and belong to the
                // requested zone.
                if (supervision.Id == violatedId && supervision.SafeZoneId == zoneId)
                {
                    return true;
                }
            }
            
            return false;
        }

        public bool HasAxisPositionSupervision(int supervisionId)
        {
            // Id 0 is treated as no supervision and returns false without searching.
            if ((this.DriveModule == null) || (supervisionId == 0))
            {
                return false;
            }

            foreach (DRAVEVIO.Robotics.Safety.AxisPositionSupervision supervision in this.DriveModule.AxisPositionSupervisions)
            {
                if (supervision.Id == supervisionId) 
                {
                    return true;
                }
            }
            
            return false;
        }

        public bool HasToolPositionSupervision(int supervisionId)
        {
            if ((this.DriveModule == null) || (supervisionId == 0))
            {
                return false;
            }

            foreach (DRAVEVIO.Robotics.Safety.ToolPositionSupervision supervision in this.DriveModule.ToolPositionSupervisions)
            {
                if (supervision.Id == supervisionId)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Determine whether if the specific safe range supervision is still active
        /// </summary>
        public bool HasActiveRangeSupervision(DRAVEVIO.Robotics.Dcl.SupervisionStatus status, int rangeId)
        {
            // The status is passed in so several ranges can be checked against one fetched status;
            // the int-only overload supplies the cached one.
            if ((status == null) || 
                (status.AxisRangeActiveStatus == null) ||
                (status.AxisRangeViolationStatus == null))
            {
                return false;
            }
            int aPosSupervisionId = -1;
            // The first axis-position supervision for the range gives a 1-based index into
            // AxisRangeActiveStatus, e.g. Id 1 reads element 0.
            foreach (DRAVEVIO.Robotics.Safety.AxisPositionSupervision supervision in this.DriveModule.AxisPositionSupervisions)
            {
                if (supervision.SafeRangeId == rangeId)
                {
                    aPosSupervisionId = supervision.Id;
                    break;
                }
            }

            if (aPosSupervisionId == -1)
            { return false; }

            if (status.AxisRangeActiveStatus.Length < aPosSupervisionId)
            { return false; }

            return status.AxisRangeActiveStatus[aPosSupervisionId - 1];
        }

        public bool HasSupportedLastViolation()
        {
            if (LastViolatedSupervisionStatus == null)
            {
                return false;
            }

            // The six accepted types match the cases named in GetViolationName; any other type
            // counts as unsupported, making Status OK and ViolatedTool null.
            switch (LastViolatedSupervisionStatus.LastSafetyViolation.LastViolationType)
            {
                case DRAVEVIO.Robotics.Dcl.SupervisionType.StandStill:
                case DRAVEVIO.Robotics.Dcl.SupervisionType.ToolPosition:
                case DRAVEVIO.Robotics.Dcl.SupervisionType.ToolSpeed:
                case DRAVEVIO.Robotics.Dcl.SupervisionType.ToolOrientation:
                case DRAVEVIO.Robotics.Dcl.SupervisionType.AxisPosition:
                case DRAVEVIO.Robotics.Dcl.SupervisionType.AxisSpeed:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Overload that fetches the cached system status first.
        /// </summary>
        public bool HasActiveRangeSupervision(int rangeId)
        {
            DRAVEVIO.Robotics.Dcl.SupervisionStatus status = GetCurrentSupervisionStatus();
            return HasActiveRangeSupervision(status, rangeId);
        }

        public int GetViolatedRangeId(DRAVEVIO.Robotics.Dcl.SupervisionStatus.LastViolation status)
        {
            // Returns -1 for a null violation, any type other than axis position, or an Id
            // matching no axis-position supervision; otherwise the matching supervision's
            // SafeRangeId.
            if ((status == null) || (status.LastViolationType != SupervisionType.AxisPosition))
            {
                return -1;
            }

            foreach (DRAVEVIO.Robotics.Safety.AxisPositionSupervision supervision in this.DriveModule.AxisPositionSupervisions)
            {
                if (supervision.Id == status.LastViolatedSupervisionId)
                {
                    return supervision.SafeRangeId;
                }
            }

            return -1;
        }

        /// <summary>
        /// Determine whether if a certain safe range has been violated.
        /// </summary>
        public bool IsRangeViolated(int rangeId)
        {
            // Range counterpart of IsZoneViolated: only an axis-position violation whose
            // supervision belongs to the range counts.
            if (LastViolatedSupervisionStatus == null)
            {
                return false;
            }

            if (LastViolatedSupervisionStatus.LastSafetyViolation.LastViolationType != DRAVEVIO.Robotics.Dcl.SupervisionType.AxisPosition)
            {
                return false;
            }

            int violatedId = LastViolatedSupervisionStatus.LastSafetyViolation.LastViolatedSupervisionId;
            foreach (DRAVEVIO.Robotics.Safety.AxisPositionSupervision supervision in DriveModule.AxisPositionSupervisions)
            {
                if (supervision.Id == violatedId && supervision.SafeRangeId == rangeId)
                {
                    return true;
                }
            }

            return false;
        }

        private int ActiveToolId
        {
            get
            {
                try
                {
                    // Reads the cached status directly without refreshing it; if no status has
                    // been fetched yet, the null access is caught and -1 is returned after the
                    // handler.
                    return CurrentSupervisionStatus.ToolId;
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(this, "ActiveToolId.get", ex);
                }
                return -1;

            }
        }

        public DRAVEVIO.Robotics.Safety.Tool ActiveTool
        {
            get
            {
                try
                {
                    // ActiveToolId is re-read in the condition and on each loop pass, each time
                    // from the same cached status; null results when there are no tools, the id is
                    // not positive, or no tool matches.
                    if (_driveModule.Tools.Count > 0 &&
                        ActiveToolId > 0)
                    {
                        foreach (DRAVEVIO.Robotics.Safety.Tool activeTool in _driveModule.Tools)
                        {
                            if (activeTool.Id == ActiveToolId)
                            {
                                return activeTool;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.TraceHandledSystemExceptions(this, "ActiveTool.get", ex);
                }

                return null;
            }
        }


        public DRAVEVIO.Robotics.Safety.Tool ViolatedTool
        {
            get
            {
                try
                {
                    // Matches the tool Id recorded with the last violation rather than the
                    // currently active tool, and only for supported violation types.
                    if (HasSupportedLastViolation())
                    {
                        foreach (DRAVEVIO.Robotics.Safety.Tool violatedTool in DriveModule.Tools)
                        {
                            if (violatedTool.Id == LastViolatedSupervisionStatus.ToolId)
                            {
                                return violatedTool;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.TraceHandledSystemExceptions(this, "ViolatedTool.get", ex);
                }

                return null;
            }
        }

        public JointTarget GetJointTarget
        {
            get
            {
                try
                {
                    // With no motion task (constructor returned early) or on a read failure, a
                    // default JointTarget is returned instead of null.
                    if (_robotTask != null)
                    {
                        return _robotTask.GetJointTarget();
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(this, "GetJointTarget.get", ex);
                }

                return new JointTarget();
            }
        }

        public DRAVEVIO.Robotics.Safety.RobotDimension Dimension
        {
            get
            {
                // Null when there is no drive module or no robot.
                if (DriveModule == null || DriveModule.Robot == null)
                {
                    return null;
                }

                return DriveModule.Robot.RobotDimension;
            }
        }

        public DRAVEVIO.Robotics.Safety.Frame RobotBaseFrame
        {
            get
            {
                try
                {
                    // A missing robot throws here and is caught; both that case and a null base
                    // frame yield Frame.Empty.
                    if (_driveModule.Robot.BaseFrame != null)
                    {
                        return _driveModule.Robot.BaseFrame.Frame;
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(this, "RobotBaseFrame.get", ex);
                }

                return DRAVEVIO.Robotics.Safety.Frame.Empty;
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            try
            {
                // Only this object's controller reference is cleared; the subscription to the
                // violation manager's event is left in place.
                _dravevioCtrl = null;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "Dispose", ex);
            }
        }

        #endregion

        #region ITpsViewActivation Members

        /// <summary>
        /// Empty, but SafetyConfigurationManager.Activate calls it for each manager.
        /// </summary>
        public void Activate()
        {
            //do nothing
        }

        public void Deactivate()
        {
            //do nothing
        }
        #endregion




        /// <summary>
        /// Gets or sets the currently used system supervision status
        /// </summary>
        /// <value>The current supervision status</value>
        private DRAVEVIO.Robotics.Dcl.SupervisionStatus CurrentSupervisionStatus
        {
            get { return _sysSupervisionStatus; }
            set { _sysSupervisionStatus = value; }
        }

        /// <summary>
        /// Gets or sets (only used by GetCurrentSupervisionStatus) the currently used supervision status timestamp
        /// </summary>
        /// <value>The date and time for the supervision status</value>
        private DateTime? SupervisionStatusTimestamp
        {
            get { return _sysSupervisionStatusTimestamp; }
            set { _sysSupervisionStatusTimestamp = value; }
        }

        /// <summary>
        /// Gets the current supervision status
        /// </summary>
        /// <returns>The current supervision status</returns>
        internal DRAVEVIO.Robotics.Dcl.SupervisionStatus GetCurrentSupervisionStatus()
        {
            if (null != _safetyViolationMgr)
            {
                bool getNewStatus = true;

                // A new status is fetched when no timestamp exists or more than three seconds have
                // passed. Example: fetched at 10.0 s, a call at 12.5 s returns the cached object
                // and one at 13.2 s fetches again; exactly 3 s still counts as fresh.
                if (null != SupervisionStatusTimestamp)
                {
                    // The system supervision status is used by calling components so it will always be kept fresh.
                    TimeSpan deltaTime = DateTime.Now - SupervisionStatusTimestamp.Value;

                    if (3 < deltaTime.TotalSeconds)
                    {
                        getNewStatus = true;
                    }
                    else
                    {
                        getNewStatus = false;
                    }
                }

                if (getNewStatus)
                {
                    // The timestamp is taken after the fetch, so the window starts when the new
                    // status arrived; a null result is cached as well until the window expires.
                    CurrentSupervisionStatus = _safetyViolationMgr.GetCurrentSupervisionStatus();
                    SupervisionStatusTimestamp = DateTime.Now;
                }

                return CurrentSupervisionStatus;
            }

            // No violation manager (missing module or robot) means no status at all.
            return null;
        }

        internal int[] GetAxesMap()
        {
            // Nine fixed slots hold robot joints first, then external axes, skipping JointId 0;
            // unused slots stay 0. Example: robot joints 1 to 6 plus one external axis with
            // JointId 7 give [1,2,3,4,5,6,7,0,0].
            int[] map = new int[9];
            int joint = 0;

            // NOTE: We support up to 9 joints - if there are more - just ignore them
            foreach (DRAVEVIO.Robotics.Safety.RobotJoint robotJoint in this.DriveModule.Robot.Joints)
            {
                if ((robotJoint.JointId != 0) && (joint < 9))
                {
                    map[joint] = robotJoint.JointId;
                    joint += 1;
                }
            }

            foreach (DRAVEVIO.Robotics.Safety.ExternalAxis externalAxis in this.DriveModule.ExternalAxis)
            {
                // NOTE: We support up to 9 joints - if there are more - just ignore them
                if ((externalAxis.Joint.JointId != 0) && (joint < 9))
                {
                    map[joint] = externalAxis.Joint.JointId;
                    joint += 1;
                }
            }

            return map;
        }

        internal TransmissionType GetTransmissionType(int jointId)
        {
            // Ids up to 6 count as rotating robot joints without any lookup; higher ids are
            // searched among the external axes, and an id with no matching axis gives Unknown.
            if (jointId > 6)
            {
                if (this.DriveModule != null && this.DriveModule.ExternalAxis != null)
                {
                    foreach (DRAVEVIO.Robotics.Safety.ExternalAxis externalAxis in this.DriveModule.ExternalAxis)
                    {
                        if (externalAxis.Joint.JointId == jointId)
                        {
                            // A transmission that is not a rotating move is treated as a linear
                            // track.
                            return (externalAxis.Joint.Transmission.RotatingMove == true)
                                        ? TransmissionType.Rotating : TransmissionType.Track;
                        }
                    }
                }
            }
            else
            {
                return TransmissionType.Rotating;
            }

            return TransmissionType.Unknown;
        }

        internal double ConvertJointValue(int jointId, double data)
        {
            double transmissionvalue = data;

            // Rotating values go from radians to degrees, e.g. PI/2 gives 90; track values are
            // multiplied by 1000, e.g. 0.5 gives 500; Unknown returns the input unchanged.
            switch (this.GetTransmissionType(jointId))
            {
                case TransmissionType.Rotating:
                    transmissionvalue = data * 180.0 / System.Math.PI;
                    break;
                case TransmissionType.Track:
                    transmissionvalue = data * 1000.0;
                    break;
                default:
                    break;
            }

            return transmissionvalue;
        }

        internal AxisLimit ConvertJointValue(int jointId, AxisLimit data)
        {
            double lowerLimit = this.ConvertJointValue(jointId, data.LowerLimit);
            double upperLimit = this.ConvertJointValue(jointId, data.UpperLimit);

            // Both limits go through the scalar conversion; the new limit carries the jointId
            // argument and the original AllowInside flag.
            return new AxisLimit(jointId, lowerLimit, upperLimit, data.AllowInside);
        }
    }
}
