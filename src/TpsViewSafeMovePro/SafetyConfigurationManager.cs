/*
 * Loads the safety controller configuration file and builds one DriveModuleManager per drive
 * module in it, giving callers lookup by drive module Id and forwarding view activation. The
 * constructor must obtain the system path first, because GetConfigFilePath builds the file
 * location from it; GetSafetyConfiguration then parses the file found there. On WinCE the file is
 * first copied to a local temp path through the lazily created DCL file system; elsewhere it is
 * read in place. Dispose releases the managers, controller, DCL objects and configuration, and the
 * constructor also calls it on failure.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using DRAVEVIO.Robotics.Tps.Taf;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Helper;
using DRAVEVIO.Robotics.Safety;
using DRAVEVIO.Robotics.Dcl;
using DRAVEVIO.Robotics.Controllers.MotionDomain;

namespace TpsViewSafeMovePro
{
    public class SafetyConfigurationManager : IDisposable, ITpsViewActivation
    {
        #region private fields
        private List<DriveModuleManager> _driveModuleMgrList = null;
        private DRAVEVIOController _dravevioCtrl = null;
        private DRAVEVIO.Robotics.Dcl.FileSystem _dclFilesystem = null;
        private DRAVEVIO.Robotics.Dcl.Controller _dclController = null;
        private string _systemPath = null;
        #endregion

        private SafetyConfiguration _safetyConfiguration = null;

        #region constructor

        public SafetyConfigurationManager()
        {
            try
            {
                string mode = null;
                // Fills _systemPath, which GetConfigFilePath needs; the returned mode is not used.
                DclController.GetSystemPath(ref _systemPath, ref mode); 
                _dravevioCtrl = DRAVEVIOController.GetInstance();
                _safetyConfiguration = this.GetSafetyConfiguration();
                // A missing file, no parsed configuration, or zero drive modules all end in the
                // missing-configuration exception.
                if ((_safetyConfiguration == null) || 
                    (_safetyConfiguration.DriveModules == null) ||
                     (_safetyConfiguration.DriveModules.Count == 0))
                {
                    throw new Exception(GRM.GetString("TXT_CONFIGURATION_MISSING_SAFETY_CONFIGURATION"));
                }
       
                _driveModuleMgrList = new List<DriveModuleManager>(_safetyConfiguration.DriveModules.Count);
                for (int i = 0; i < _safetyConfiguration.DriveModules.Count; i++)
                {
                    // A failure for any one module replaces the original exception with the
                    // faulty-drive-module message, dropping its details, and stops building
                    // further managers.
                    try
                    {
                        DriveModuleManager driveModuleMgr = new DriveModuleManager(_safetyConfiguration.DriveModules[i]);
                        _driveModuleMgrList.Add(driveModuleMgr);
                    }
                    catch (Exception)
                    {
                        throw new Exception(GRM.GetString("TXT_CONFIGURATION_FAULTY_DRIVE_MODULE")); 
                    }
                    
                }
            }
            catch (Exception ex)
            {
                // What was built is released, then everything caught here is handed to
                // ReThrowException, so the constructor still reports failure to its caller
                // instead of returning a half-built object.
                Dispose();
                ExceptionHandler.ReThrowException(this, "SafetyConfigurationManager.ctor", ex);
            }
        }

        private DRAVEVIO.Robotics.Dcl.FileSystem DclFilesystem
        {
            get
            {
                // Created on first use and kept until Dispose; only the WinCE branch of
                // GetConfigFilePath uses it.
                if (_dclFilesystem == null)
                {
                    _dclFilesystem = new DRAVEVIO.Robotics.Dcl.FileSystem();
                }
                return _dclFilesystem;
            }
        }

        private DRAVEVIO.Robotics.Dcl.Controller DclController
        {
            get
            {
                // Created on first use, which is the constructor's GetSystemPath call.
                if (_dclController == null)
                {
                    _dclController = new DRAVEVIO.Robotics.Dcl.Controller();
                }
                return _dclController;
            }
        }

        private String GetConfigFilePath()
        {
            string configFilePath = null;
            try
            {
                const string safetyControllerConfigName = "sc_cfg";
                // Example: a system path S gives S/internal/options/sc/sc_cfg.xml.
                string localSafetyConfigPath = String.Format("{0}/internal/options/sc/{1}.xml", _systemPath, safetyControllerConfigName);
                if (Environment.OSVersion.Platform != PlatformID.WinCE)
                {
                    // Off WinCE the file is read in place; if it does not exist, the path becomes
                    // null.
                    if (!File.Exists(localSafetyConfigPath))
                    {
                        localSafetyConfigPath = null;
                    }
                    configFilePath = localSafetyConfigPath;
                }
                else
                {
                    string tempFile = String.Format(@"/temp/{0}.xml",safetyControllerConfigName);
                    // Any earlier temp copy is deleted first so a stale file is not returned when
                    // the controller file is missing; the temp path is returned only after a fresh
                    // copy.
                    if (File.Exists(tempFile))
                    {
                        File.Delete(tempFile);
                    }
                    if (DclFilesystem.FileExists(localSafetyConfigPath))
                    {
                        DclFilesystem.GetFileUsingPath(localSafetyConfigPath, tempFile);
                        configFilePath = tempFile;
                    }                    
                }

            }
            catch (Exception ex)
            {
                // Errors are only traced; the method then returns whatever path had been set,
                // usually null.
                ExceptionHelp.TraceHandledSystemExceptions(this, "GetConfigFilePath", ex);
            }
            return configFilePath;
        }

        private SafetyConfiguration GetSafetyConfiguration()
        {
            SafetyConfiguration config = null;
            String configFilePath = GetConfigFilePath();
            // A null or empty path yields a null configuration, which the constructor turns into
            // an exception.
            if (!string.IsNullOrEmpty(configFilePath))
            {
                config = new SafetyConfiguration(configFilePath);
            }
            return config;
        }
        #endregion

        #region public properties
        public List<DriveModuleManager> DriveModuleManagers
        {
            get { return _driveModuleMgrList; }
        }

        public int DriveModuleCount
        {
            get
            {
                // After Dispose the list is null, so the count reads 0.
                if (_driveModuleMgrList == null)
                {
                    return 0;
                }
                return _driveModuleMgrList.Count;
            }
        }

        /// <summary>
        /// The key is the drive module Id, not the list position; null is returned when no manager
        /// matches or the list is gone.
        /// </summary>
        public DriveModuleManager this[int driveModuleId]
        {
            get
            {
                try 
                { 
                    foreach (DriveModuleManager driveModuleMgr in _driveModuleMgrList)
                    {
                        if (driveModuleMgr != null &&
                            driveModuleMgr.DriveModuleId == driveModuleId)
                        {
                            return driveModuleMgr;
                        }
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(this, "this.get", ex);
                }

                return null;
            }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            try
            {
                // Each manager is disposed before its slot is cleared, and every field is nulled
                // after disposal, so a repeat call or the constructor's failure path with only
                // some fields set skips what is missing.
                if (_driveModuleMgrList != null)
                {
                    for (int i = 0; i < _driveModuleMgrList.Count; i++)
                    {
                        _driveModuleMgrList[i].Dispose();
                        _driveModuleMgrList[i] = null;
                    }
                    _driveModuleMgrList.Clear();
                    _driveModuleMgrList = null;
                }

                if (_dravevioCtrl != null)
                {
                    _dravevioCtrl.Dispose();
                    _dravevioCtrl = null;
                }

                if (_dclFilesystem != null)
                {
                    _dclFilesystem.Dispose();
                    _dclFilesystem = null;
                }

                if (_dclController != null)
                {
                    _dclController.Dispose();
                    _dclController = null;
                }

                if (_safetyConfiguration != null)
                {
                    _safetyConfiguration.Dispose();
                    _safetyConfiguration = null;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "Dispose", ex);
            }
        }

        #endregion
        #region ITpsViewActivation Members

        public void Activate()
        {
            try
            {
                // After Dispose the list is null, so foreach throws and the exception is passed to
                // HandleException.
                foreach (DriveModuleManager driveMan in _driveModuleMgrList)
                {
                    if (driveMan != null)
                    {
                        driveMan.Activate();
                    }
                }    
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "Activate", ex);
            }
        }

        public void Deactivate()
        {
            try
            {
                foreach (DriveModuleManager driveMan in _driveModuleMgrList)
                {
                    if (driveMan != null)
                    {
                        driveMan.Deactivate();
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this, "Deactivate", ex);
            }
        }
        #endregion
    }
}
