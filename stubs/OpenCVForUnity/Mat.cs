// Stand-in for OpenCV for Unity's matrix types, computed in C#. A Mat keeps its elements as doubles
// and saturates writes to its depth; submat shares the parent's elements as OpenCV's does.
using System;
using System.Linq;

namespace OpenCVForUnity
{
    public static class CvType
    {
        public const int CV_8U = 0, CV_32S = 4, CV_32F = 5, CV_64F = 6;
        public const int CV_8UC1 = 0, CV_8UC4 = 24, CV_32SC2 = 12, CV_32FC2 = 13, CV_64FC1 = 6;
        public static int channels(int type) { return (type >> 3) + 1; }
        public static int depth(int type) { return type & 7; }
    }

    public class Point
    {
        public double x, y;
        public Point() { }
        public Point(double x, double y) { this.x = x; this.y = y; }
        public override string ToString() { return "{" + x + ", " + y + "}"; }
    }

    public class Size
    {
        public double width, height;
        public Size() { }
        public Size(double width, double height) { this.width = width; this.height = height; }
    }

    public class Scalar
    {
        public double[] val;
        public Scalar(double v0, double v1 = 0, double v2 = 0, double v3 = 0) { val = new[] { v0, v1, v2, v3 }; }
    }

    public class Rect
    {
        public int x, y, width, height;
        public Rect() { }
        public Rect(int x, int y, int width, int height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public Rect(Point p, Size s) : this((int)p.x, (int)p.y, (int)s.width, (int)s.height) { }
    }

    public class Mat : IDisposable
    {
        /// <summary>
        /// Elements are held as doubles at every depth, so CV_32F values keep double precision
        /// instead of being cut to 32-bit floats as in OpenCV.
        /// </summary>
        internal double[] data;
        internal int offset, step;
        int nRows, nCols, nType;

        public Mat() { }
        public Mat(int rows, int cols, int type) { create(rows, cols, type); }

        /// <summary>Allocates new elements unless the size and type already match (as OpenCV's create).</summary>
        public void create(int rows, int cols, int type)
        {
            if (data != null && rows == nRows && cols == nCols && type == nType) return;
            nRows = rows;
            nCols = cols;
            nType = type;
            step = cols * CvType.channels(type);
            offset = 0;
            data = new double[rows * step];
        }

        public int rows() { return nRows; }
        public int cols() { return nCols; }
        public int width() { return nCols; }
        public int height() { return nRows; }
        public int type() { return nType; }
        public int channels() { return CvType.channels(nType); }
        public long total() { return (long)nRows * nCols; }
        public Size size() { return new Size(nCols, nRows); }

        internal double this[int r, int c, int ch]
        {
            get { return data[offset + r * step + c * channels() + ch]; }
            set
            {
                int d = CvType.depth(nType);
                // CV_32S values are rounded but not clamped to the int range, unlike OpenCV, which
                // saturates them; only CV_8U is clamped, to 0..255.
                if (d <= CvType.CV_32S) value = Math.Round(value);
                if (d == CvType.CV_8U) value = Math.Max(0, Math.Min(255, value));
                data[offset + r * step + c * channels() + ch] = value;
            }
        }

        /// <summary>The element's channels, or null outside the matrix.</summary>
        public double[] get(int row, int col)
        {
            if (row < 0 || col < 0 || row >= nRows || col >= nCols) return null;
            return Enumerable.Range(0, channels()).Select(ch => this[row, col, ch]).ToArray();
        }

        public int put(int row, int col, params double[] values)
        {
            for (int ch = 0; ch < values.Length; ch++) this[row, col, ch] = values[ch];
            return values.Length;
        }

        public void copyTo(Mat dst)
        {
            if (dst == this) return;
            Mat src = clone();
            dst.create(nRows, nCols, nType);
            dst.setFrom(src);
        }

        internal void setFrom(Mat src)
        {
            for (int r = 0; r < nRows; r++)
                for (int c = 0; c < nCols; c++)
                    for (int ch = 0; ch < channels(); ch++) this[r, c, ch] = src[r, c, ch];
        }

        public Mat clone()
        {
            Mat m = new Mat(nRows, nCols, nType);
            m.setFrom(this);
            return m;
        }

        /// <summary>A view of the rectangle: writes through it change this matrix.</summary>
        public Mat submat(Rect roi)
        {
            if (roi.x < 0 || roi.y < 0 || roi.width <= 0 || roi.height <= 0 || roi.x + roi.width > nCols || roi.y + roi.height > nRows)
                throw new ArgumentException("submat: the rectangle is outside the matrix");
            Mat m = new Mat { data = data, step = step, offset = offset + roi.y * step + roi.x * channels() };
            m.nRows = roi.height;
            m.nCols = roi.width;
            m.nType = nType;
            return m;
        }

        /// <summary>
        /// Does nothing, since the elements are managed memory, whereas OpenCV for Unity's Dispose
        /// releases the native matrix.
        /// </summary>
        public void Dispose() { }
    }

    /// <summary>Points as an n x 1 matrix of two channels.</summary>
    public class MatOfPoint : Mat
    {
        public MatOfPoint() { }
        public MatOfPoint(params Point[] points) : this(CvType.CV_32SC2, points) { }

        protected MatOfPoint(int type, Point[] points) : base(points.Length, 1, type)
        {
            fromArray(points);
        }

        internal virtual int pointType { get { return CvType.CV_32SC2; } }

        internal void fromArray(Point[] points)
        {
            create(points.Length, 1, pointType);
            for (int i = 0; i < points.Length; i++) put(i, 0, points[i].x, points[i].y);
        }

        public Point[] toArray()
        {
            return Enumerable.Range(0, rows()).Select(i => new Point(get(i, 0)[0], get(i, 0)[1])).ToArray();
        }
    }

    public class MatOfPoint2f : MatOfPoint
    {
        public MatOfPoint2f() { }
        public MatOfPoint2f(params Point[] points) : base(CvType.CV_32FC2, points) { }
        internal override int pointType { get { return CvType.CV_32FC2; } }
    }

    public class MatOfByte : Mat { }

    public class MatOfFloat : Mat { }
}
