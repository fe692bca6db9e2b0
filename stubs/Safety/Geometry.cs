// Stand-in for the safety configuration library: the geometry types (mm, quaternions with Q1 = w).
using System;
using System.Globalization;

namespace DRAVEVIO.Robotics.Safety
{
    public struct Vector
    {
        public double X;
        public double Y;
        public double Z;

        public Vector(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public Vector(double[] xyz) : this(xyz[0], xyz[1], xyz[2]) { }

        public static Vector Empty { get { return new Vector(0, 0, 0); } }

        internal double Length { get { return Math.Sqrt(X * X + Y * Y + Z * Z); } }

        public static Vector Invert(Vector v) { return new Vector(-v.X, -v.Y, -v.Z); }

        public static Vector Normalize(Vector v)
        {
            double length = v.Length;
            return length == 0 ? Empty : v / length;
        }

        public void Scale(double factor)
        {
            X *= factor;
            Y *= factor;
            Z *= factor;
        }

        internal static Vector Cross(Vector a, Vector b)
        {
            return new Vector(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }

        internal static double Dot(Vector a, Vector b) { return a.X * b.X + a.Y * b.Y + a.Z * b.Z; }

        public static Vector operator +(Vector a, Vector b) { return new Vector(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        public static Vector operator -(Vector a, Vector b) { return new Vector(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        public static Vector operator *(Vector a, double f) { return new Vector(a.X * f, a.Y * f, a.Z * f); }
        public static Vector operator /(Vector a, double f) { return new Vector(a.X / f, a.Y / f, a.Z / f); }
        public static bool operator ==(Vector a, Vector b) { return a.X == b.X && a.Y == b.Y && a.Z == b.Z; }
        public static bool operator !=(Vector a, Vector b) { return !(a == b); }

        public override bool Equals(object obj) { return obj is Vector && this == (Vector)obj; }
        public override int GetHashCode() { return X.GetHashCode() ^ (Y.GetHashCode() << 1) ^ (Z.GetHashCode() << 2); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "[{0:F2}, {1:F2}, {2:F2}]", X, Y, Z);
        }
    }

    public struct Quaternion
    {
        public Quaternion(double q1, double q2, double q3, double q4) : this()
        {
            Q1 = q1;
            Q2 = q2;
            Q3 = q3;
            Q4 = q4;
        }

        public Quaternion(double[] q) : this(q[0], q[1], q[2], q[3]) { }

        /// <summary>The shortest rotation that turns direction "from" onto direction "to".</summary>
        public Quaternion(Vector from, Vector to) : this()
        {
            Vector a = Vector.Normalize(from), b = Vector.Normalize(to);
            double d = Vector.Dot(a, b);
            Vector axis = Vector.Cross(a, b);
            if (d < -1 + 1e-12)
            {
                // Opposite directions: half a turn about any axis normal to "from".
                axis = Vector.Cross(a, new Vector(1, 0, 0));
                if (axis.Length < 1e-9) axis = Vector.Cross(a, new Vector(0, 1, 0));
                axis = Vector.Normalize(axis);
                d = -1;
            }
            double norm = Math.Sqrt((1 + d) * (1 + d) + Vector.Dot(axis, axis));
            Q1 = (1 + d) / norm;
            Q2 = axis.X / norm;
            Q3 = axis.Y / norm;
            Q4 = axis.Z / norm;
        }

        public double Q1 { get; private set; }
        public double Q2 { get; private set; }
        public double Q3 { get; private set; }
        public double Q4 { get; private set; }

        /// <summary>All zeros (the default value) is read as the identity rotation.</summary>
        private Quaternion Unit
        {
            get { return (Q1 == 0 && Q2 == 0 && Q3 == 0 && Q4 == 0) ? new Quaternion(1, 0, 0, 0) : this; }
        }

        internal Vector Rotate(Vector v)
        {
            Quaternion q = Unit;
            Vector u = new Vector(q.Q2, q.Q3, q.Q4);
            Vector t = Vector.Cross(u, v) * 2;
            return v + t * q.Q1 + Vector.Cross(u, t);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            a = a.Unit;
            b = b.Unit;
            return new Quaternion(
                a.Q1 * b.Q1 - a.Q2 * b.Q2 - a.Q3 * b.Q3 - a.Q4 * b.Q4,
                a.Q1 * b.Q2 + a.Q2 * b.Q1 + a.Q3 * b.Q4 - a.Q4 * b.Q3,
                a.Q1 * b.Q3 - a.Q2 * b.Q4 + a.Q3 * b.Q1 + a.Q4 * b.Q2,
                a.Q1 * b.Q4 + a.Q2 * b.Q3 - a.Q3 * b.Q2 + a.Q4 * b.Q1);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "[{0:F5}, {1:F5}, {2:F5}, {3:F5}]", Q1, Q2, Q3, Q4);
        }
    }

    /// <summary>A pose: a translation and a rotation relative to the parent frame.</summary>
    public struct Frame
    {
        public Frame(Vector trans, Quaternion rot) : this()
        {
            Trans = trans;
            Rot = rot;
        }

        public Frame(Vector trans) : this(trans, new Quaternion(1, 0, 0, 0)) { }
        public Frame(double x, double y, double z) : this(new Vector(x, y, z)) { }
        public Frame(double[] position) : this(new Vector(position)) { }
        public Frame(double[] position, double[] orientation) : this(new Vector(position), new Quaternion(orientation)) { }
        public Frame(Frame frame) : this(frame.Trans, frame.Rot) { }

        public Vector Trans { get; private set; }
        public Quaternion Rot { get; private set; }

        public static Frame Empty { get { return new Frame(Vector.Empty); } }

        /// <summary>The point v of this frame, expressed in the parent frame.</summary>
        public static Vector Multiply(Frame f, Vector v) { return f.Trans + f.Rot.Rotate(v); }

        public static Frame Multiply(Frame a, Frame b) { return new Frame(Multiply(a, b.Trans), a.Rot * b.Rot); }

        public static Frame operator *(Frame f, Vector v) { return new Frame(Multiply(f, v), f.Rot); }
        public static Frame operator *(Frame a, Frame b) { return Multiply(a, b); }

        public override string ToString() { return Trans + " " + Rot; }
    }

    public class Position2D
    {
        public double X { get; internal set; }
        public double Y { get; internal set; }
    }

    public class Position3D
    {
        public double X { get; internal set; }
        public double Y { get; internal set; }
        public double Z { get; internal set; }

        public Vector ToVector() { return new Vector(X, Y, Z); }

        public override string ToString() { return ToVector().ToString(); }
    }

    public class Pose
    {
        public Frame Frame { get; internal set; }

        public override string ToString() { return Frame.ToString(); }
    }
}
