// Stand-in for OpenCV for Unity's Imgproc and Core: the operations the sheet readers call,
// computed in C# with OpenCV's documented meaning of their arguments.
using System;
using System.Collections.Generic;
using System.Linq;

namespace OpenCVForUnity
{
    public static class Core
    {
        /// <summary>flipCode 0 flips around the x-axis, 1 around the y-axis, -1 around both.</summary>
        public static void flip(Mat src, Mat dst, int flipCode)
        {
            Mat s = src.clone();
            dst.create(s.rows(), s.cols(), s.type());
            for (int r = 0; r < s.rows(); r++)
                for (int c = 0; c < s.cols(); c++)
                {
                    int sr = flipCode <= 0 ? s.rows() - 1 - r : r;
                    int sc = flipCode != 0 ? s.cols() - 1 - c : c;
                    for (int ch = 0; ch < s.channels(); ch++) dst[r, c, ch] = s[sr, sc, ch];
                }
        }

        public static void transpose(Mat src, Mat dst)
        {
            Mat s = src.clone();
            dst.create(s.cols(), s.rows(), s.type());
            for (int r = 0; r < s.rows(); r++)
                for (int c = 0; c < s.cols(); c++)
                    for (int ch = 0; ch < s.channels(); ch++) dst[c, r, ch] = s[r, c, ch];
        }
    }

    public static class Imgproc
    {
        public const int COLOR_RGBA2GRAY = 11;
        public const int ADAPTIVE_THRESH_MEAN_C = 0;
        public const int THRESH_BINARY = 0, THRESH_BINARY_INV = 1;
        public const int RETR_LIST = 1;
        public const int CHAIN_APPROX_SIMPLE = 2;

        /// <summary>
        /// The code argument is ignored: every call weights channels 0, 1 and 2 as red, green and
        /// blue into one gray channel, while OpenCV chooses the conversion by the code.
        /// </summary>
        public static void cvtColor(Mat src, Mat dst, int code)
        {
            Mat s = src.clone();
            dst.create(s.rows(), s.cols(), CvType.CV_8UC1);
            for (int r = 0; r < s.rows(); r++)
                for (int c = 0; c < s.cols(); c++)
                    dst[r, c, 0] = 0.299 * s[r, c, 0] + 0.587 * s[r, c, 1] + 0.114 * s[r, c, 2];
        }

        /// <summary>Separable Gaussian; a sigma of 0 comes from the kernel size; borders reflect (101).</summary>
        public static void GaussianBlur(Mat src, Mat dst, Size ksize, double sigmaX, double sigmaY)
        {
            Mat s = src.clone();
            double[] kx = Kernel((int)ksize.width, sigmaX);
            double[] ky = Kernel((int)ksize.height, sigmaY > 0 ? sigmaY : sigmaX);
            int rows = s.rows(), cols = s.cols(), chs = s.channels();
            double[,,] tmp = new double[rows, cols, chs];
            for (int r = 0; r < rows; r++)
                for (int c = 0; c < cols; c++)
                    for (int ch = 0; ch < chs; ch++)
                    {
                        double sum = 0;
                        for (int k = 0; k < kx.Length; k++) sum += kx[k] * s[r, Reflect(c + k - kx.Length / 2, cols), ch];
                        tmp[r, c, ch] = sum;
                    }
            dst.create(rows, cols, s.type());
            for (int r = 0; r < rows; r++)
                for (int c = 0; c < cols; c++)
                    for (int ch = 0; ch < chs; ch++)
                    {
                        double sum = 0;
                        for (int k = 0; k < ky.Length; k++) sum += ky[k] * tmp[Reflect(r + k - ky.Length / 2, rows), c, ch];
                        dst[r, c, ch] = sum;
                    }
        }

