// Stand-in for the safety configuration library: loads sc_cfg.xml into the object model.
//
// The file's schema (lengths in mm, joint limits in rad, or m for a linear external axis):
// <SafetyConfiguration>
//   <DriveModule id="1">
//     <Robot name="ROB_1">
//       <BaseFrame x y z q1 q2 q3 q4/>                                  (optional; q1 = w)
//       <Dimension robotBaseRadius robotBaseHeight workingRangeRadius workingRangeHeight flangeRadius flangeHeight/>
//       <Joint id/>...
//       <JointBoundary jointId lower upper allowInside/>...
//     </Robot>
//     <ExternalAxis jointId rotating lower upper allowInside/>...
//     <Tool id x y z q1 q2 q3 q4>                                       (TCP relative to the flange)
//       <Sphere name radius x y z/> <Capsule name radius x1 y1 z1 x2 y2 z2/>
//       <Lozenge name width height radius x y z q1 q2 q3 q4/>           (flange coordinates)
//     </Tool>...
//     <SafeZone id description speedLimitPriority top bottom> <Point x y/>... </SafeZone>...
//     <SafeRange id> <AxisLimit jointId lower upper allowInside/>... </SafeRange>...
//     <ToolPositionSupervision id safeZoneId/>...
//     <AxisPositionSupervision id safeRangeId/>...
//   </DriveModule>...
// </SafetyConfiguration>
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace DRAVEVIO.Robotics.Safety
{
    public class SafetyConfiguration : IDisposable
    {
        public SafetyConfiguration(string xmlFilePath)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(xmlFilePath);
            if (doc.DocumentElement.Name != "SafetyConfiguration")
            {
                throw new FormatException("Not a safety configuration: " + xmlFilePath);
            }
            foreach (XmlElement e in doc.DocumentElement.SelectNodes("DriveModule"))
            {
                DriveModules.Add(ReadDriveModule(e));
            }
        }

        public List<DriveModule> DriveModules { get; } = new List<DriveModule>();

        public void Dispose()
        {
            DriveModules.Clear();
        }

        private static DriveModule ReadDriveModule(XmlElement e)
        {
            DriveModule module = new DriveModule { Id = Int(e, "id") };
            XmlElement robot = (XmlElement)e.SelectSingleNode("Robot");
            if (robot != null)
            {
                module.Robot = ReadRobot(robot);
            }
            foreach (XmlElement x in e.SelectNodes("ExternalAxis"))
            {
                int jointId = Int(x, "jointId");
                module.ExternalAxis.Add(new ExternalAxis
                {
                    Joint = new Joint { JointId = jointId, Transmission = new Transmission { RotatingMove = Bool(x, "rotating") } },
                    JointBoundaries = Limit(x, jointId)
                });
            }
            foreach (XmlElement t in e.SelectNodes("Tool"))
            {
                module.Tools.Add(ReadTool(t));
            }
            foreach (XmlElement z in e.SelectNodes("SafeZone"))
            {
                SafeZone zone = new SafeZone
                {
                    Id = Int(z, "id"),
                    Description = z.GetAttribute("description"),
                    SpeedLimitPriority = z.GetAttribute("speedLimitPriority"),
                    Top = Num(z, "top"),
                    Bottom = Num(z, "bottom")
                };
                foreach (XmlElement p in z.SelectNodes("Point"))
                {
                    zone.Points.Add(new Position2D { X = Num(p, "x"), Y = Num(p, "y") });
                }
                module.SafeZones.Add(zone);
            }
            foreach (XmlElement r in e.SelectNodes("SafeRange"))
            {
                List<AxisLimit> limits = new List<AxisLimit>();
                foreach (XmlElement l in r.SelectNodes("AxisLimit"))
                {
                    limits.Add(Limit(l, Int(l, "jointId")));
                }
                module.SafeRanges.Add(new SafeRange(r.GetAttribute("name"), Int(r, "id"), limits, ""));
            }
            foreach (XmlElement s in e.SelectNodes("ToolPositionSupervision"))
            {
                module.ToolPositionSupervisions.Add(new ToolPositionSupervision { Id = Int(s, "id"), SafeZoneId = Int(s, "safeZoneId") });
            }
            foreach (XmlElement s in e.SelectNodes("AxisPositionSupervision"))
            {
                module.AxisPositionSupervisions.Add(new AxisPositionSupervision { Id = Int(s, "id"), SafeRangeId = Int(s, "safeRangeId") });
            }
            return module;
        }

        private static Robot ReadRobot(XmlElement e)
        {
            Robot robot = new Robot { Name = e.GetAttribute("name") };
            XmlElement baseFrame = (XmlElement)e.SelectSingleNode("BaseFrame");
            if (baseFrame != null)
            {
                robot.BaseFrame = new Pose { Frame = ReadFrame(baseFrame) };
            }
            XmlElement d = (XmlElement)e.SelectSingleNode("Dimension");
            robot.RobotDimension = new RobotDimension
            {
                RobotBaseRadius = Num(d, "robotBaseRadius"),
                RobotBaseHeight = Num(d, "robotBaseHeight"),
                WorkingRangeRadius = Num(d, "workingRangeRadius"),
                WorkingRangeHeight = Num(d, "workingRangeHeight"),
                FlangeRadius = Num(d, "flangeRadius"),
                FlangeHeight = Num(d, "flangeHeight")
            };
            foreach (XmlElement j in e.SelectNodes("Joint"))
            {
                robot.Joints.Add(new RobotJoint { JointId = Int(j, "id") });
            }
            foreach (XmlElement b in e.SelectNodes("JointBoundary"))
            {
                robot.JointBoundaries.Add(Limit(b, Int(b, "jointId")));
            }
            return robot;
        }

        private static Tool ReadTool(XmlElement e)
        {
            Tool tool = new Tool { Id = Int(e, "id"), Frame = ReadFrame(e) };
            foreach (XmlElement g in e.ChildNodes)
            {
                switch (g.Name)
                {
                    case "Sphere":
                        tool.Geometries.Add(new GeometrySphere
                        {
                            Name = g.GetAttribute("name"), Radius = Num(g, "radius"), Center = new Vector(Num(g, "x"), Num(g, "y"), Num(g, "z"))
                        });
                        break;
                    case "Capsule":
                        tool.Geometries.Add(new GeometryCapsule
                        {
                            Name = g.GetAttribute("name"), Radius = Num(g, "radius"),
                            Start = new Position3D { X = Num(g, "x1"), Y = Num(g, "y1"), Z = Num(g, "z1") },
                            End = new Position3D { X = Num(g, "x2"), Y = Num(g, "y2"), Z = Num(g, "z2") }
                        });
                        break;
                    case "Lozenge":
                        tool.Geometries.Add(new GeometryLozenge
                        {
                            Name = g.GetAttribute("name"), Width = Num(g, "width"), Height = Num(g, "height"),
                            Radius = Num(g, "radius"), Pose = new Pose { Frame = ReadFrame(g) }
                        });
                        break;
                    default:
                        throw new FormatException("Unknown tool geometry: " + g.Name);
                }
            }
            return tool;
        }

        private static Frame ReadFrame(XmlElement e)
        {
            Vector trans = new Vector(Num(e, "x"), Num(e, "y"), Num(e, "z"));
            return e.HasAttribute("q1")
                ? new Frame(trans, new Quaternion(Num(e, "q1"), Num(e, "q2"), Num(e, "q3"), Num(e, "q4")))
                : new Frame(trans);
        }

        private static AxisLimit Limit(XmlElement e, int jointId)
        {
            return new AxisLimit(jointId, Num(e, "lower"), Num(e, "upper"), Bool(e, "allowInside"));
        }

        private static double Num(XmlElement e, string name)
        {
            return double.Parse(Required(e, name), CultureInfo.InvariantCulture);
        }

        private static int Int(XmlElement e, string name)
        {
            return int.Parse(Required(e, name), CultureInfo.InvariantCulture);
        }

        private static bool Bool(XmlElement e, string name)
        {
            return XmlConvert.ToBoolean(Required(e, name));
        }

        private static string Required(XmlElement e, string name)
        {
            if (!e.HasAttribute(name))
            {
                throw new FormatException(string.Format("<{0}> lacks the attribute {1}", e.Name, name));
            }
            return e.GetAttribute(name);
        }
    }
}
