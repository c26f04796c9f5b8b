// Stand-in for OpenCV for Unity's Utils and Converters. Unity keeps pixel rows bottom-up and a Mat
// keeps them top-down, so each conversion flips the rows.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OpenCVForUnity
{
    public static class Utils
    {
        public static void webCamTextureToMat(WebCamTexture webCamTexture, Mat mat, Color32[] bufferColors = null)
        {
            Color32[] px = webCamTexture.GetPixels32();
            int w = webCamTexture.width, h = webCamTexture.height;
            mat.create(h, w, CvType.CV_8UC4);
            for (int r = 0; r < h; r++)
                for (int c = 0; c < w; c++)
                {
                    Color32 p = px[(h - 1 - r) * w + c];
                    mat.put(r, c, p.r, p.g, p.b, p.a);
                }
        }

        /// <summary>The texture must have the Mat's size; a one-channel Mat gives grey pixels.</summary>
        public static void matToTexture2D(Mat mat, Texture2D texture2D, Color32[] bufferColors = null)
        {
            if (mat.cols() != texture2D.width || mat.rows() != texture2D.height)
                throw new ArgumentException("The Texture2D object must have the same size as the Mat object.");
            int w = mat.cols(), h = mat.rows();
            Color32[] px = new Color32[w * h];
            for (int r = 0; r < h; r++)
                for (int c = 0; c < w; c++)
                {
                    double[] v = mat.get(r, c);
                    px[(h - 1 - r) * w + c] = v.Length >= 3
                        ? new Color32((byte)v[0], (byte)v[1], (byte)v[2], v.Length > 3 ? (byte)v[3] : (byte)255)
                        : new Color32((byte)v[0], (byte)v[0], (byte)v[0], 255);
                }
            texture2D.SetPixels32(px);
        }
    }

    public static class Converters
    {
        public static Mat vector_Point2f_to_Mat(List<Point> pts)
        {
            return new MatOfPoint2f(pts.ToArray());
        }
    }
}