        static double[] Kernel(int n, double sigma)
        {
            // For odd sizes up to 7 with a sigma of 0 or less, OpenCV uses fixed tables (size 3
            // gives 0.25, 0.5, 0.25). This stub always uses the formula, which for size 3 gives a
            // sigma of 0.65 and weights of about 0.19, 0.62, 0.19.
            if (sigma <= 0) sigma = 0.3 * ((n - 1) * 0.5 - 1) + 0.8;
            double[] k = Enumerable.Range(0, n).Select(i => Math.Exp(-Math.Pow(i - (n - 1) / 2.0, 2) / (2 * sigma * sigma))).ToArray();
            double total = k.Sum();
            return k.Select(v => v / total).ToArray();
        }

        static int Reflect(int i, int n)
        {
            if (n == 1) return 0;
            while (i < 0 || i >= n) i = i < 0 ? -i : 2 * n - 2 - i;
            return i;
        }

        static int Clamp(int i, int n) { return i < 0 ? 0 : i >= n ? n - 1 : i; }

        /// <summary>
        /// The threshold is the mean of the blockSize x blockSize neighbourhood (borders replicated,
        /// rounded as an 8-bit image) minus C; THRESH_BINARY gives maxValue where the pixel is above
        /// it, THRESH_BINARY_INV where it is not.
        /// </summary>
        public static void adaptiveThreshold(Mat src, Mat dst, double maxValue, int adaptiveMethod, int thresholdType, int blockSize, double C)
        {
            // adaptiveMethod is ignored, so a Gaussian-weighted threshold is never used, and any
            // thresholdType other than THRESH_BINARY acts as THRESH_BINARY_INV. OpenCV honours the
            // method and rejects other types, and also an even blockSize or one below 3, none of
            // which this stub checks.
            int rows = src.rows(), cols = src.cols(), h = blockSize / 2;
            double[,] integral = new double[rows + 2 * h + 1, cols + 2 * h + 1];
            for (int r = 0; r < rows + 2 * h; r++)
                for (int c = 0; c < cols + 2 * h; c++)
                    integral[r + 1, c + 1] = src[Clamp(r - h, rows), Clamp(c - h, cols), 0] + integral[r, c + 1] + integral[r + 1, c] - integral[r, c];
            double[,] result = new double[rows, cols];
            for (int r = 0; r < rows; r++)
                for (int c = 0; c < cols; c++)
                {
                    double sum = integral[r + blockSize, c + blockSize] - integral[r, c + blockSize] - integral[r + blockSize, c] + integral[r, c];
                    double mean = Math.Round(sum / (blockSize * blockSize));
                    bool above = src[r, c, 0] > mean - C;
                    result[r, c] = above == (thresholdType == THRESH_BINARY) ? maxValue : 0;
                }
            dst.create(rows, cols, CvType.CV_8UC1);
            for (int r = 0; r < rows; r++)
                for (int c = 0; c < cols; c++) dst[r, c, 0] = result[r, c];
        }

