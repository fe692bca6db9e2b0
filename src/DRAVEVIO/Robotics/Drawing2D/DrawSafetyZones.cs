/*
 * Draws a drive module's safe zones in 2D on a canvas, keeping the same zone objects in five
 * lists, one per drawing plane. The constructor builds one DrawZone per SafeZone and subscribes to
 * its status event. It stores each zone in the XY list in source order, then inserts the same
 * objects into the four other lists, each sorted on one bound of the zone area. Draw picks a list
 * by Transform.Plane and paints it in three passes by status. Lookup, show/hide, limits, text
 * visibility, activation and disposal all go through the XY list, because it holds every zone.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Taf;
using DRAVEVIO.Robotics.Safety;

namespace DRAVEVIO.Robotics.Drawing2D
{
	public class DrawSafetyZones : DrawBaseObj, ITpsViewActivation
	{
        /// <summary>
        /// Master list: every zone in the order SafeZones enumerates them. The four lists below
        /// hold the same references in other orders, so a change to a zone here shows in every
        /// plane.
        /// </summary>
        private List<DrawZone> _lstSafetyZonesXY;
        private List<DrawZone> _lstSafetyZonesXZ;
        private List<DrawZone> _lstSafetyZonesXZR;
        private List<DrawZone> _lstSafetyZonesYZ;
        private List<DrawZone> _lstSafetyZonesYZR;
        private bool _bShowSafetyZoneText = true;

        public event EventHandler SafetyStatusChanged;

        public DrawSafetyZones(DrawCanvas parent, TpsViewSafeMovePro.DriveModuleManager driveModuleMgr, bool enableViolationView)
        {
			try
			{   
				Parent = parent;
                // The 8 is only an initial capacity; a List grows past it, so more zones are still
                // stored.
                _lstSafetyZonesXY = new List<DrawZone>(8); //max 8 safety zones
                _lstSafetyZonesXZ = new List<DrawZone>(8); //max 8 safety zones
                _lstSafetyZonesXZR = new List<DrawZone>(8); //max 8 safety zones
                _lstSafetyZonesYZ = new List<DrawZone>(8); //max 8 safety zones
                _lstSafetyZonesYZR = new List<DrawZone>(8); //max 8 safety zones
                #region Execution Safety Zones
                // With no drive module or no SafeZones, all five lists stay empty and Draw paints
                // nothing.
                if (driveModuleMgr.DriveModule != null && driveModuleMgr.DriveModule.SafeZones != null)
                {
                    foreach (SafeZone safeZone in driveModuleMgr.DriveModule.SafeZones)
                    {
                        DrawZone safetyZone = new DrawZone(
                            driveModuleMgr, safeZone, enableViolationView);

                        // Each zone is subscribed exactly once here, and Dispose removes the same
                        // handler.
                        safetyZone.SafetyStatusChanged += OnSafetyStatusChanged;

                        //add pr default as xy order
                        _lstSafetyZonesXY.Add(safetyZone);
                    }
                }
                #endregion

                #region Add and reorder collections
                // The sorted copies are built only after the XY list is complete. Each Add call
                // scans its target list for an insert position.
                foreach (DrawZone safetyZone in _lstSafetyZonesXY)
                {   
                    AddZoneOrderXZ(safetyZone);
                    AddZoneOrderXZR(safetyZone);
                    AddZoneOrderYZ(safetyZone);
                    AddZoneOrderYZR(safetyZone);
				}
				#endregion
            }
			catch(System.Exception ex)
			{   
				ExceptionHandler.ReThrowException(this,"DrawSafetyZones", ex);
			}
		}

        /// <summary>
        /// Forwards a zone's status change to this object's subscribers when there are any. Only
        /// when nobody is subscribed does it ask the parent canvas to redraw, and then only if the
        /// zone is not Violated.
        /// </summary>
        private void OnSafetyStatusChanged(object sender, EventArgs e)
        {
            try
            {
                if (SafetyStatusChanged != null)
                {
                    SafetyStatusChanged(sender, e);
                }
                else
                {
                    DrawZone drawZone = sender as DrawZone;
                    if (drawZone != null && drawZone.SafetyStatus != SafetyZoneStatus.Violated)
                    {
                        Parent.RequestUpdate(sender, e);
                    }
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(this, "OnSafetyStatusChanged", ex);
            }
        }

        private void AddZoneOrderXZ(DrawZone zone)
        {
            try
            {
                //order depend on ymin descending (ymax just rectangle limit)
                int insert = -1;
                // Insertion sort, descending on YMin: the new zone goes before the first zone with
                // a smaller YMin. Equal values do not pass the strict test, so ties keep arrival
                // order. Example: list 300,100 and new 200 stops at i=1, giving 300,200,100; a new
                // 50 matches nothing and is appended.
                for (int i = 0; i < _lstSafetyZonesXZ.Count; i++)
                {
                    //each new zone must be if (min - count - 1)
                    if (zone.ZoneArea.YMin.Value > _lstSafetyZonesXZ[i].ZoneArea.YMin.Value) //with yMin
                    {
                        insert = i;
                        break;
                    }
                }
                if (insert == -1)
                    _lstSafetyZonesXZ.Add(zone);
                else
                    _lstSafetyZonesXZ.Insert(insert, zone);
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "AddZoneOrderXZ", ex);
            }
        }

        private void AddZoneOrderXZR(DrawZone zone)
        {
            try
            {
                //order depend on ymax ascending (ymin just rectangle limit)
                int insert = -1;
                // Insertion sort, ascending on YMax: the new zone goes before the first zone with
                // a larger YMax, and ties go after existing equals. Example: list 100,300 and new
                // 200 fails at i=0, matches at i=1, giving 100,200,300.
                for (int i = 0; i < _lstSafetyZonesXZR.Count; i++)
                {
                    //each new zone must be if (max + count + 1)
                    if (zone.ZoneArea.YMax.Value < _lstSafetyZonesXZR[i].ZoneArea.YMax.Value) //with yMax
                    {
                        insert = i;
                        break;
                    }
                }
                if (insert == -1)
                    _lstSafetyZonesXZR.Add(zone);
                else
                    _lstSafetyZonesXZR.Insert(insert, zone);
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "AddZoneOrderXZR", ex);
            }
        }

        private void AddZoneOrderYZ(DrawZone zone)
        {
            try
            {
                //order depend on xmax ascending (xmin just rectangle limit)
                int insert = -1;
                // Same scheme as the XZR list but keyed on XMax ascending. Example: list 50,400
                // and new 400 matches nothing and is appended after the existing 400.
                for (int i = 0; i < _lstSafetyZonesYZ.Count; i++)
                {
                    //each new zone must be if (max + count + 1)
                    if (zone.ZoneArea.XMax.Value < _lstSafetyZonesYZ[i].ZoneArea.XMax.Value) //with xMax
                    {
                        insert = i;
                        break;
                    }
                }
                if (insert == -1)
                    _lstSafetyZonesYZ.Add(zone);
                else
                    _lstSafetyZonesYZ.Insert(insert, zone);
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "AddZoneOrderYZ", ex);
            }
        }

        private void AddZoneOrderYZR(DrawZone zone)
        {
            try
            {
                //order depend on xmin descending (xmax just rectangle limit)
                int insert = -1;
                // Descending on XMin, mirroring the XZ list. Example: list 500,200 and new 200 is
                // appended, because 200 is not greater than 200.
                for (int i = 0; i < _lstSafetyZonesYZR.Count; i++)
                {
                    //each new zone must be if (min - count - 1)
                    if (zone.ZoneArea.XMin.Value > _lstSafetyZonesYZR[i].ZoneArea.XMin.Value) //with xMin
                    {
                        insert = i;
                        break;
                    }
                }
                if (insert == -1)
                    _lstSafetyZonesYZR.Add(zone);
                else
                    _lstSafetyZonesYZR.Insert(insert, zone);
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "AddZoneOrderYZR", ex);
            }
        }

        /// <summary>
        /// Find the safety zone by means of its name and make it visible
        /// </summary>
        /// <param name="name"></param>
        public void ShowSafetyZone(string name)
        {
            try
            {
                // Matches on Text with ordinal string equality, and only the first match changes.
                // An unknown name does nothing. The shared objects make the zone visible in every
                // plane.
                foreach (DrawZone safetyZone in _lstSafetyZonesXY)
                {
                    if (safetyZone.Text == name)
                    {
                        safetyZone.Visible = true;
                        break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "ShowSafetyZone", ex);
            }
        }

        /// <summary>
        /// Find the safety zone by means of its name and make it invisible
        /// </summary>
        /// <param name="name"></param>
        public void HideSafetyZone(string name)
        {
            try
            {
                // Only the first zone with this Text is hidden. An unknown name leaves every zone
                // unchanged.
                foreach (DrawZone safetyZone in _lstSafetyZonesXY)
                {
                    if (safetyZone.Text == name)
                    {
                        safetyZone.Visible = false;
                        break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "HideSafetyZone", ex);
            }
        }

        /// <summary>
        /// For the first zone with this name, a Violated zone is made visible. Otherwise it is
        /// hidden only if hideNotViolated is set, and left as it was if not. Returns the zone's
        /// resulting Visible value. Example: a visible, non-violated zone with hideNotViolated
        /// false stays visible and returns true. Returns false when no name matches.
        /// </summary>
        public bool ShowViolatedSafetyZone(string name, bool hideNotViolated)
        {
            try
            {
                foreach (DrawZone safetyZone in _lstSafetyZonesXY)
                {
                    if (safetyZone.Text == name)
                    {
                        if (safetyZone.SafetyStatus == SafetyZoneStatus.Violated)
                        {
                            safetyZone.Visible = true;
                        }
                        else if (hideNotViolated)
                        {
                            safetyZone.Visible = false;
                        }
                        return safetyZone.Visible;
                    }
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "HideSafetyZone", ex);
            }
            return false;
        }

        public DrawZone GetDrawZone(int zoneId)
        {
            // Linear search by ZoneId that returns the first match, or null when none matches.
            foreach (DrawZone safetyZone in _lstSafetyZonesXY)
            {
                if (safetyZone.ZoneId == zoneId)
                {
                    return safetyZone;
                }
            }
            return null;
        }
		/// <summary>
		/// Draw the safety zones
		/// </summary>
		/// <param name="g"></param>
		public override void Draw(Graphics g)
		{
			try
			{    
                // A plane value not listed here draws nothing.
                switch (Transform.Plane)
				{
                    case DrawingPlane.XY:
                        DrawZones(g, _lstSafetyZonesXY);
						break;
					case DrawingPlane.XZ:
                        DrawZones(g, _lstSafetyZonesXZ);
						break;
					case DrawingPlane.YZ:
                        DrawZones(g, _lstSafetyZonesYZ);
						break;
					case DrawingPlane.XZR:
                        DrawZones(g, _lstSafetyZonesXZR);
						break;
					case DrawingPlane.YZR:
                        DrawZones(g, _lstSafetyZonesYZR);
						break;
				}
			}
			catch(System.Exception ex)
			{   
				ExceptionHandler.ReThrowException(this,"Draw", ex);
			}
        }

        /// <summary>
        /// Later GDI+ drawing paints over earlier drawing, so three passes stack Violated zones
        /// over Activated ones, and those over Deactivated ones. Within each pass the plane list's
        /// sort order decides overlap. A zone with any other status is not drawn.
        /// </summary>
        private void DrawZones(Graphics g, List<DrawZone> zones)
        {
            try
            {
                foreach (DrawZone drawZone in zones)
                {
                    if (drawZone.SafetyStatus == SafetyZoneStatus.Deactivated)
                    {
                        drawZone.Draw(g);
                    }
                }
                foreach (DrawZone drawZone in zones)
                {
                    if (drawZone.SafetyStatus == SafetyZoneStatus.Activated)
                    {
                        drawZone.Draw(g);
                    }
                }
                foreach (DrawZone drawZone in zones)
                {
                    if (drawZone.SafetyStatus == SafetyZoneStatus.Violated)
                    {
                        drawZone.Draw(g);
                    }
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.ReThrowException(this, "DrawZones", ex);
            }
        }

        /// <summary>
		/// Retrieve the coordinates' min and max values to define the bounding rectangle of the selected work object
		/// </summary>
		public override void SetLimits()
		{	
            // Only visible zones contribute limits. Because the lists share objects, walking the
            // XY list covers every plane.
            foreach (DrawZone drawZone in _lstSafetyZonesXY)
            {
                if (drawZone.Visible)
                {
                    drawZone.SetLimits();
                }
            }
		}

		/// <summary>
		/// Release resources
		/// </summary>
		public override void Dispose()
		{
			try
			{   
                if (_lstSafetyZonesXY != null)
                {
                    // Only the XY list unsubscribes and disposes, because the other four lists
                    // hold the same objects; each zone is released once. The slot is nulled before
                    // the list is cleared.
                    for (int i = 0; i < _lstSafetyZonesXY.Count; i++)
                    {
                        _lstSafetyZonesXY[i].SafetyStatusChanged -= OnSafetyStatusChanged;
                        _lstSafetyZonesXY[i].Dispose();
                        _lstSafetyZonesXY[i] = null;
                    }
                    _lstSafetyZonesXY.Clear();
                    _lstSafetyZonesXY = null;
				}

                // The plane lists are only cleared and dropped; their zones were already disposed
                // through the XY list.
                if (_lstSafetyZonesXZ != null)
                {
                    _lstSafetyZonesXZ.Clear();
                    _lstSafetyZonesXZ = null;
                }

                if (_lstSafetyZonesXZR != null)
                {
                    _lstSafetyZonesXZR.Clear();
                    _lstSafetyZonesXZR = null;
                }

                if (_lstSafetyZonesYZ != null)
                {
                    _lstSafetyZonesYZ.Clear();
                    _lstSafetyZonesYZ = null;
                }

                if (_lstSafetyZonesYZR != null)
                {
                    _lstSafetyZonesYZR.Clear();
                    _lstSafetyZonesYZR = null;
                }
            }
			catch(System.Exception ex)
			{   
				ExceptionHandler.HandleException(this, "Dispose", ex);
			}
			// Runs after the zone cleanup, whether or not that cleanup raised an exception handled
			// by the catch block above.
			base.Dispose();
		}

        /// <summary>
        /// The getter returns the stored flag, which starts true. That initial value is not pushed
        /// to the zones at construction; only the setter copies a value to each zone's TextVisible.
        /// </summary>
        public bool ShowSafetyZoneText
        {
            get
            {
                return _bShowSafetyZoneText;
            }
            set
            {
                try
                {
                    _bShowSafetyZoneText = value;
                    foreach (DrawZone drawZone in _lstSafetyZonesXY)
                    {
                        drawZone.TextVisible = value;
                    }
                }
                catch (System.Exception ex)
                {
                    ExceptionHandler.HandleException(this, "ShowSafetyZoneText.set", ex);
                }
            }
        }

        #region ITpsViewActivation Members
        /// <summary>
        /// Forwards activation to each zone through the master list; Deactivate below does the same
        /// for deactivation.
        /// </summary>
        public void Activate()
        {
            foreach (DrawZone sz in _lstSafetyZonesXY)
            {
                sz.Activate();
            }
        }
        public void Deactivate()
        {
            foreach (DrawZone sz in _lstSafetyZonesXY)
            {
                sz.Deactivate();
            }
        }
        #endregion ITpsViewActivation Members
    }
}
