/*
 * Shows the safety supervision state of each drive module on a teach pendant panel. Install
 * creates the SafetyConfigurationManager and builds one tab per drive module, with that module's
 * DriveModuleManager stored in the tab's Tag. The tab that is selected decides which manager is
 * held in _currentDriveModuleManager and subscribed to SafetyViolation. UpdateButtonStates then
 * enables the menu items and buttons and recolors every tab icon. The buttons and the Details menu
 * open child forms kept in fields until their Closed handlers dispose them. Activate and
 * Deactivate pause and resume the manager, the open child forms and the violation subscription.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Dcl;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Taf;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using DRAVEVIO.Robotics.WinCore.TPAppFwkRuntime;
using DRAVEVIO.Robotics.Helper;
using DRAVEVIO.Robotics.Taf.Base;
using TabControl = DRAVEVIO.Robotics.Tps.Windows.Forms.TabControl;
using TabPage = DRAVEVIO.Robotics.Tps.Windows.Forms.TabPage;
using MenuItem = DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem;
using Button = DRAVEVIO.Robotics.Tps.Windows.Forms.Button;

namespace TpsViewSafeMovePro
{
	/// <summary>
	/// Registers the form as a start panel item under the steering tag and as a steering panel
	/// container that is started on request; the title key, image and string resources come from
	/// the named resource assembly and base name.
	/// </summary>
	[ TacStartPanelInfo("DRAVEVIO_MENU_TITLE_TEXT", "TpsViewSafeMovePro.dll", 
		"TpsViewSafeMovePro.TpsViewSafeMovePro", ItemTag=DRAVEVIO.Robotics.Taf.Base.TacStartPanelItemTag.Steering,
		ImagePath="SafeMove.png", ResourceAssembly="TpsViewSafeMoveProTexts.dll",
		ResourceBaseName="TpsViewSafeMovePro.strings")]
	[Tac(DRAVEVIO.Robotics.Taf.Base.TacContainerType.SteeringPanel, "DRAVEVIO_MENU_TITLE_TEXT",
		 "SafeMove.png", StartupMode=DRAVEVIO.Robotics.Taf.Base.TacStartupMode.OnRequest)]
	public class TpsViewSafeMovePro : TpsForm, ITpsViewSetup, ITpsViewActivation
	{
		#region Constructor, Dispose

		/// <summary>
		/// The wait cursor set here is reset in the catch below or in the finally of Install, so it
		/// stays busy from construction until Install finishes.
		/// </summary>
		public TpsViewSafeMovePro()
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;

				// Comes before InitializeText, which reads all three label texts through
				// GRM.GetString.
				GRM.CreateTextResourceManager( "TpsViewSafeMovePro" );

				//
				// Required for Windows Form Designer support
				//
				InitializeComponent();

				// Both menu items start enabled; UpdateButtonStates later ties their state to
				// whether any drive module exists.
				_mnuConfig.Click += new EventHandler(OnMenuConfigClick);
				_mnuConfig.Enabled = true;

				_mnuDetails.Click += new EventHandler(OnMenuDetailsClick);
				_mnuDetails.Enabled = true;

				InitializeText();
			}
			catch ( Exception ex )
			{
				Cursor.Current = Cursors.Default;

				ExceptionHandler.HandleException( this, GetType().Name, ex );
			}
		}

		/// <summary>
		/// Picks one shared font for the three button captions from their localized texts. A word
		/// longer than 13 characters selects Font9; otherwise a caption of 30 or more characters
		/// selects Font9b; otherwise the designer's Font10b stays. Example: "Safety Zone
		/// Configuration" is 25 long and its longest word "Configuration" is 13, so neither test
		/// passes and Font10b is kept.
		/// </summary>
		private void InitializeText()
		{
			_lblSZConfig.Text = GRM.GetString( "TXT_MAIN_BTN_SZ_CONFIG" );
			_lblLastViolation.Text = GRM.GetString( "TXT_MAIN_BTN_LAST_VIOLATION" );
			_lblSafetyAxesRanges.Text = GRM.GetString( "TXT_MAIN_BTN_SAR" );

			// Running maximum of the whole caption lengths, used only when no single word is too
			// long.
			int maxLength = 0;
			if ( _lblSZConfig.Text.Length > maxLength )
			{
				maxLength = _lblSZConfig.Text.Length;
			}
			if ( _lblLastViolation.Text.Length > maxLength )
			{
				maxLength = _lblLastViolation.Text.Length;
			}
			if ( _lblSafetyAxesRanges.Text.Length > maxLength )
			{
				maxLength = _lblSafetyAxesRanges.Text.Length;
			}
			// GetMaxWordLength only raises this value, so after three calls it holds the longest
			// word across all captions.
			int wordLength = 0;
			GetMaxWordLength( _lblSZConfig.Text, ref wordLength );
			GetMaxWordLength( _lblLastViolation.Text, ref wordLength );
			GetMaxWordLength( _lblSafetyAxesRanges.Text, ref wordLength );
			if ( wordLength > 13 )
			{
				_lblSZConfig.Font = TpsFont.Font9;
				_lblLastViolation.Font = TpsFont.Font9;
				_lblSafetyAxesRanges.Font = TpsFont.Font9;
			}
			else
			{
				if ( maxLength >= 30 )
				{
					_lblSZConfig.Font = TpsFont.Font9b;
					_lblLastViolation.Font = TpsFont.Font9b;
					_lblSafetyAxesRanges.Font = TpsFont.Font9b;
				}
			}
		}

		/// <summary>
		/// The IsDisposed guard makes a second call do nothing. Each child is disposed and its
		/// field set to null, so Activate, Deactivate and Uninstall skip it afterwards. An
		/// exception from one child is handed to ExceptionHandler and stops the remaining child
		/// disposals, but base.Dispose still runs.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( !IsDisposed )
			{
				if ( disposing )
				{								
					try
					{	
						if ( _tabControl != null )
						{
							_tabControl.Dispose();
							_tabControl = null;
						}

						if ( _imlSafetyState != null )
						{
							_imlSafetyState.Dispose();
							_imlSafetyState = null;
						}

						if ( _mnuConfig != null )
						{
							_mnuConfig.Dispose();
							_mnuConfig = null;
						}

						if ( _mnuDetails != null )
						{
							_mnuDetails.Dispose();
							_mnuDetails = null;
						}

						if ( _picTitle != null )
						{
							_picTitle.Dispose();
							_picTitle = null;
						}

						if ( _lblLastViolation != null )
						{
							_lblLastViolation.Dispose();
							_lblLastViolation = null;
						}

						if ( _lblSZConfig != null )
						{
							_lblSZConfig.Dispose();
							_lblSZConfig = null;
						}

						if ( _lblSafetyAxesRanges != null )
						{
							_lblSafetyAxesRanges.Dispose();
							_lblSafetyAxesRanges = null;
						}

						if ( _btnSAR != null )
						{
							_btnSAR.Dispose();
							_btnSAR = null;
						}

						if ( _btnSZConfig != null )
						{
							_btnSZConfig.Dispose();
							_btnSZConfig = null;
						}

						if ( _btnLastViolation != null )
						{
							_btnLastViolation.Dispose();
							_btnLastViolation = null;
						}

						if ( _dravevioCtrl != null )
						{
							_dravevioCtrl.Dispose();
							_dravevioCtrl = null;
						}

						if ( _safetyConfigurationManager != null )
						{
							_safetyConfigurationManager.Dispose();
							_safetyConfigurationManager = null;
						}

						if ( _frmZoneViewer != null )
						{
							_frmZoneViewer.Dispose();
							_frmZoneViewer = null;
						}

						if ( _frmAxisRange != null )
						{
							_frmAxisRange.Dispose();
							_frmAxisRange = null;
						}

						if ( _currentDriveModuleManager != null ) 
						{
							_currentDriveModuleManager.Dispose();
							_currentDriveModuleManager = null;
						}
					
						if ( _frmSafetyZoneData != null )
						{
							// The handler is detached before Dispose so the form's Closed event
							// can't re-enter OnSafetyZoneDataClosed on a field that is being
							// cleared.
							_frmSafetyZoneData.Closed -= new EventHandler(OnSafetyZoneDataClosed);
							_frmSafetyZoneData.Dispose();
							_frmSafetyZoneData = null;
						}
					}
					catch ( Exception ex )
					{
						ExceptionHandler.HandleException( this, "Dispose", ex );
					}
				}
				base.Dispose( disposing );
			}
		}

		#endregion

		#region Events handlers on button clicks and other events

		/// <summary>
		/// Asks the control panel, through a TafReflector message, to show the view named SHOW_SCCP
		/// with "SSC_TAB" as its data; any failure is shown to the user as a localized error
		/// dialog.
		/// </summary>
		private void OnMenuConfigClick(object sender, EventArgs e)
		{
			try
			{
				TafReflector.SendTafReflectorMessage( new TafReflectionMessage("CONTROL_PANEL", "SHOW_SCCP", this) { Data = "SSC_TAB" } );
			}
			catch ( Exception exception )
			{
				GRM.ShowErrorDialog( this, GRM.GetString("TXT_MAIN_ERR_CONFIG"), exception );
			}
		}

		/// <summary>
		/// Opens the details form only when at least one drive module exists, because
		/// SelectedDriveModuleManager throws when there are none. The form stays in
		/// _frmSafetyZoneData until its Closed event disposes it.
		/// </summary>
		private void OnMenuDetailsClick(object sender, EventArgs e)
		{
			try
			{
				if (_safetyConfigurationManager.DriveModuleCount > 0)
				{
					_frmSafetyZoneData = new ViewSafetyZoneData(SelectedDriveModuleManager, false);
					_frmSafetyZoneData.Closed += new EventHandler(OnSafetyZoneDataClosed);
					_frmSafetyZoneData.ShowMe(this);
				}
			}
			catch ( Exception exception )
			{
				GRM.ShowErrorDialog( this, GRM.GetString("TXT_MAIN_ERR_DETAILS"), exception );
			}
		}

		/// <summary>
		/// Detaches, disposes and clears the field so later Activate, Deactivate and Dispose calls
		/// skip the closed form.
		/// </summary>
		private void OnSafetyZoneDataClosed(object sender, EventArgs e)
		{
			try
			{
				_frmSafetyZoneData.Closed -= new EventHandler(OnSafetyZoneDataClosed);
				_frmSafetyZoneData.Dispose();
				_frmSafetyZoneData = null;
			}
			catch ( Exception ex )
			{
				ExceptionHandler.HandleException( this, "OnSafetyZoneDataClosed", ex );
			}
		}

		/// <summary>
		/// Opens the same graphic form as OnButtonSZClick, but with true as the second argument
		/// instead of false.
		/// </summary>
		private void OnButtonLastViolationClick(object sender, System.EventArgs e)
		{
			try
			{
				if (_safetyConfigurationManager.DriveModuleCount > 0)
				{		
					// show the zone viewer form for the last safety violation
					_frmZoneViewer = new ViewSafetyZonesGraphic(SelectedDriveModuleManager, true);
					_frmZoneViewer.Closed += new EventHandler(OnFormZoneViewerClosed);
					_frmZoneViewer.ShowMe(this);
				}
			}
			catch ( Exception exception )
			{
				GRM.ShowErrorDialog( this, GRM.GetString( "TXT_MAIN_ERR_SZ" ), exception );
			}
		}

		private void OnButtonSZClick(object sender, System.EventArgs e)
		{
			try
			{
				if (_safetyConfigurationManager.DriveModuleCount > 0)
				{		
					_frmZoneViewer = new ViewSafetyZonesGraphic(SelectedDriveModuleManager, false);
					_frmZoneViewer.Closed+= new EventHandler(OnFormZoneViewerClosed);
					_frmZoneViewer.ShowMe(this);
				}
			}
			catch ( Exception exception )
			{
				GRM.ShowErrorDialog( this, GRM.GetString( "TXT_MAIN_ERR_SZ" ), exception );
			}
		}

		/// <summary>
		/// Shared by both zone viewer buttons. It releases whichever instance is currently stored
		/// in _frmZoneViewer.
		/// </summary>
		private void OnFormZoneViewerClosed(object sender, EventArgs args)
		{
			try
			{
				_frmZoneViewer.Closed -= new EventHandler(OnFormZoneViewerClosed);
				_frmZoneViewer.Dispose();
				_frmZoneViewer = null;
			}
			catch ( Exception ex )
			{
				ExceptionHandler.HandleException( this, "OnFormZoneViewerClosed", ex );
			}
		}

		/// <summary>
		/// Opens the axis range form for the selected tab's drive module. As with the other
		/// buttons, the count check keeps the selection getter from throwing.
		/// </summary>
		private void OnButtonSARClick(object sender, System.EventArgs e)
		{
			try
			{
				if (_safetyConfigurationManager.DriveModuleCount > 0)
				{
					_frmAxisRange = new ViewAxisRange(SelectedDriveModuleManager);
					_frmAxisRange.Closed += new EventHandler(OnFormAxisRangeClosed);
					_frmAxisRange.ShowMe(this);
				}
			}
			catch ( Exception exception )
			{
				GRM.ShowErrorDialog( this, GRM.GetString( "TXT_MAIN_ERR_SAR" ), exception );
			}
		}

		/// <summary>
		/// Releases the axis range form the same way the other Closed handlers do, so the field is
		/// null whenever no such form is open.
		/// </summary>
		private void OnFormAxisRangeClosed(object sender, EventArgs args)
		{
			try
			{
				_frmAxisRange.Closed -= new EventHandler(OnFormAxisRangeClosed);
				_frmAxisRange.Dispose();
				_frmAxisRange = null;
			}
			catch ( Exception ex )
			{
				ExceptionHandler.HandleException( this, "OnFormAxisRangeClosed", ex );
			}
		}

		#endregion

		#region Other methods

		/// <summary>
		/// Get an instance of the drive module currently selected in the tab control.
		/// </summary>
		private DriveModuleManager SelectedDriveModuleManager
		{
			// Throws an ApplicationException with localized text when there are no drive modules,
			// and ReThrowException passes it on to the caller. It returns null when the tab
			// control is missing or empty, or when the selected page has no Tag. The Tag is cast
			// directly, so a Tag of another type ends in a rethrown exception rather than null.
			get
			{
				try
				{
					if (_safetyConfigurationManager.DriveModuleCount == 0)
					{
						throw new ApplicationException( GRM.GetString( "TXT_MAIN_ERR_NO_DRIVE_MODULES" ) );
					}

					if ( ( _tabControl != null ) && ( _tabControl.TabPages.Count > 0 ) && 
						_tabControl.TabPages[ _tabControl.SelectedIndex ].Tag != null )
					{
						return (DriveModuleManager)_tabControl.TabPages[ _tabControl.SelectedIndex ].Tag;
					}
				}
				catch ( Exception ex )
				{
					ExceptionHandler.ReThrowException( this, "SelectedDriveModuleManager", ex );
				}

				return null;
			}
		}

		/// <summary>
		/// Handler to the Tab Control's Selection Changed event.
		/// </summary>
		/// <param name="sender">TabControl.</param>
		/// <param name="e">Event args.</param>
		private void OnTabControlSelectedIndexChanged(object sender, EventArgs e)
		{
			// The old manager is unsubscribed before the switch so that only the selected module's
			// violations trigger updates. Removing a newly created delegate works because .NET
			// delegates compare equal by target and method.
			try
			{	//	unsubscribe to the current selected drive module events
				if ( _currentDriveModuleManager != null ) 
				{
					_currentDriveModuleManager.SafetyViolation -= new SafetyViolationEventHandler(OnSafetyViolation);
				}

				_currentDriveModuleManager = SelectedDriveModuleManager;

				//	subscribe to the new selected drive module
				if (_currentDriveModuleManager != null ) 
				{
					_currentDriveModuleManager.SafetyViolation += new SafetyViolationEventHandler(OnSafetyViolation);
				}

				UpdateButtonStates();
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException( this, "OnTabControlSelectedIndexChanged", ex ) ;
			}
		}

		/// <summary>
		/// This event handler is called when a safety violation is detected on one of the Drive Modules.
		/// </summary>
		/// <param name="sender">Drive Module Manager.</param>
		/// <param name="e">Empty.</param>
		private void OnSafetyViolation(object sender, EventArgs e)
		{
			try
			{
				// SafetyViolation can be raised off the UI thread. Invoke re-enters this handler
				// on the UI thread, where InvokeRequired is false, and blocks the raising thread
				// until the update is done.
				if(InvokeRequired) 
				{
					this.Invoke(new EventHandler(OnSafetyViolation),new object[] {sender, e});
					return;
				}

				UpdateButtonStates();
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException( this, "OnSafetyViolation", ex ) ;
			}
		}

		/// <summary>
		/// Update the button states based on selected drive module.
		/// </summary>
		private void UpdateButtonStates()
		{
			// The menu items depend only on the module count; the buttons depend on the selected
			// manager. Last Violation needs a stored last violated status that
			// HasSupportedLastViolation accepts, and the zone and axis buttons need non-empty
			// SafeZones and SafeRanges. If the selection getter returns null, the member access
			// throws, and like any other failure here it is rethrown to the caller.
			try
			{
				// Menu
				_mnuConfig.Enabled  = (_safetyConfigurationManager != null) && (_safetyConfigurationManager.DriveModuleCount > 0);
				_mnuDetails.Enabled = (_safetyConfigurationManager != null) && (_safetyConfigurationManager.DriveModuleCount > 0);

				// Buttons
				_btnLastViolation.Enabled = (SelectedDriveModuleManager.LastViolatedSupervisionStatus != null) &&
					SelectedDriveModuleManager.HasSupportedLastViolation();				
				_btnSZConfig.Enabled = (SelectedDriveModuleManager.DriveModule != null) &&
					(SelectedDriveModuleManager.DriveModule.SafeZones != null) &&
					(SelectedDriveModuleManager.DriveModule.SafeZones.Count > 0);
				_btnSAR.Enabled = (SelectedDriveModuleManager.DriveModule != null) &&
					(SelectedDriveModuleManager.DriveModule.SafeRanges != null) && 
					(SelectedDriveModuleManager.DriveModule.SafeRanges.Count > 0);

				UpdateStatusIndicators();
			}
			catch ( Exception ex )
			{
				ExceptionHandler.ReThrowException( this, "UpdateButtonStates", ex );
			}
		}

		/// <summary>
		/// Recolors every tab, not just the selected one, using image indices 0 green, 1 yellow and
		/// 2 red. Any true value in either violation array gives red; otherwise any true value in
		/// either active array gives yellow; otherwise green. Example: ToolPositionActiveStatus
		/// {false, true} with all violation flags false gives 1. A tab whose manager returns no
		/// status keeps its previous icon, which is gray (3) after creation.
		/// </summary>
		private void UpdateStatusIndicators()
		{
			if ( ( _tabControl.TabPages != null ) && ( _tabControl.TabPages.Count > 0 ))
			{
				foreach ( TabPage tabPage in _tabControl.TabPages )
				{
					if ( tabPage.Tag != null )
					{
						DriveModuleManager driveModuleManager = tabPage.Tag as DriveModuleManager;
						if ( driveModuleManager != null )
						{
							SupervisionStatus currentSupervisionStatus = driveModuleManager.GetCurrentSupervisionStatus();
							if ( currentSupervisionStatus != null )
							{
								bool currentSupervisionViolations = false;
								foreach ( bool value in currentSupervisionStatus.ToolPositionActiveStatus )
								{
									if ( value == true )
									{
										currentSupervisionViolations = true;
										break;
									}
								}
								if ( !currentSupervisionViolations )
								{
									foreach ( bool value in currentSupervisionStatus.AxisRangeActiveStatus )
									{
										if ( value == true )
										{
											currentSupervisionViolations = true;
											break;
										}
									}
								}

								bool lastSupervisionViolations = false;
								foreach ( bool value in currentSupervisionStatus.ToolPositionViolationStatus )
								{
									if ( value == true )
									{
										lastSupervisionViolations = true;
										break;
									}
								}
								if ( !lastSupervisionViolations )
								{
									foreach ( bool value in currentSupervisionStatus.AxisRangeViolationStatus )
									{
										if ( value == true )
										{
											lastSupervisionViolations = true;
											break;
										}
									}
								}

								if ( lastSupervisionViolations )
								{
									tabPage.ImageIndex = 2;	// red
								}
								else if ( currentSupervisionViolations )
								{
									tabPage.ImageIndex = 1;	// yellow
								}
								else
								{
									tabPage.ImageIndex = 0;	// green
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// For each drive module located, create a tab page and attach the DriveModuleManager object. 
		/// </summary>
		private void CreateDriveModuleTabPages()
		{
			// Creates tab i for manager i with the gray icon and a title built from TXT_TAB_TITLE
			// and the module id. The manager is stored in Tag, which is what
			// SelectedDriveModuleManager and UpdateStatusIndicators read back. With zero modules
			// nothing is changed and the tab control keeps its designer visibility.
			try
			{	
				if (_safetyConfigurationManager.DriveModuleCount > 0)
				{
					_tabControl.Visible = true;
					_tabControl.BringToFront();

					for(int i = 0; i < _safetyConfigurationManager.DriveModuleCount; i++)
					{
						TabPage tabPage = new TabPage();

						tabPage.ImageIndex = 3; // gray
						tabPage.Location = new Point(0, 0);
						tabPage.Size = new Size(639, 280);
						tabPage.TabIndex = i;
						tabPage.Text = string.Format( GRM.GetString( "TXT_TAB_TITLE" ),
							_safetyConfigurationManager.DriveModuleManagers[i].DriveModuleId );
						tabPage.Tag = _safetyConfigurationManager.DriveModuleManagers[i];

						// add the tab page to the tab control
						_tabControl.Controls.Add(tabPage);
						// Each page is added to both Controls and TabPages of the custom
						// TabControl.
						_tabControl.TabPages.Add(tabPage);
					}

					_tabControl.ResumeLayout();
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.ReThrowException( this, "CreateDriveModuleTabPages", ex ) ;
			}
		}
		/// <summary>
		/// get the longest word
		/// </summary>
		/// <param name="value">text to test</param>
		/// <param name="maxLength">maximum word length</param>
		private void GetMaxWordLength( string value, ref int maxLength )
		{
			// Splits on single spaces and trims each piece, so doubled spaces yield empty words of
			// length 0 that never raise the maximum. A null value leaves maxLength unchanged.
			// Example: "Safety Axes Ranges" raises a running value of 4 to 6.
			if ( value != null )
			{
				string[] words = value.Split( ' ' );
				foreach ( string word in words )
				{
					int len = word.Trim().Length;
					if ( len > maxLength )
					{
						maxLength = len;
					}
				}
			}
		}
		#endregion

		#region ITpsViewSetup Members

		/// <summary>
		/// Detaches the Closed handlers of any child forms still open and disposes the
		/// configuration manager. The fields are not cleared here, so Dispose still sees and
		/// disposes them later.
		/// </summary>
		public void Uninstall()
		{
			try
			{
				if (_frmZoneViewer != null)
				{
					_frmZoneViewer.Closed -= new EventHandler(OnFormZoneViewerClosed);
				}

				if (_frmAxisRange != null)
				{
					_frmAxisRange.Closed -= new EventHandler(OnFormAxisRangeClosed);
				}

				if ( _frmSafetyZoneData != null )
				{
					_frmSafetyZoneData.Closed -= new EventHandler(OnSafetyZoneDataClosed);
				}

				if (_safetyConfigurationManager != null)
				{
					_safetyConfigurationManager.Dispose();
				}
			}
			catch ( Exception ex )
			{
				ExceptionHandler.HandleException( this, "ITpsViewSetup.Uninstall", ex );
			}
		}

		/// <summary>
		/// Forms main entry point.
		/// Creates the safety configuration manager and one tab page per drive module,
		/// then initializes the button states.
		/// </summary>
		/// <param name="sender">StartPanelSettings.</param>
		/// <param name="data">Empty.</param>
		/// <returns>False.</returns>
		public bool Install(object sender, object data)
		{
			// The order matters: the manager must exist before tabs can be built, the tabs before
			// a selection can be read, and the selection before the violation subscription and
			// button states. Any exception ends in the outer catch, and the finally restores the
			// cursor the constructor set to waiting.
			try
			{
				// Get the controller instance.
				_dravevioCtrl = DRAVEVIOController.GetInstance();

				// Create the safety configuration manager instance.
				try
				{
					_safetyConfigurationManager = new SafetyConfigurationManager();
				}
				catch ( Exception )
				{					
					// displaying warning dialog directly will hide the application form
					GTPUMessageBox.Show( this, null, GRM.GetString( "TXT_CONFIGURATION_MISSING_OR_FAULTY" ),
						GRM.GetString( "TXT_COMMON_WARNING" ), MessageBoxIcon.Warning, MessageBoxButtons.OK );
					
					// Rethrows after the warning so the rest of Install is skipped and the outer
					// catch reports the failure.
					throw;
				}

				// Lets pending window messages be processed after the warning dialog or the
				// manager creation, before layout is suspended for tab building.
				Application.DoEvents();

				SuspendLayout();

				// Initialize tab pages.
				CreateDriveModuleTabPages();
				// Track the selected drive module; SelectedDriveModuleManager throws without one.
				if ( _safetyConfigurationManager.DriveModuleCount > 0 )
				{
					// Guarded because SelectedDriveModuleManager throws when there are no drive
					// modules.
					_currentDriveModuleManager = SelectedDriveModuleManager;
				}
				if (_currentDriveModuleManager != null ) 
				{
					_currentDriveModuleManager.SafetyViolation += new SafetyViolationEventHandler(OnSafetyViolation);
				}

				if ( _safetyConfigurationManager != null )
				{
					// A null DriveModuleManagers collection takes the else branch, so
					// UpdateButtonStates runs and any failure in it goes to the outer catch.
					if ( ( _safetyConfigurationManager.DriveModuleManagers != null ) && 
						( _safetyConfigurationManager.DriveModuleCount == 0 ) )
					{
						// displaying warning dialog directly will hide the application form
						GTPUMessageBox.Show( this, null, GRM.GetString( "TXT_MAIN_ERR_NO_DRIVE_MODULES" ), 
							GRM.GetString( "TXT_COMMON_WARNING" ), MessageBoxIcon.Warning, MessageBoxButtons.OK );
					}
					else
					{
						UpdateButtonStates();		// initial states
					}
				}

				ResumeLayout();
			}
			catch ( Exception ex )
			{
				ExceptionHandler.HandleException( this, "TpsViewSafeMovePro.Install", ex );
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}

			// Always returns false, whether Install succeeded or failed.
			return false;
		}

		/// <summary>
		/// Reverses Activate. The subscriptions here, in Activate and in Install must stay paired,
		/// because each += adds another delegate, and an extra one would run OnSafetyViolation
		/// twice per event.
		/// </summary>
		public void Deactivate()
		{
			try
			{
				if (_safetyConfigurationManager != null)
				{
					_safetyConfigurationManager.Deactivate();				
				}
				if (_frmZoneViewer != null)
				{
					_frmZoneViewer.Deactivate();
				}
				if (_frmAxisRange != null)
				{
					_frmAxisRange.Deactivate();				
				}	

				if ( _currentDriveModuleManager != null  ) 
				{
					_currentDriveModuleManager.SafetyViolation -= new SafetyViolationEventHandler(OnSafetyViolation);
				}

				if (_frmSafetyZoneData != null)
				{
					_frmSafetyZoneData.Deactivate();
				}
			}
			catch(Exception ex)
			{
				ExceptionHandler.HandleException( this, "ITpsViewActivation.Deactivate", ex ) ;
			}      
		}

		/// <summary>
		/// Request supervision status.
		/// </summary>
		public void Activate()
		{
			// Resumes the manager and any open child forms and re-subscribes the current manager.
			// It ends by refreshing the buttons and tab icons, since violations raised while
			// inactive were not handled.
			try
			{
				if (_safetyConfigurationManager != null)
				{
					_safetyConfigurationManager.Activate();				
				}
				if (_frmZoneViewer != null)
				{
					_frmZoneViewer.Activate();
				}
				if (_frmAxisRange != null)
				{
					_frmAxisRange.Activate();				
				}

				if ( _currentDriveModuleManager != null ) 
				{
					_currentDriveModuleManager.SafetyViolation += new SafetyViolationEventHandler(OnSafetyViolation);
				}

				if (_frmSafetyZoneData != null)
				{
					_frmSafetyZoneData.Activate();
				}

				UpdateButtonStates();
			}
			catch(Exception ex)
			{
				ExceptionHandler.HandleException( this, "ITpsViewActivation.Activate", ex ) ;
			}
		}

		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private TabControl _tabControl;
		/// <summary>
		/// Holds four images in the order green, yellow, red, gray, matching the ImageIndex values
		/// used for the tab pages.
		/// </summary>
		private System.Windows.Forms.ImageList _imlSafetyState;
		private MenuItem _mnuConfig;
		private MenuItem _mnuDetails;
		/// <summary>
		/// Non-null only while the details form is open; the other child form fields follow the
		/// same rule.
		/// </summary>
		private ViewSafetyZoneData _frmSafetyZoneData;
		private System.Windows.Forms.PictureBox _picTitle;
		private TpsLabel _lblLastViolation;
		private TpsLabel _lblSZConfig;
		private TpsLabel _lblSafetyAxesRanges;
		private Button _btnSAR;
		private Button _btnSZConfig;
		private Button _btnLastViolation;
		private DRAVEVIOController _dravevioCtrl;
		/// <summary>
		/// Owns the list of drive module managers and the module count that every button handler
		/// and UpdateButtonStates check first.
		/// </summary>
		private SafetyConfigurationManager _safetyConfigurationManager;
		private ViewSafetyZonesGraphic _frmZoneViewer;
		private ViewAxisRange _frmAxisRange;	
		/// <summary>
		/// The only manager whose SafetyViolation event is subscribed; the tab selection handler
		/// and Install set it.
		/// </summary>
		private DriveModuleManager _currentDriveModuleManager;

		/// <summary>
		/// Builds the designer controls. The three buttons start disabled until UpdateButtonStates
		/// runs, and the tab control's SelectedIndexChanged is wired here. Each SetChildIndex call
		/// moves its control to index 0, the front of the z-order, so the last control handled,
		/// _lblSafetyAxesRanges, ends up in front.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources =
				new System.ComponentModel.ComponentResourceManager(typeof(TpsViewSafeMovePro));
			this._tabControl = new DRAVEVIO.Robotics.Tps.Windows.Forms.TabControl();
			this._imlSafetyState = new System.Windows.Forms.ImageList();
			this._mnuConfig = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
			this._mnuDetails = new DRAVEVIO.Robotics.Tps.Windows.Forms.MenuItem();
			this._picTitle = new System.Windows.Forms.PictureBox();
			this._btnSAR = new DRAVEVIO.Robotics.Tps.Windows.Forms.Button();
			this._btnSZConfig = new DRAVEVIO.Robotics.Tps.Windows.Forms.Button();
			this._btnLastViolation = new DRAVEVIO.Robotics.Tps.Windows.Forms.Button();
			this._lblLastViolation = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
			this._lblSZConfig = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
			this._lblSafetyAxesRanges = new DRAVEVIO.Robotics.Tps.Windows.Forms.TpsLabel();
			this.SuspendLayout();
			// 
			// _tabControl
			// 
			this._tabControl.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._tabControl.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
			this._tabControl.ImageList = this._imlSafetyState;
			this._tabControl.Location = new System.Drawing.Point(3, 121);
			this._tabControl.SelectedIndex = -1;
			this._tabControl.SelectionColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(172)), ((System.Byte)(182)));
			this._tabControl.Size = new System.Drawing.Size(634, 55);
			this._tabControl.TabIndex = 2;
			this._tabControl.SelectedIndexChanged += new System.EventHandler(this.OnTabControlSelectedIndexChanged);
			// 
			// _imlSafetyState
			// 
			this._imlSafetyState.ImageSize = new System.Drawing.Size(24, 24);
			this._imlSafetyState.Images.Clear();
			this._imlSafetyState.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
			this._imlSafetyState.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
			this._imlSafetyState.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
			this._imlSafetyState.Images.Add(((System.Drawing.Image)(resources.GetObject("resource3"))));
			// 
			// _mnuConfig
			// 
			this._mnuConfig.Checked = false;
			this._mnuConfig.DockToRight = false;
			this._mnuConfig.Enabled = true;
			this._mnuConfig.Image = ((System.Drawing.Image)(resources.GetObject("mnuConfig.Image")));
			this._mnuConfig.ImageSelected = null;
			this._mnuConfig.Index = 0;
			this._mnuConfig.Pressed = false;
			this._mnuConfig.Width = 128;
			// 
			// _mnuDetails
			// 
			this._mnuDetails.Checked = false;
			this._mnuDetails.DockToRight = false;
			this._mnuDetails.Enabled = true;
			this._mnuDetails.Image = ((System.Drawing.Image)(resources.GetObject("mnuDetails.Image")));
			this._mnuDetails.ImageSelected = null;
			this._mnuDetails.Index = 1;
			this._mnuDetails.Pressed = false;
			this._mnuDetails.Width = 128;
			// 
			// _picTitle
			// 
			this._picTitle.Image = ((System.Drawing.Image)(resources.GetObject("picTitle.Image")));
			this._picTitle.Location = new System.Drawing.Point(71, 25);
			this._picTitle.Name = "_picTitle";
			this._picTitle.Size = new System.Drawing.Size(497, 66);
			this._picTitle.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			// 
			// _btnSAR
			// 
			this._btnSAR.BackColor = System.Drawing.SystemColors.Control;
			this._btnSAR.BackgroundImage = null;
			this._btnSAR.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this._btnSAR.Enabled = false;
			this._btnSAR.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
			this._btnSAR.Image = ((System.Drawing.Image)(resources.GetObject("btnSAR.Image")));
			this._btnSAR.Location = new System.Drawing.Point(231, 202);
			this._btnSAR.SelectionColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(172)), ((System.Byte)(182)));
			this._btnSAR.Size = new System.Drawing.Size(72, 72);
			this._btnSAR.TabIndex = 4;
			this._btnSAR.Text = "";
			this._btnSAR.TextAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.ContentAlignmentDRAVEVIO.MiddleCenter;
			this._btnSAR.Click += new System.EventHandler(this.OnButtonSARClick);
			// 
			// _btnSZConfig
			// 
			this._btnSZConfig.BackColor = System.Drawing.SystemColors.Control;
			this._btnSZConfig.BackgroundImage = null;
			this._btnSZConfig.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this._btnSZConfig.Enabled = false;
			this._btnSZConfig.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
			this._btnSZConfig.Image = ((System.Drawing.Image)(resources.GetObject("btnSZ.Image")));
			this._btnSZConfig.Location = new System.Drawing.Point(23, 202);
			this._btnSZConfig.SelectionColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(172)), ((System.Byte)(182)));
			this._btnSZConfig.Size = new System.Drawing.Size(72, 72);
			this._btnSZConfig.TabIndex = 3;
			this._btnSZConfig.Text = "";
			this._btnSZConfig.TextAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.ContentAlignmentDRAVEVIO.MiddleCenter;
			this._btnSZConfig.Click += new System.EventHandler(this.OnButtonSZClick);
			// 
			// _btnLastViolation
			// 
			this._btnLastViolation.BackColor = System.Drawing.SystemColors.Control;
			this._btnLastViolation.BackgroundImage = null;
			this._btnLastViolation.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this._btnLastViolation.Enabled = false;
			this._btnLastViolation.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font12b;
			this._btnLastViolation.Image = ((System.Drawing.Image)(resources.GetObject("btnSZViolation.Image")));
			this._btnLastViolation.Location = new System.Drawing.Point(127, 202);
			this._btnLastViolation.SelectionColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(172)), ((System.Byte)(182)));
			this._btnLastViolation.Size = new System.Drawing.Size(72, 72);
			this._btnLastViolation.TabIndex = 3;
			this._btnLastViolation.Text = "";
			this._btnLastViolation.TextAlign = DRAVEVIO.Robotics.Tps.Windows.Forms.ContentAlignmentDRAVEVIO.MiddleCenter;
			this._btnLastViolation.Click += new System.EventHandler(this.OnButtonLastViolationClick);
			// 
			// _lblLastViolation
			// 
			this._lblLastViolation.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._lblLastViolation.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
			this._lblLastViolation.Location = new System.Drawing.Point(116, 286);
			this._lblLastViolation.Multiline = true;
			this._lblLastViolation.SelectionColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(172)), ((System.Byte)(182)));
			this._lblLastViolation.Size = new System.Drawing.Size(100, 55);
			this._lblLastViolation.TabIndex = 10;
			this._lblLastViolation.TextAlignment = System.Drawing.ContentAlignment.TopCenter;
			this._lblLastViolation.Title = "Last Violation";
			this._lblLastViolation.WordWrap = true;
			// 
			// _lblSZConfig
			// 
			this._lblSZConfig.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._lblSZConfig.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
			this._lblSZConfig.Location = new System.Drawing.Point(3, 286);
			this._lblSZConfig.Multiline = true;
			this._lblSZConfig.SelectionColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(172)), ((System.Byte)(182)));
			this._lblSZConfig.Size = new System.Drawing.Size(100, 55);
			this._lblSZConfig.TabIndex = 11;
			this._lblSZConfig.TextAlignment = System.Drawing.ContentAlignment.TopCenter;
			this._lblSZConfig.Title = "Safety Zone Config";
			this._lblSZConfig.WordWrap = true;
			// 
			// _lblSafetyAxesRanges
			// 
			this._lblSafetyAxesRanges.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._lblSafetyAxesRanges.Font = DRAVEVIO.Robotics.Tps.Windows.Forms.TpsFont.Font10b;
			this._lblSafetyAxesRanges.Location = new System.Drawing.Point(219, 286);
			this._lblSafetyAxesRanges.Multiline = true;
			this._lblSafetyAxesRanges.SelectionColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(172)), ((System.Byte)(182)));
			this._lblSafetyAxesRanges.Size = new System.Drawing.Size(100, 55);
			this._lblSafetyAxesRanges.TabIndex = 12;
			this._lblSafetyAxesRanges.TextAlignment = System.Drawing.ContentAlignment.TopCenter;
			this._lblSafetyAxesRanges.Title = "Safety Axes Ranges";
			this._lblSafetyAxesRanges.WordWrap = true;
			// 
			// TpsViewSafeMovePro
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this._lblSafetyAxesRanges);
			this.Controls.Add(this._lblSZConfig);
			this.Controls.Add(this._lblLastViolation);
			this.Controls.Add(this._btnSZConfig);
			this.Controls.Add(this._btnLastViolation);
			this.Controls.Add(this._btnSAR);
			this.Controls.Add(this._picTitle);
			this.Controls.Add(this._tabControl);
			this.MainMenu.MenuItems.Add(this._mnuConfig);
			this.MainMenu.MenuItems.Add(this._mnuDetails);
			this.Size = new System.Drawing.Size(640, 390);
			this.TitleBarVisible = false;
			this.Controls.SetChildIndex(this._tabControl, 0);
			this.Controls.SetChildIndex(this._picTitle, 0);
			this.Controls.SetChildIndex(this._btnSZConfig, 0);
			this.Controls.SetChildIndex(this._btnSAR, 0);
			this.Controls.SetChildIndex(this._btnLastViolation, 0);
			this.Controls.SetChildIndex(this._lblLastViolation, 0);
			this.Controls.SetChildIndex(this._lblSZConfig, 0);
			this.Controls.SetChildIndex(this._lblSafetyAxesRanges, 0);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