        /// <summary>Sobel 3x3 gradients, L1 or L2 magnitude, non-maximum suppression, hysteresis.</summary>
        public static void Canny(Mat image, Mat edges, double threshold1, double threshold2, int apertureSize, bool L2gradient)
        {
            // apertureSize is ignored and a 3x3 Sobel is always used, while OpenCV also accepts 5
            // and 7.
            int rows = image.rows(), cols = image.cols();
            double[,] gx = new double[rows, cols], gy = new double[rows, cols], mag = new double[rows, cols];
            Func<int, int, double> px = (r, c) => image[Clamp(r, rows), Clamp(c, cols), 0];
            for (int r = 0; r < rows; r++)
                for (int c = 0; c < cols; c++)
                {
                    gx[r, c] = px(r - 1, c + 1) + 2 * px(r, c + 1) + px(r + 1, c + 1) - px(r - 1, c - 1) - 2 * px(r, c - 1) - px(r + 1, c - 1);
                    gy[r, c] = px(r + 1, c - 1) + 2 * px(r + 1, c) + px(r + 1, c + 1) - px(r - 1, c - 1) - 2 * px(r - 1, c) - px(r - 1, c + 1);
                    mag[r, c] = L2gradient ? Math.Sqrt(gx[r, c] * gx[r, c] + gy[r, c] * gy[r, c]) : Math.Abs(gx[r, c]) + Math.Abs(gy[r, c]);
                }
            double low = Math.Min(threshold1, threshold2), high = Math.Max(threshold1, threshold2);
            Func<int, int, double> m = (r, c) => r < 0 || c < 0 || r >= rows || c >= cols ? 0 : mag[r, c];
            bool[,] candidate = new bool[rows, cols];
            Stack<int[]> strong = new Stack<int[]>();
            double tan22 = Math.Tan(Math.PI / 8), tan67 = Math.Tan(3 * Math.PI / 8);
            for (int r = 0; r < rows; r++)
                for (int c = 0; c < cols; c++)
                {
                    double v = mag[r, c];
                    if (v <= low) continue;
                    double ax = Math.Abs(gx[r, c]), ay = Math.Abs(gy[r, c]);
                    bool max;
                    if (ay <= ax * tan22) max = v > m(r, c - 1) && v >= m(r, c + 1);
                    else if (ay >= ax * tan67) max = v > m(r - 1, c) && v >= m(r + 1, c);
                    else
                    {
                        int s = gx[r, c] * gy[r, c] < 0 ? -1 : 1;
                        max = v > m(r - 1, c - s) && v > m(r + 1, c + s);
                    }
                    if (!max) continue;
                    candidate[r, c] = true;
                    if (v > high) strong.Push(new[] { r, c });
                }
            bool[,] edge = new bool[rows, cols];
            while (strong.Count > 0)
            {
                int[] p = strong.Pop();
                if (edge[p[0], p[1]]) continue;
                edge[p[0], p[1]] = true;
                for (int dr = -1; dr <= 1; dr++)
                    for (int dc = -1; dc <= 1; dc++)
                    {
                        int r = p[0] + dr, c = p[1] + dc;
                        if (r >= 0 && c >= 0 && r < rows && c < cols && candidate[r, c] && !edge[r, c]) strong.Push(new[] { r, c });
                    }
            }
            edges.create(rows, cols, CvType.CV_8UC1);
            for (int r = 0; r < rows; r++)
                for (int c = 0; c < cols; c++) edges[r, c, 0] = edge[r, c] ? 255 : 0;
        }

        // Neighbours clockwise (rows grow downwards), starting east.
        static readonly int[] dR = { 0, 1, 1, 1, 0, -1, -1, -1 };
        static readonly int[] dC = { 1, 1, 0, -1, -1, -1, 0, 1 };

        /// <summary>
        /// Border following (Suzuki and Abe) over the non-zero pixels; RETR_LIST gives every outer
        /// and hole border, CHAIN_APPROX_SIMPLE keeps only the ends of straight runs.
        /// </summary>
        public static void findContours(Mat image, List<MatOfPoint> contours, Mat hierarchy, int mode, int method)
        {
            // mode and hierarchy are ignored: every border is listed as RETR_LIST would list it,
            // and hierarchy is left untouched, while OpenCV fills it with the links between
            // contours. Any method other than CHAIN_APPROX_SIMPLE keeps every border point; that
            // matches CHAIN_APPROX_NONE but not OpenCV's TC89 methods.
            int rows = image.rows() + 2, cols = image.cols() + 2;
            int[,] f = new int[rows, cols];
            for (int r = 1; r < rows - 1; r++)
                for (int c = 1; c < cols - 1; c++) f[r, c] = image[r - 1, c - 1, 0] != 0 ? 1 : 0;
            int nbd = 1;
            for (int i = 1; i < rows - 1; i++)
                for (int j = 1; j < cols - 1; j++)
                {
                    int from;
                    if (f[i, j] == 1 && f[i, j - 1] == 0) from = 4;
                    else if (f[i, j] >= 1 && f[i, j + 1] == 0) from = 0;
                    else continue;
                    nbd++;
                    List<Point> border = Follow(f, i, j, from, nbd);
                    if (method == CHAIN_APPROX_SIMPLE) border = Simplify(border);
                    // As in OpenCV, each contour found goes to the head of the list.
                    contours.Insert(0, new MatOfPoint(border.ToArray()));
                }
        }

