// Stand-in for the safety configuration library: the configuration object model of a drive module.
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Safety
{
    public class DriveModule
    {
        public int Id { get; internal set; }
        public Robot Robot { get; internal set; }
        public List<Tool> Tools { get; } = new List<Tool>();
        public List<SafeZone> SafeZones { get; } = new List<SafeZone>();
        public List<SafeRange> SafeRanges { get; } = new List<SafeRange>();
        public List<ExternalAxis> ExternalAxis { get; } = new List<ExternalAxis>();
        public List<ToolPositionSupervision> ToolPositionSupervisions { get; } = new List<ToolPositionSupervision>();
        public List<AxisPositionSupervision> AxisPositionSupervisions { get; } = new List<AxisPositionSupervision>();
    }

    public class Robot
    {
        public string Name { get; internal set; }
        public List<RobotJoint> Joints { get; } = new List<RobotJoint>();
        /// <summary>Mechanical limits per robot joint, in rad.</summary>
        public List<AxisLimit> JointBoundaries { get; } = new List<AxisLimit>();
        public RobotDimension RobotDimension { get; internal set; }
        /// <summary>The robot base in world coordinates; null means the world frame.</summary>
        public Pose BaseFrame { get; internal set; }
    }

    public class RobotDimension
    {
        public double RobotBaseRadius { get; internal set; }
        public double RobotBaseHeight { get; internal set; }
        public double WorkingRangeRadius { get; internal set; }
        public double WorkingRangeHeight { get; internal set; }
        public double FlangeRadius { get; internal set; }
        public double FlangeHeight { get; internal set; }
    }

    public class Joint
    {
        public int JointId { get; internal set; }
        public Transmission Transmission { get; internal set; }
    }

    public class RobotJoint : Joint { }

    public class Transmission
    {
        /// <summary>True for a rotating axis (rad), false for a linear track (m).</summary>
        public bool RotatingMove { get; internal set; }
    }

    public class ExternalAxis
    {
        public Joint Joint { get; internal set; }
        public AxisLimit JointBoundaries { get; internal set; }
    }

    public class AxisLimit
    {
        public AxisLimit(int jointId, double lowerLimit, double upperLimit, bool allowInside)
        {
            JointId = jointId;
            LowerLimit = lowerLimit;
            UpperLimit = upperLimit;
            AllowInside = allowInside;
        }

        public int JointId { get; private set; }
        public double LowerLimit { get; private set; }
        public double UpperLimit { get; private set; }
        public bool AllowInside { get; private set; }
    }

    public class SafeRange
    {
        public SafeRange(string name, int id, List<AxisLimit> axisLimits, string comment)
        {
            Id = id;
            AxisLimits = axisLimits;
        }

        public int Id { get; private set; }
        public List<AxisLimit> AxisLimits { get; private set; }
    }

    public class SafeZone
    {
        public int Id { get; internal set; }
        public string Description { get; internal set; }
        public string SpeedLimitPriority { get; internal set; }
        public double Top { get; internal set; }
        public double Bottom { get; internal set; }
        /// <summary>The polygon in world XY, mm.</summary>
        public List<Position2D> Points { get; } = new List<Position2D>();
    }

    public class ToolPositionSupervision
    {
        public int Id { get; internal set; }
        public int SafeZoneId { get; internal set; }
    }

    public class AxisPositionSupervision
    {
        public int Id { get; internal set; }
        public int SafeRangeId { get; internal set; }
    }

    public class Tool
    {
        public int Id { get; internal set; }
        /// <summary>The TCP relative to the flange.</summary>
        public Frame Frame { get; internal set; }
        public Vector CenterPoint { get { return Frame.Trans; } }
        public ToolOrientation Orientation { get { return new ToolOrientation { Orientation = Frame.Rot }; } }
        /// <summary>Safe speed volumes in flange coordinates; the index is the SSV index.</summary>
        public List<IGeometry> Geometries { get; } = new List<IGeometry>();
    }

    public class ToolOrientation
    {
        public Quaternion Orientation { get; internal set; }
    }

    public interface IGeometry
    {
        string Name { get; }
    }

    public class GeometrySphere : IGeometry
    {
        public string Name { get; internal set; }
        public double Radius { get; internal set; }
        public Vector Center { get; internal set; }
    }

    public class GeometryCapsule : IGeometry
    {
        public string Name { get; internal set; }
        public double Radius { get; internal set; }
        public Position3D Start { get; internal set; }
        public Position3D End { get; internal set; }
    }

    public class GeometryLozenge : IGeometry
    {
        public string Name { get; internal set; }
        public double Width { get; internal set; }
        public double Height { get; internal set; }
        public double Radius { get; internal set; }
        public Pose Pose { get; internal set; }
    }
}