        static List<Point> Follow(int[,] f, int i, int j, int from, int nbd)
        {
            List<Point> points = new List<Point>();
            int d1 = -1;
            for (int k = 0; k < 8; k++)
            {
                int d = (from + k) % 8;
                if (f[i + dR[d], j + dC[d]] != 0) { d1 = d; break; }
            }
            if (d1 < 0)
            {
                f[i, j] = -nbd;
                points.Add(new Point(j - 1, i - 1));
                return points;
            }
            int r1 = i + dR[d1], c1 = j + dC[d1];
            int r3 = i, c3 = j, back = d1;
            while (true)
            {
                points.Add(new Point(c3 - 1, r3 - 1));
                bool eastZero = false;
                int d4 = back;
                for (int k = 1; k <= 8; k++)
                {
                    d4 = (back - k + 8) % 8;
                    if (f[r3 + dR[d4], c3 + dC[d4]] != 0) break;
                    if (d4 == 0) eastZero = true;
                }
                if (eastZero) f[r3, c3] = -nbd;
                else if (f[r3, c3] == 1) f[r3, c3] = nbd;
                int r4 = r3 + dR[d4], c4 = c3 + dC[d4];
                if (r4 == i && c4 == j && r3 == r1 && c3 == c1) break;
                back = (d4 + 4) % 8;
                r3 = r4;
                c3 = c4;
            }
            return points;
        }

        static List<Point> Simplify(List<Point> pts)
        {
            if (pts.Count < 3) return pts;
            List<Point> kept = new List<Point>();
            for (int k = 0; k < pts.Count; k++)
            {
                Point a = pts[(k - 1 + pts.Count) % pts.Count], b = pts[k], c = pts[(k + 1) % pts.Count];
                if (b.x - a.x != c.x - b.x || b.y - a.y != c.y - b.y) kept.Add(b);
            }
            return kept.Count == 0 ? new List<Point> { pts[0] } : kept;
        }

        /// <summary>Douglas-Peucker; a closed curve is first split at two far-apart points.</summary>
        public static void approxPolyDP(MatOfPoint2f curve, MatOfPoint2f approxCurve, double epsilon, bool closed)
        {
            Point[] p = curve.toArray();
            List<Point> result = new List<Point>();
            if (p.Length <= 2 || !closed)
            {
                result.Add(p[0]);
                if (p.Length > 1) { DouglasPeucker(p.ToList(), epsilon, result); }
            }
            else
            {
                int a = 0, b = 0;
                for (int pass = 0; pass < 3; pass++)
                {
                    int far = Farthest(p, a);
                    b = a;
                    a = far;
                }
                if (a > b) { int t = a; a = b; b = t; }
                List<Point> first = p.Skip(a).Take(b - a + 1).ToList();
                List<Point> second = p.Skip(b).Concat(p.Take(a + 1)).ToList();
                result.Add(p[a]);
                DouglasPeucker(first, epsilon, result);
                DouglasPeucker(second, epsilon, result);
                result.RemoveAt(result.Count - 1);
                for (int changed = 1; changed > 0 && result.Count > 3;)
                {
                    changed = 0;
                    for (int k = 0; k < result.Count && result.Count > 3; k++)
                    {
                        Point prev = result[(k - 1 + result.Count) % result.Count], next = result[(k + 1) % result.Count];
                        if (Distance(result[k], prev, next) <= epsilon) { result.RemoveAt(k); changed++; }
                    }
                }
            }
            approxCurve.fromArray(result.ToArray());
        }

        static int Farthest(Point[] p, int from)
        {
            int best = from;
            double bestD = -1;
            for (int k = 0; k < p.Length; k++)
            {
                double d = Math.Pow(p[k].x - p[from].x, 2) + Math.Pow(p[k].y - p[from].y, 2);
                if (d > bestD) { bestD = d; best = k; }
            }
            return best;
        }

        // Adds the chain's kept points after its first one (its last one included).
        static void DouglasPeucker(List<Point> chain, double epsilon, List<Point> result)
        {
            int index = -1;
            double maxD = 0;
            for (int k = 1; k < chain.Count - 1; k++)
            {
                double d = Distance(chain[k], chain[0], chain[chain.Count - 1]);
                if (d > maxD) { maxD = d; index = k; }
            }
            if (index > 0 && maxD > epsilon)
            {
                DouglasPeucker(chain.Take(index + 1).ToList(), epsilon, result);
                DouglasPeucker(chain.Skip(index).ToList(), epsilon, result);
            }
            else result.Add(chain[chain.Count - 1]);
        }

        static double Distance(Point p, Point a, Point b)
        {
            double dx = b.x - a.x, dy = b.y - a.y, len = Math.Sqrt(dx * dx + dy * dy);
            if (len == 0) return Math.Sqrt(Math.Pow(p.x - a.x, 2) + Math.Pow(p.y - a.y, 2));
            return Math.Abs(dy * (p.x - a.x) - dx * (p.y - a.y)) / len;
        }

        public static Rect boundingRect(Mat points)
        {
            Point[] p = ((MatOfPoint)points).toArray();
            int x0 = (int)p.Min(q => q.x), y0 = (int)p.Min(q => q.y);
            return new Rect(x0, y0, (int)p.Max(q => q.x) - x0 + 1, (int)p.Max(q => q.y) - y0 + 1);
        }

        /// <summary>The 3x3 matrix that maps the four source points onto the four destination points.</summary>
        public static Mat getPerspectiveTransform(Mat src, Mat dst)
        {
            double[,] a = new double[8, 9];
            for (int i = 0; i < 4; i++)
            {
                double x = src.get(i, 0)[0], y = src.get(i, 0)[1], u = dst.get(i, 0)[0], v = dst.get(i, 0)[1];
                double[] r1 = { x, y, 1, 0, 0, 0, -x * u, -y * u, u };
                double[] r2 = { 0, 0, 0, x, y, 1, -x * v, -y * v, v };
                for (int k = 0; k < 9; k++) { a[i, k] = r1[k]; a[i + 4, k] = r2[k]; }
            }
            double[] h = Solve(a, 8);
            Mat m = new Mat(3, 3, CvType.CV_64FC1);
            for (int k = 0; k < 9; k++) m.put(k / 3, k % 3, k < 8 ? h[k] : 1);
            return m;
        }

        // Gaussian elimination with partial pivoting on an n x (n+1) augmented matrix.
        static double[] Solve(double[,] a, int n)
        {
            for (int col = 0; col < n; col++)
            {
                int pivot = col;
                for (int r = col + 1; r < n; r++) if (Math.Abs(a[r, col]) > Math.Abs(a[pivot, col])) pivot = r;
                for (int k = 0; k <= n; k++) { double t = a[col, k]; a[col, k] = a[pivot, k]; a[pivot, k] = t; }
                for (int r = 0; r < n; r++)
                {
                    if (r == col || a[col, col] == 0) continue;
                    double factor = a[r, col] / a[col, col];
                    for (int k = col; k <= n; k++) a[r, k] -= factor * a[col, k];
                }
            }
            return Enumerable.Range(0, n).Select(r => a[r, n] / a[r, r]).ToArray();
        }

        /// <summary>Each destination pixel samples the source at the inverse map, bilinearly; outside is 0.</summary>
        public static void warpPerspective(Mat src, Mat dst, Mat M, Size dsize)
        {
            Mat s = src.clone();
            double[] h = new double[9];
            for (int k = 0; k < 9; k++) h[k] = M.get(k / 3, k % 3)[0];
            double[] inv = Invert(h);
            int rows = (int)dsize.height, cols = (int)dsize.width, chs = s.channels();
            dst.create(rows, cols, s.type());
            for (int r = 0; r < rows; r++)
                for (int c = 0; c < cols; c++)
                {
                    double w = inv[6] * c + inv[7] * r + inv[8];
                    double x = (inv[0] * c + inv[1] * r + inv[2]) / w, y = (inv[3] * c + inv[4] * r + inv[5]) / w;
                    int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y);
                    double fx = x - x0, fy = y - y0;
                    for (int ch = 0; ch < chs; ch++)
                    {
                        Func<int, int, double> at = (yy, xx) => yy < 0 || xx < 0 || yy >= s.rows() || xx >= s.cols() ? 0 : s[yy, xx, ch];
                        dst[r, c, ch] = (1 - fy) * ((1 - fx) * at(y0, x0) + fx * at(y0, x0 + 1)) + fy * ((1 - fx) * at(y0 + 1, x0) + fx * at(y0 + 1, x0 + 1));
                    }
                }
        }

        static double[] Invert(double[] m)
        {
            double a = m[0], b = m[1], c = m[2], d = m[3], e = m[4], f = m[5], g = m[6], h = m[7], i = m[8];
            double det = a * (e * i - f * h) - b * (d * i - f * g) + c * (d * h - e * g);
            return new[]
            {
                (e * i - f * h) / det, (c * h - b * i) / det, (b * f - c * e) / det,
                (f * g - d * i) / det, (a * i - c * g) / det, (c * d - a * f) / det,
                (d * h - e * g) / det, (b * g - a * h) / det, (a * e - b * d) / det
            };
        }

        /// <summary>An outline of the given thickness (filled when it is negative).</summary>
        public static void rectangle(Mat img, Point pt1, Point pt2, Scalar color, int thickness)
        {
            int x0 = (int)Math.Min(pt1.x, pt2.x), x1 = (int)Math.Max(pt1.x, pt2.x);
            int y0 = (int)Math.Min(pt1.y, pt2.y), y1 = (int)Math.Max(pt1.y, pt2.y);
            int h = thickness < 0 ? 0 : thickness / 2;
            for (int r = y0 - h; r <= y1 + h; r++)
                for (int c = x0 - h; c <= x1 + h; c++)
                {
                    bool inner = r > y0 + h && r < y1 - h && c > x0 + h && c < x1 - h;
                    if (thickness >= 0 && inner) continue;
                    Paint(img, r, c, color);
                }
        }

        /// <summary>A ring of the given thickness around the centre (a disc when it is negative).</summary>
        public static void circle(Mat img, Point center, int radius, Scalar color, int thickness)
        {
            double h = thickness < 0 ? radius : Math.Max(0.5, thickness / 2.0);
            for (int r = (int)(center.y - radius - h); r <= center.y + radius + h; r++)
                for (int c = (int)(center.x - radius - h); c <= center.x + radius + h; c++)
                {
                    double d = Math.Sqrt(Math.Pow(c - center.x, 2) + Math.Pow(r - center.y, 2));
                    if (thickness < 0 ? d <= radius : Math.Abs(d - radius) <= h) Paint(img, r, c, color);
                }
        }

        static void Paint(Mat img, int r, int c, Scalar color)
        {
            if (r < 0 || c < 0 || r >= img.rows() || c >= img.cols()) return;
            for (int ch = 0; ch < img.channels(); ch++) img[r, c, ch] = color.val[ch];
        }
    }
}
