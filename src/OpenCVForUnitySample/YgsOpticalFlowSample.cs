/*
 * Reads optical answer sheets from a live camera feed with OpenCV for Unity. Each new frame is
 * flipped to a consistent orientation, shown with four corner guide boxes, and searched for six
 * small square markers: four in the corners and two in the middle band near the top and bottom
 * edges. Once all six are seen in one pass, the four corner markers drive a perspective warp into
 * a 320×240 space. KeyPoints2 then checks fixed reference spots, TESTNOOKU_Frs reads a test number
 * and looks it up through DatabaseManager, and CEVAPOKU_Frs grades section 0 against its key. The
 * grid readers Answers1 to Answers5 (picked by Answers), KTT, Answers6 and kontrol read and score
 * per area or per section. State is shared through the static mydata members, and every reading
 * coroutine does all its work before its first yield, so its results are ready when StartCoroutine
 * returns.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using OpenCVForUnity;

namespace OpenCVForUnitySample
{
    public class YgsOpticalFlowSample : MonoBehaviour
    {
        /// <summary>
        /// Counts incomplete frames in which more than three of the six markers were found. Once it
        /// reaches 10, Update also throws away p1Point on every incomplete frame. Nothing in the
        /// class resets it.
        /// </summary>
        private int sayiciKareler = 0;
        private int sayiciSecurity = 0;
        private int sayiciData = 0;
        private int sayiciTestNo = 0;
        /// <summary>
        /// Radius of the circles KTT draws. Answers sets it for each sheet type, from 7 for type 1
        /// down to 2 for type 5. It stays 1 until then.
        /// </summary>
        private int circleSize = 1;
        /// <summary>
        /// Top-left corners of the six markers found by Update. p1 is the bottom-left corner box,
        /// p2 top-left, p3 bottom-right and p4 top-right; p5 and p6 sit in the middle band near the
        /// bottom and top edges. Null means the marker is not found yet.
        /// </summary>
        Point p1Point;
        Point p2Point;
        Point p3Point;
        Point p4Point;
        Point p5Point;
        Point p6Point;
        /// <summary>
        /// Shows the warped sheet after a read. Update destroys and recreates it on each complete
        /// detection, and OnChangeCameraButton puts it back on the renderer.
        /// </summary>
        Texture2D resultImage;
        /// <summary>
        /// Used by TESTNOOKU_Frs to look a test up by the digits read, and by KeyPoints to look up
        /// a sheet type from a bit string.
        /// </summary>
        DatabaseManager dbManager = new DatabaseManager();
        public soundPlayer sp;
        /// <summary>
        /// Receives a sprite of the region cut out of the warped sheet by the test's etiket
        /// rectangle.
        /// </summary>
        public Image imgIsim;
        public ListView lv;
        /// <summary>
        /// Update sets the alpha of cv to 1 after a successful read, and OnNewButton sets it back
        /// to 0.
        /// </summary>
        public CanvasGroup cv;
        /// <summary>
        /// Start shows one of cvListe and cvPuan by alpha and hides the other, depending on
        /// mydata.Ogrenci.
        /// </summary>
        public CanvasGroup cvListe;
        public CanvasGroup cvPuan;

        /// <summary>
        /// Status line. It is cleared on a successful read or a new scan. It gets a message when no
        /// test matches, when reading throws, or when KTT cannot use an area index.
        /// </summary>
        public Text mText;

        /// <summary>
        /// The webcam texture.
        /// </summary>
        WebCamTexture webCamTexture;

        /// <summary>
        /// The web cam device.
        /// </summary>
        WebCamDevice webCamDevice;

        /// <summary>
        /// The colors.
        /// </summary>
        Color32[] colors;

        /// <summary>
        /// Indicates whether this instance should use front facing.
        /// </summary>
        public bool shouldUseFrontFacing = false;

        /// <summary>
        /// The width.
        /// </summary>
        int width = 320;

        /// <summary>
        /// The height.
        /// </summary>
        int height = 240;

        /// <summary>
        /// The rgba mat.
        /// </summary>
        Mat rgbaMat;
        /// <summary>
        /// Allocated in init as 200 rows by 30 columns of 4-channel bytes, and disposed when init
        /// runs again.
        /// </summary>
        Mat isim;
        /// <summary>
        /// Per-frame copy of rgbaMat that receives the guide boxes and marker outlines. Drawing
        /// here keeps rgbaMat unmarked, because rgbaMat feeds both the marker search and the warp.
        /// </summary>
        Mat rgbaMat2;
        Mat rgbaMat3;
        Mat optik90degree;
        /// <summary>
        /// Working buffer for the marker search. Each frame it holds the grayscale image, then the
        /// thresholded image, then the Canny edges, all written in place.
        /// </summary>
        Mat matOpFlowThis;
        Mat matOpFlowPrev;

        /// <summary>
        /// These containers are created in init once the first camera frame has arrived, and
        /// disposed at the top of any later init call.
        /// </summary>
        MatOfPoint MOPcorners;
        MatOfPoint2f mMOP2fptsThis;
        MatOfPoint2f mMOP2fptsPrev;
        MatOfPoint2f mMOP2fptsSafe;
        MatOfByte mMOBStatus;
        MatOfFloat mMOFerr;

        /// <summary>
        /// The texture.
        /// </summary>
        Texture2D texture;

        /// <summary>
        /// Stays false while init waits for the first camera frame. Update does nothing until it is
        /// set, because the mats it uses are allocated only at that point.
        /// </summary>
        bool initDone = false;

        /// <summary>
        /// Last screen orientation seen. Update reruns updateLayout whenever Screen.orientation
        /// differs from it.
        /// </summary>
        ScreenOrientation screenOrientation;

        int iGFFTMax = 40;
        /// <summary>
        /// RGBA red, used by KTT to circle wrong answers and answers marked more than once.
        /// </summary>
        Scalar colorRed = new Scalar(255, 0, 0, 255);
        int iLineThickness = 3;

        /// <summary>
        /// Result of the reference-spot check. KeyPoints2 and KeyPoints set it before their first
        /// yield, so it is already valid when Update reads it right after StartCoroutine. Update
        /// clears it after handling a sheet, so every new sheet is checked again.
        /// </summary>
        bool secOK;
        /// <summary>
        /// c is filled once from the camera on the first processed frame. c2 is the pixel buffer
        /// used when converting a warped sheet into resultImage.
        /// </summary>
        Color32[] c;
        Color32[] c2;
        int W;

        int H;

        bool isQuit;
        
        /// <summary>
        /// The last result.
        /// </summary>
        public string LastResult;
        bool shouldEncodeNow = false;

        public Image OptikImage;

        // Use this for initialization
        void Start()
        {
            // Students (mydata.Ogrenci) see cvPuan and others see cvListe. The frame rate is
            // capped at 20, and camera setup runs as a coroutine because it has to wait for the
            // first frame.
            if (mydata.Ogrenci)
            {
                cvListe.alpha = 0f;
                cvPuan.alpha = 1f;
            }
            else
            {
                cvListe.alpha = 1f;
                cvPuan.alpha = 0f;
            }
            DatabaseManager dbManager = new DatabaseManager();
            Application.targetFrameRate = 20;
            StartCoroutine(init());
        }

        private IEnumerator init()
        {

            // A second call restarts capture. The running camera is stopped, Update is paused by
            // clearing initDone, and every mat from the previous run is released before new ones
            // are made.
            if (webCamTexture != null)
            {
                webCamTexture.Stop();
                initDone = false;

                isim.Dispose();
                rgbaMat.Dispose();
                rgbaMat2.Dispose();
                rgbaMat3.Dispose();
                matOpFlowThis.Dispose();
                matOpFlowPrev.Dispose();
                MOPcorners.Dispose();
                mMOP2fptsThis.Dispose();
                mMOP2fptsPrev.Dispose();
                mMOP2fptsSafe.Dispose();
                mMOBStatus.Dispose();
                mMOFerr.Dispose();
            }

            
            // Takes the first device whose facing matches shouldUseFrontFacing and requests width
            // by height, which is 320×240 unless the fields change. The camera may still deliver
            // another size; the buffers below follow what it actually delivers.
            for (int cameraIndex = 0; cameraIndex < WebCamTexture.devices.Length; cameraIndex++)
            {
                if (WebCamTexture.devices[cameraIndex].isFrontFacing == shouldUseFrontFacing)
                {
                    Debug.Log(cameraIndex + " name " + WebCamTexture.devices[cameraIndex].name + " isFrontFacing " + WebCamTexture.devices[cameraIndex].isFrontFacing);
                    webCamDevice = WebCamTexture.devices[cameraIndex];
                    webCamTexture = new WebCamTexture(webCamDevice.name, width, height);

                    break;
                }
            }
            Debug.Log("camera gelmiyor : " + WebCamTexture.devices.Length);

            // With no matching device, the first listed device is used whatever its facing.
            if (webCamTexture == null)
            {
                
                Debug.Log("camera gelmiyor : " + WebCamTexture.devices.Length);
                webCamDevice = WebCamTexture.devices[0];
                webCamTexture = new WebCamTexture(webCamDevice.name, width, height);
            }

            Debug.Log("width " + webCamTexture.width + " height " + webCamTexture.height + " fps " + webCamTexture.requestedFPS);


            // A failure in Play is only logged. The wait loop below then keeps polling for a
            // frame.
            try
            {
                webCamTexture.Play();
            }
            catch(System.Exception e)
            {
                Debug.Log("hata: " + e.ToString());
            }
            
            Debug.Log("camera gelmiyor : " + WebCamTexture.devices.Length);
            // W and H are read right after Play, before any frame has arrived. The allocations in
            // the loop below use the sizes read after the first frame instead.
            W = webCamTexture.width;

            H = webCamTexture.height;

            // Polls once per frame (yield return 0) until the camera reports a new frame. It then
            // sizes every buffer from the real texture dimensions and leaves the loop.
            while (true)
            {
                //If you want to use webcamTexture.width and webcamTexture.height on iOS, you have to wait until webcamTexture.didUpdateThisFrame == 1, otherwise these two values will be equal to 16. (http://forum.unity3d.com/threads/webcamtexture-and-error-0x0502.123922/)
                if (webCamTexture.didUpdateThisFrame)
                {
                    
                    Debug.Log("width " + webCamTexture.width + " height " + webCamTexture.height + " fps " + webCamTexture.requestedFPS);
                    Debug.Log("videoRotationAngle " + webCamTexture.videoRotationAngle + " videoVerticallyMirrored " + webCamTexture.videoVerticallyMirrored + " isFrongFacing " + webCamDevice.isFrontFacing);

                    // colors is the staging buffer for both webCamTextureToMat and matToTexture2D,
                    // so its length must stay equal to the pixel count of the camera texture. The
                    // transposed sheet in Update has the same count, so it can reuse colors too.
                    colors = new Color32[webCamTexture.width * webCamTexture.height];

                    isim = new Mat(200, 30, CvType.CV_8UC4);

                    // rgbaMat has rows equal to the height and columns equal to the width, with 4
                    // channels. The empty mats get their size and type from the first OpenCV call
                    // that writes them.
                    rgbaMat = new Mat(webCamTexture.height, webCamTexture.width, CvType.CV_8UC4);
                    rgbaMat2 = new Mat();
                    rgbaMat3 = new Mat();
                    matOpFlowThis = new Mat();
                    matOpFlowPrev = new Mat();
                    MOPcorners = new MatOfPoint();
                    mMOP2fptsThis = new MatOfPoint2f();
                    mMOP2fptsPrev = new MatOfPoint2f();
                    mMOP2fptsSafe = new MatOfPoint2f();
                    mMOBStatus = new MatOfByte();
                    mMOFerr = new MatOfFloat();

                    // texture carries the live preview. resultImage and c2 get the same size, for
                    // the warped sheet.
                    texture = new Texture2D(webCamTexture.width, webCamTexture.height, TextureFormat.RGBA32, false);

                    resultImage = new Texture2D(webCamTexture.width, webCamTexture.height, TextureFormat.RGBA32, false);
                    c2 = new Color32[webCamTexture.width * webCamTexture.height];

                    // The renderer shows the live texture until a sheet is read.
                    gameObject.GetComponent<Renderer>().material.mainTexture = texture;

                    // Layout depends on the real texture size, so it can only run now.
                    updateLayout();

                    screenOrientation = Screen.orientation;

                    initDone = true;

                    break;
                }
                else
                {
                    yield return 0;
                }
            }
        }

        /// <summary>
        /// Updates the layout.
        /// </summary>
        private void updateLayout()
        {

            // The quad is scaled to the camera texture's pixel size, so one world unit equals one
            // camera pixel. It is turned by -90 degrees around z when the camera reports a 90 or
            // 270 rotation.
            gameObject.transform.localRotation = new Quaternion(0F, 0F, 0f, 0f);
            gameObject.transform.localScale = new Vector3(webCamTexture.width, webCamTexture.height, 1);

            if (webCamTexture.videoRotationAngle == 90 || webCamTexture.videoRotationAngle == 270)
            {
                gameObject.transform.eulerAngles = new Vector3(0, 0, -90);
            }

            // These locals hold the displayed size after rotation, with width and height swapped
            // for 90 and 270. They hide the fields of the same name.
            float width = 0;
            float height = 0;

            if (webCamTexture.videoRotationAngle == 90 || webCamTexture.videoRotationAngle == 270)
            {
                width = gameObject.transform.localScale.y;
                height = gameObject.transform.localScale.x;
            }
            else if (webCamTexture.videoRotationAngle == 0 || webCamTexture.videoRotationAngle == 180)
            {
                width = gameObject.transform.localScale.x;
                height = gameObject.transform.localScale.y;
            }

            // The orthographic size is half the visible world height. When the screen is
            // relatively narrower than the image, the image width has to fit, so the height comes
            // from the screen aspect. Otherwise the image height fills the screen.
            float widthRatio = Screen.width / width;
            float heightRatio = Screen.height / height;
            if (widthRatio < heightRatio)
            {
                // A screen exactly 800 pixels wide uses a fixed 1280/720 aspect instead of its
                // own. Example: a displayed width of 240 gives (240×1280/720)/2 ≈ 213.3.
                if (Screen.width == 800)
                {
                    Camera.main.orthographicSize = (width * 1280 / 720) / 2;
                }
                else
                {
                    // Example: width 320 on a 1080×1920 screen gives ratios 3.375 and 8, so the
                    // size is (320×1920/1080)/2 ≈ 284.4.
                    Camera.main.orthographicSize = (width * Screen.height / Screen.width) / 2;
                }
            }
            else
            {
                // Example: a 320×240 image on a 1280×720 screen gives ratios 4 and 3, so the size
                // is 240/2 = 120, and the 240 image rows span the screen height.
                Camera.main.orthographicSize = height / 2;
            }

        }

        // Update is called once per frame
        void Update()
        {
            // Nothing runs until init has allocated the mats.
            if (!initDone)
                return;

            // A rotation of the device re-fits the quad and the camera.
            if (screenOrientation != Screen.orientation)
            {
                screenOrientation = Screen.orientation;
                updateLayout();
            }

            // Work happens only on frames where the camera delivered a new image. The marker
            // search and sheet reading therefore run at most once per camera frame.
            if (webCamTexture.didUpdateThisFrame)
            {

                // c is captured only on the first processed frame.
                if (c == null)
                {
                    c = webCamTexture.GetPixels32();
                }

                // Copies the frame into rgbaMat, using colors as the staging buffer.
                Utils.webCamTextureToMat(webCamTexture, rgbaMat, colors);

                // Flips bring the frame to a consistent orientation. For a front camera, rotations
                // 0 and 270 flip around the vertical axis and rotations 90 and 180 flip around the
                // horizontal axis. For a rear camera, 180 and 270 flip both axes, which is a half
                // turn. Every other case is left as delivered.
                if (webCamDevice.isFrontFacing)
                {
                    if (webCamTexture.videoRotationAngle == 0)
                    {
                        Core.flip(rgbaMat, rgbaMat, 1);
                    }
                    else if (webCamTexture.videoRotationAngle == 90)
                    {
                        Core.flip(rgbaMat, rgbaMat, 0);
                    }
                    if (webCamTexture.videoRotationAngle == 180)
                    {
                        Core.flip(rgbaMat, rgbaMat, 0);
                    }
                    else if (webCamTexture.videoRotationAngle == 270)
                    {
                        Core.flip(rgbaMat, rgbaMat, 1);
                    }
                }
                else
                {
                    if (webCamTexture.videoRotationAngle == 180)
                    {
                        Core.flip(rgbaMat, rgbaMat, -1);
                    }
                    else if (webCamTexture.videoRotationAngle == 270)
                    {
                        Core.flip(rgbaMat, rgbaMat, -1);
                    }
                }
                // All drawing goes to rgbaMat2, so the image used for the search and the warp
                // never contains guide boxes or outlines.
                rgbaMat.copyTo(rgbaMat2);
               
                //draw
              
                Imgproc.rectangle(rgbaMat2, new Point(rgbaMat.size().width - 70, 0), new Point(rgbaMat.size().width - 1, 70), new Scalar(255, 0, 0, 255), 1);
                // With the rectangle above, these draw 70×70 guide boxes in the four image
                // corners. The corner-marker tests below use the same 70-pixel limit.
                Imgproc.rectangle(rgbaMat2, new Point(0, 0), new Point(70, 70), new Scalar(255, 0, 0, 255), 1);
                Imgproc.rectangle(rgbaMat2, new Point(70, rgbaMat.size().height - 70), new Point(0, rgbaMat.size().height - 1), new Scalar(255, 0, 0, 255), 1);
                Imgproc.rectangle(rgbaMat2, new Point(rgbaMat.size().width - 70, rgbaMat.size().height - 70), new Point(rgbaMat.size().width - 1, rgbaMat.size().height - 1), new Scalar(255, 0, 0, 255), 1);

                // The marker search runs only while mydata.yeniOptik is set; OnNewButton sets it.
                if (mydata.yeniOptik)
                {
                    // Adaptive thresholding uses a 61-pixel block. A pixel becomes 255 when it is
                    // brighter than its neighbourhood mean minus 20, and 0 otherwise, which keeps
                    // small dark squares separate under uneven light.
                    Imgproc.cvtColor(rgbaMat, matOpFlowThis, Imgproc.COLOR_RGBA2GRAY);
                    int maxValue = 255;
                    int blockSize = 61;
                    int meanOffset = 20;
                    Imgproc.adaptiveThreshold(matOpFlowThis, matOpFlowThis, maxValue, Imgproc.ADAPTIVE_THRESH_MEAN_C, Imgproc.THRESH_BINARY, blockSize, meanOffset);


                    // Canny with thresholds 200 and 300 turns the binary image into outlines,
                    // which findContours can trace.
                    Imgproc.Canny(matOpFlowThis, matOpFlowThis, 200, 300, 3, false);
                    List<MatOfPoint> contours = new List<MatOfPoint>();

                    // RETR_LIST returns every contour without hierarchy, so squares nested in
                    // other shapes are found too. CHAIN_APPROX_SIMPLE stores only the end points
                    // of straight runs.
                    Imgproc.findContours(matOpFlowThis, contours, new Mat(), Imgproc.RETR_LIST, Imgproc.CHAIN_APPROX_SIMPLE);


                    for (int i = 0; i < contours.Count; i++)
                    {
                        MatOfPoint bu = contours[i];
                        MatOfPoint2f dd = new MatOfPoint2f(bu.toArray());

                        int contourSize = (int)bu.total();
                        MatOfPoint2f approxCurve = new MatOfPoint2f();
                        // approxPolyDP with a 3-pixel tolerance reduces each closed contour to a
                        // polygon. Only polygons with exactly four corners are treated as marker
                        // candidates.
                        Imgproc.approxPolyDP(dd, approxCurve, 3, true);

                        if (approxCurve.total() == 4)
                        {
                            MatOfPoint points = new MatOfPoint(approxCurve.toArray());
                            OpenCVForUnity.Rect rect = Imgproc.boundingRect(points);

                            // A marker must have a bounding box between 6 and 14 pixels on each
                            // side, which drops specks and larger squares.
                            if (rect.width < 15 && rect.height < 15 && rect.width > 5 && rect.height > 5)
                            {
                                // A candidate whose x lies more than 130 pixels from both side
                                // edges belongs to the middle band. It becomes p5 if it is within
                                // 60 pixels of the bottom, or p6 if it is within 60 of the top.
                                // Example: on a 320-wide frame, x must be 131 to 189.
                                if (rect.x > 130 && rect.x < rgbaMat.width() - 130)
                                {
                                    // The null checks keep the first candidate found in each slot,
                                    // so later contours cannot overwrite it.
                                    if (p5Point == null && rect.y > matOpFlowThis.height() - 60)
                                    {
                                        p5Point = new Point(rect.x, rect.y);
                                    }
                                    if (p6Point == null && rect.y < 60)
                                    {
                                        p6Point = new Point(rect.x, rect.y);
                                    }
                                }
                                else
                                {
                                    // Left corner slots need the whole box to end before x = 70.
                                    // Right corner slots need the left edge past width minus 70.
                                    // The top corners need y + height < 70, and the bottom corners
                                    // need y > height − 70. Each accepted corner marker is
                                    // outlined with 2-pixel lines on the preview.
                                    if (p1Point == null && (rect.x + rect.width) < 70 && rect.y > matOpFlowThis.height() - 70)
                                    {
                                        p1Point = new Point(rect.x, rect.y);
                                        Imgproc.rectangle(rgbaMat2, new Point(rect.x, rect.y), new Point(rect.x + rect.width, rect.y + rect.height), new Scalar(255, 0, 0, 255), 2);
                                        
                                    }
                                    if (p2Point == null && (rect.x + rect.width) < 70 && (rect.y + rect.height) < 70)
                                    {
                                        p2Point = new Point(rect.x, rect.y);
                                        Imgproc.rectangle(rgbaMat2, new Point(rect.x, rect.y), new Point(rect.x + rect.width, rect.y + rect.height), new Scalar(255, 0, 0, 255), 2);

                                    }
                                    if (p3Point == null && rect.x > (matOpFlowThis.width() - 70) && rect.y > (matOpFlowThis.height() - 70))
                                    {
                                        p3Point = new Point(rect.x, rect.y);
                                        Imgproc.rectangle(rgbaMat2, new Point(rect.x, rect.y), new Point(rect.x + rect.width, rect.y + rect.height), new Scalar(255, 0, 0, 255), 2);
                                        
                                    }
                                    if (p4Point == null && rect.x > (matOpFlowThis.width() - 70) && (rect.y + rect.height) < 70)
                                    {
                                        p4Point = new Point(rect.x, rect.y);
                                        Imgproc.rectangle(rgbaMat2, new Point(rect.x, rect.y), new Point(rect.x + rect.width, rect.y + rect.height), new Scalar(255, 0, 0, 255), 2);

                                    }
                                }

                            }
                        }
                    }
                }
                
                // A sheet is processed only when all six markers are present. p5 and p6 take no
                // part in the warp and serve only in this condition.
                if (p1Point != null && p2Point != null && p3Point != null && p4Point != null && p5Point != null && p6Point != null)
                {
                    // The previous result texture is destroyed before it is replaced, so repeated
                    // reads do not pile up Texture2D objects.
                    Destroy(resultImage);
                    resultImage = new Texture2D(rgbaMat.cols(), rgbaMat.rows(), TextureFormat.RGBA32, false);
                    // These sizes are replaced by the calls that write the mats. warpPerspective
                    // gives outputMat the size and type of rgbaMat, and transpose reshapes
                    // outputMatTranspose.
                    Mat outputMat = new Mat(rgbaMat.width(), rgbaMat.height(), 0);
                    Mat outputMatTranspose = new Mat(rgbaMat.height(), rgbaMat.width(), 0);


                    // Source corners go in the order bottom-left, top-left, bottom-right,
                    // top-right. The destination list uses the same order, so each marker's
                    // top-left point is pulled to the matching corner of the field rectangle.
                    List<Point> pointL = new List<Point>();
                    pointL.Add(p1Point);
                    pointL.Add(p2Point);
                    pointL.Add(p3Point);
                    pointL.Add(p4Point);

                    // Converters packs the points as a two-channel float Mat, the form
                    // getPerspectiveTransform takes.
                    Mat pointMat = Converters.vector_Point2f_to_Mat(pointL);
                    // width and height here are the fields (320×240 by default), not the camera
                    // size. The sheet therefore lands in a 320×240 area, whose coordinates the
                    // reading coroutines use directly; for instance, KeyPoints2 samples x = 318
                    // and y = 238.
                    Point rightTop = new Point(width, 0);
                    Point rightDown = new Point(width, height);
                    Point leftTop = new Point(0, 0);
                    Point leftDown = new Point(0, height);
                    List<Point> pointL2 = new List<Point>();

                    pointL2.Add(leftDown);
                    pointL2.Add(leftTop);
                    pointL2.Add(rightDown);
                    pointL2.Add(rightTop);

                    Mat pointMat2 = Converters.vector_Point2f_to_Mat(pointL2);

                    // getPerspectiveTransform solves the 3×3 homography from the four point pairs.
                    // The warp output keeps the size of rgbaMat, so with a larger camera frame the
                    // sheet fills only its top-left 320×240 part.
                    Mat transform = Imgproc.getPerspectiveTransform(pointMat, pointMat2);
                    Imgproc.warpPerspective(rgbaMat, outputMat, transform, rgbaMat.size());

                    // KeyPoints2 runs synchronously up to its first yield, and it sets secOK
                    // before that yield. The test below therefore sees the result for this frame.
                    StartCoroutine(KeyPoints2(outputMat, "11540"));
                    // When the reference spots fail, the live preview stays on screen and the
                    // markers are cleared below, so the next frame starts over.
                    if (secOK == false)
                    {
                        Utils.matToTexture2D(rgbaMat2, texture, colors);
                        gameObject.GetComponent<Renderer>().material.mainTexture = texture;
                    }
                    else
                    {
                        try
                        {
                            // A fresh OgrenciClass receives the read. TESTNOOKU_Frs completes
                            // inside StartCoroutine, so mydata.test already holds the lookup for
                            // the digits just read.
                            mydata.ogrenci = new OgrenciClass();
                            StartCoroutine(TESTNOOKU_Frs(outputMat));


                            // This assignment must come before CEVAPOKU_Frs, which writes its
                            // counts through mydata.ogrenci.test. Test is a reference type (it is
                            // compared with null), so both names then point to the same object.
                            mydata.ogrenci.test = mydata.test;

                            if (mydata.test != null)
                            {

                                // Grades section 0 and draws result markers on outputMat before
                                // the textures below are made from it. The markers therefore show
                                // in resultImage and in oc.optik.
                                StartCoroutine(CEVAPOKU_Frs(outputMat));

                                // mydata.speechActive chooses between SpeechPlay and BipPlay on
                                // sp. Argument 1 is used here on success, and 2 when no test
                                // matches.
                                if (mydata.speechActive)
                                {
                                    StartCoroutine(sp.SpeechPlay(1));
                                }
                                else
                                {
                                    StartCoroutine(sp.BipPlay(1));
                                }

                                lv.ListeyiOlustur();

                                cv.alpha = 1;

                                Handheld.Vibrate();

                                // Stopping the camera freezes the view on the result until
                                // OnNewButton restarts it. secOK is cleared, so the next sheet
                                // must pass KeyPoints2 again.
                                OnDisable();
                                mText.text = string.Empty;
                                secOK = false;
                                // resultImage shows the warped sheet with the read markers,
                                // converted through c2.
                                Utils.matToTexture2D(outputMat, resultImage, c2);

                                gameObject.GetComponent<Renderer>().material.mainTexture = resultImage;

                                OgrenciClass oc = new OgrenciClass();
                                // A transpose followed by a flip around the vertical axis turns
                                // the sheet a quarter turn clockwise. That is why t2 is created
                                // height by width.
                                Texture2D t2 = new Texture2D(outputMat.height(), outputMat.width(), TextureFormat.RGBA32, false);

                                Core.transpose(outputMat, outputMatTranspose);
                                Core.flip(outputMatTranspose, outputMatTranspose, 1);

                                Utils.matToTexture2D(outputMatTranspose, t2, colors);

                                oc.optik = t2;

                                // etiket holds five '|'-separated fields: the x, y, width and
                                // height of a rectangle in the warped sheet, and an orientation
                                // flag. Example: "10|20|100|30|Y" cuts a 100×30 region at (10,20).
                                // Because of the Y, it is turned a quarter turn clockwise, so t3
                                // is 30 wide and 100 high.
                                string[] s = mydata.test.etiket.Split('|');

                                Mat ansMat = outputMat.submat(new OpenCVForUnity.Rect(new Point(System.Convert.ToInt32(s[0]), System.Convert.ToInt32(s[1])), new Size(System.Convert.ToInt32(s[2]), System.Convert.ToInt32(s[3]))));
                                Texture2D t3;
                                if (s[4] == "Y")
                                {
                                    Core.transpose(ansMat, ansMat);
                                    Core.flip(ansMat, ansMat, 1);
                                    t3 = new Texture2D(System.Convert.ToInt32(s[3]), System.Convert.ToInt32(s[2]), TextureFormat.RGBA32, false);
                                }
                                else
                                {
                                    // Without the Y flag, the region is flipped on both axes, a
                                    // half turn, and keeps its width×height size.
                                    Core.flip(ansMat, ansMat, 1);
                                    Core.flip(ansMat, ansMat, 0);
                                    t3 = new Texture2D(System.Convert.ToInt32(s[2]), System.Convert.ToInt32(s[3]), TextureFormat.RGBA32, false);
                                }
                                Utils.matToTexture2D(ansMat, t3);
                                t3.Apply();
                              
                                // The sprite covers the whole texture and pivots on its centre.
                                imgIsim.sprite = Sprite.Create(t3, new UnityEngine.Rect(0, 0, t3.width, t3.height), new Vector2(0.5f, 0.5f));
                                oc.isim = t3;

                                // YGS tests also get ygsPuanlar from FormYGS.ygsHesapla. The local
                                // c here hides the field of the same name.
                                if (mydata.test.testTipi == "YGS")
                                {
                                    FormYGS c = new FormYGS();
                                    mydata.test.ygsPuanlar = c.ygsHesapla();
                                }

                                // oc takes the place of the OgrenciClass created before the number
                                // was read, carrying both images and the graded Test.
                                oc.test = mydata.test;



                                mydata.ogrenci = oc;
                                // Only non-student users collect reads. The record goes into the
                                // YGS or KTT list by test type, and other types are added to no
                                // list.
                                if (!mydata.Ogrenci)
                                {
                                    if (mydata.test.testTipi == "YGS")
                                    {
                                        mydata.ygsOgrenciler.Add(oc);
                                    }else if (mydata.test.testTipi == "KTT")
                                    {
                                        mydata.kttOgrenciler.Add(oc);
                                    }
                                }
                            }
                            else
                            {
                                // No test matched the digits read. The camera still stops, the
                                // warped sheet is shown, and mText reports the miss.
                                if (mydata.speechActive)
                                {
                                    StartCoroutine(sp.SpeechPlay(2));
                                }
                                else
                                {
                                    StartCoroutine(sp.BipPlay(2));
                                }
                                Handheld.Vibrate();
                                OnDisable();
                                secOK = false;
                                Utils.matToTexture2D(outputMat, resultImage, colors);
                                gameObject.GetComponent<Renderer>().material.mainTexture = resultImage;
                                mText.text = "Test bulunamadı!";
                            }
                        }
                        catch(System.Exception e)
                        {
                            // Any exception from the steps above, such as a non-numeric or missing
                            // etiket field, is logged and reported in mText. Steps that already
                            // ran, such as stopping the camera, are not undone.
                            Debug.Log(e.ToString());
                            mText.text = "Yanlış optik okutuldu.";
                        }
                        
                    }

                    // All six slots are cleared after every complete detection, whatever the
                    // outcome, so the next sheet needs a fresh set of markers.
                    p1Point = null;
                    p2Point = null;
                    p3Point = null;
                    p4Point = null;
                    p5Point = null;
                    p6Point = null;

                }
                else
                {
                    // Incomplete frame: the found markers are counted so that sayiciKareler
                    // records frames that got close, with four or five markers.
                    int counter = 0;
                    if (p1Point != null)
                    {
                        counter++;
                    }
                    if (p2Point != null)
                    {
                        counter++;
                    }
                    if (p3Point != null)
                    {
                        counter++;
                    }
                    if (p4Point != null)
                    {
                        counter++;
                    }
                    if (p5Point != null)
                    {
                        counter++;
                    }
                    if (p6Point != null)
                    {
                        counter++;
                    }
                    if (counter > 3)
                    {
                        sayiciKareler++;
                    }
                    // Until sayiciKareler reaches 10, p1Point survives incomplete frames, so a
                    // bottom-left marker seen in an earlier frame can complete a later one. p2 to
                    // p6 must all be seen in the same frame.
                    if (sayiciKareler >= 10)
                    {
                        p1Point = null;
                    }
                    p2Point = null;
                    p3Point = null;
                    p4Point = null;
                    p5Point = null;
                    p6Point = null;
                    counter = 0;
                    // The preview with the guide boxes and any outlined markers is shown.
                    Utils.matToTexture2D(rgbaMat2, texture, colors);
                    gameObject.GetComponent<Renderer>().material.mainTexture = texture;
                }
                
            }
        }
        /// <summary>
        /// Checks that five fixed spots in the warped 320×240 sheet read 255 after adaptive
        /// thresholding: near the right edge (318,124), the left edge (3,124), the top (165,5), the
        /// bottom (165,238), and (119,119). A spot passes when at least four of its five samples
        /// are 255. One failing spot makes detected false. secOK is set before the first yield, so
        /// the caller has the answer as soon as StartCoroutine returns.
        /// </summary>
        private IEnumerator KeyPoints2(Mat outputMat, string sayi)
        {
            bool detected = true;

            Mat outputMatCevap = new Mat(outputMat.height(), outputMat.width(), CvType.CV_8UC4);
            outputMat.copyTo(outputMatCevap);

            int kolonBaslangic = 0;
            int cevap = 0;
            List<Point> ansPoint = new List<Point>();

            int secimSayisi = 0;
            int sayici = 0;


            // copyTo gives ansMat the size and type of outputMat, so the dimensions passed to the
            // constructor do not matter. The conversion then leaves a single gray channel.
            Mat ansMat = new Mat(rgbaMat.width(), rgbaMat.height(), 0);
            outputMat.copyTo(ansMat);

            Mat ansMat2 = new Mat(rgbaMat.width(), rgbaMat.height(), 0);
            outputMat.copyTo(ansMat2);

            Imgproc.cvtColor(ansMat, ansMat, Imgproc.COLOR_RGBA2GRAY);

            int maxValue = 255;
            int blockSize = 61;
            int meanOffset = 10;
            // The offset here is 10, against 20 in the marker search: a pixel becomes 255 when it
            // is brighter than the mean of its 61×61 block minus 10.
            Imgproc.adaptiveThreshold(ansMat, ansMat, maxValue, Imgproc.ADAPTIVE_THRESH_MEAN_C, Imgproc.THRESH_BINARY, blockSize, meanOffset);

            Point[] pList = new Point[5];
            pList[0] = new Point(318, 124);
            pList[1] = new Point(119, 119);
            pList[2] = new Point(165, 5);
            pList[3] = new Point(165, 238);
            pList[4] = new Point(3, 124);

            // Each spot is sampled at its centre and at the four pixels next to it. Example:
            // (318,124) reads columns 317, 318 and 319 on row 124, plus rows 123 and 125 at column
            // 318. Four or five 255 values pass it.
            for (int n = 0; n < pList.Length; n++)
            {
                int x = (int)pList[n].x;
                int y = (int)pList[n].y;
                double[] doubleRight = ansMat.get(y, x + 1);
                double[] doubleLeft = ansMat.get(y, x - 1);
                double[] doubleUp = ansMat.get(y, x);
                double[] doubleDown = ansMat.get(y + 1, x);
                double[] doubleUp2 = ansMat.get(y - 1, x);


                if (doubleRight[0] == 255)
                {
                    sayici += 1;
                }
                if (doubleLeft[0] == 255)
                {
                    sayici += 1;
                }
                if (doubleUp[0] == 255)
                {
                    sayici += 1;
                }
                if (doubleDown[0] == 255)
                {
                    sayici += 1;
                }
                if (doubleUp2[0] == 255)
                {
                    sayici += 1;
                }

                if (sayici > 3)
                {
                    cevap = n;
                    secimSayisi += 1;
                }
                else
                {
                    detected = false;
                }
                sayici = 0;

            }
            sayici = 0;
            secimSayisi = 0;
            cevap = 0;
            kolonBaslangic = kolonBaslangic + 1;
            ansPoint.Clear();

            // secOK carries the result. Unity treats a yielded bool like null and waits one frame,
            // so Update never sees the yielded value.
            if (detected)
            {
                secOK = true;
                yield return true;
            }
            else
            {
                secOK = false;
                yield return false;
            }
            yield return new WaitForSeconds(.1f);
        }

        

        /// <summary>
        /// Reads a test number from four columns of ten digit cells and stores the lookup result
        /// from dbManager.TestGetir2 in mydata.test; Update then checks it for null. Column i sits
        /// at x = 50 + 17i and row j at y = (int)(194 − 17.938j); row j stands for character j of
        /// karakterler. A cell counts when four or more of its five samples are 255. Each column
        /// gives its digit, a space when no cell counts, or '*' when several do.
        /// </summary>
        private IEnumerator TESTNOOKU_Frs(Mat outputMat)
        {
            string sonuc = string.Empty;
            string karakterler = "1234567890";
            Mat ansMat = new Mat(rgbaMat.width(), rgbaMat.height(), 0);
            outputMat.copyTo(ansMat);

            Imgproc.cvtColor(ansMat, ansMat, Imgproc.COLOR_RGBA2GRAY);
            // A 5×5 Gaussian blur before thresholding smooths noise, so single stray pixels are
            // less likely to change a sample.
            Imgproc.GaussianBlur(ansMat, ansMat, new Size(5, 5), 0, 0);
            int maxValue = 255;
            int blockSize = 61;
            int meanOffset = 10;
            Imgproc.adaptiveThreshold(ansMat, ansMat, maxValue, Imgproc.ADAPTIVE_THRESH_MEAN_C, Imgproc.THRESH_BINARY, blockSize, meanOffset);

            int soruSayim = 4;
            int secenekSayim = 10;

            int sayici = 0;

            for (int i = 0; i < soruSayim; i++)
            {
                List<string> karakterliste = new List<string>();
                List<Point> ansPoint = new List<Point>();
                for (int j = 0; j < secenekSayim; j++)
                {
                    // Example: column 2, row 3 gives x = 84 and y = (int)(194 − 53.814) = 140,
                    // which stands for the character '4'.
                    int x = 50 + i * 17;
                    int y = (int)(194 - j * 17.938f);

                    // A tiny marker is drawn on outputMat at each sampled cell, so it appears in
                    // the result textures Update builds afterwards. The samples come from ansMat,
                    // a separate copy, so the marker does not affect reading.
                    Imgproc.rectangle(outputMat, new Point(x, y), new Point(x + 1, y + 1), new Scalar(0, 255, 255, 255), 1);

                    double[] doubleRight = ansMat.get(y, x + 1);
                    double[] doubleLeft = ansMat.get(y, x - 1);
                    double[] doubleUp = ansMat.get(y, x);
                    double[] doubleDown = ansMat.get(y + 1, x);
                    double[] doubleUp2 = ansMat.get(y - 1, x);

                    if (doubleRight[0] == 255)
                    {
                        sayici += 1;
                    }
                    if (doubleLeft[0] == 255)
                    {
                        sayici += 1;
                    }
                    if (doubleUp[0] == 255)
                    {
                        sayici += 1;
                    }
                    if (doubleDown[0] == 255)
                    {
                        sayici += 1;
                    }
                    if (doubleUp2[0] == 255)
                    {
                        sayici += 1;
                    }

                    // A digit needs four or five of its five samples at 255.
                    if (sayici > 3)
                    {
                        Debug.Log("karakter : " + karakterler[j]);
                        karakterliste.Add(karakterler[j].ToString());
                    }
                    sayici = 0;
                }
                // Example: columns reading 1, nothing, 5 and two digits give "1 5*".
                if (karakterliste.Count == 0)
                {
                    sonuc += " ";

                }
                else if (karakterliste.Count == 1)
                {
                    sonuc += karakterliste[0];
                }
                else
                {
                    sonuc += "*";
                }
                

            }
            Debug.Log("Test No:" + sonuc);
            // The string is passed to the lookup as read, spaces and '*' included.
            mydata.test = dbManager.TestGetir2(sonuc);
            yield return new WaitForSeconds(.1f);

        }

        /// <summary>
        /// Grades section 0 of mydata.test against its A key. The number of questions is the key
        /// length, and the option characters come from KARAKTER of the first FMT area. A cell
        /// counts when four or more of its five samples are 255. Each question appends its option
        /// character, a space for none, or '*' for several. The totals go into section 0 of
        /// mydata.ogrenci.test, which Update must set before starting this.
        /// </summary>
        private IEnumerator CEVAPOKU_Frs(Mat outputMat)
        {

            int cevapS = 0;
            int cevapY = 0;
            int cevapBos = 0;
            // Key A of section 0 is used whatever the booklet type.
            char[] cevapAnahtari = mydata.test.testBolumler.Bolumlerim[0].bolumCevapAnahtari_A.ToCharArray();

            string okunanCevaplarim = string.Empty;
            string okunanKarakterlerim = string.Empty;
            char[] karakterlerim = "ABCDE".ToCharArray();

            Mat ansMat = new Mat(outputMat.width(), outputMat.height(), 0);
            outputMat.copyTo(ansMat);

            Imgproc.cvtColor(ansMat, ansMat, Imgproc.COLOR_RGBA2GRAY);
            Imgproc.GaussianBlur(ansMat, ansMat, new Size(5, 5), 0, 0);
            int maxValue = 255;
            int blockSize = 61;
            int meanOffset = 10;
            Imgproc.adaptiveThreshold(ansMat, ansMat, maxValue, Imgproc.ADAPTIVE_THRESH_MEAN_C, Imgproc.THRESH_BINARY, blockSize, meanOffset);

            int soruSayim = mydata.test.testBolumler.Bolumlerim[0].bolumCevapAnahtari_A.Length;
            int secenekSayim = 5;
            // The starting value 5 and "ABCDE" are replaced by the first area's KARAKTER before
            // any use, so the option count equals its length.
            Alan temp = mydata.test.testFMT.ALANLAR[0];
            karakterlerim = temp.KARAKTER.ToCharArray();
            secenekSayim = karakterlerim.Length;

            int sayici = 0;

            // Despite the names, Y3 and xpoint give the image row, while startPositionX and ypoint
            // give the column. The get and rectangle calls below use them that way round.
            double startPositionX = 132;

            double Y3 = 212.3;
            bool basladimYarim = false;

            int kolonSiralama = 0;

            for (int i = 0; i < soruSayim; i++)
            {
                List<Point> ps2 = new List<Point>();
                List<int> ps3 = new List<int>();
                for (int j = 0; j < secenekSayim; j++)
                {
                    int xpoint = 0;
                    int ypoint = 0;
                    // Example: question 3, option 1 samples row (int)(212.3 − 18) = 194 and column
                    // (int)(132 + 3×17.4) = 184.
                    xpoint = (int)(Y3 - j * 18f);
                    ypoint = (int)(startPositionX + (kolonSiralama) * 17.4);

                    // A 2×2 marker is drawn at every sampled cell, on outputMat rather than on the
                    // thresholded copy.
                    Imgproc.rectangle(outputMat, new Point(ypoint , xpoint ), new Point(ypoint + 1, xpoint + 1), new Scalar(0, 255, 255, 255), 1);

                    double[] doubleRight = ansMat.get(xpoint, ypoint + 1);
                    double[] doubleLeft = ansMat.get(xpoint, ypoint - 1);
                    double[] doubleUp = ansMat.get(xpoint, ypoint);
                    double[] doubleDown = ansMat.get(xpoint + 1, ypoint);
                    double[] doubleUp2 = ansMat.get(xpoint - 1, ypoint);

                    if (doubleRight[0] == 255)
                    {
                        sayici += 1;
                    }
                    if (doubleLeft[0] == 255)
                    {
                        sayici += 1;
                    }
                    if (doubleUp[0] == 255)
                    {
                        sayici += 1;
                    }
                    if (doubleDown[0] == 255)
                    {
                        sayici += 1;
                    }
                    if (doubleUp2[0] == 255)
                    {
                        sayici += 1;
                    }

                    if (sayici > 3)
                    {
                        ps3.Add(j);
                        ps2.Add(new Point(ypoint, xpoint));
                    }
                    sayici = 0;
                    
                }

                kolonSiralama += 1;
                // After ten questions the column index wraps to 0 and option 0 moves to row 98.
                // Questions 10 to 19 therefore form a second block starting at row 98, while the
                // first block starts at row 212.
                if (kolonSiralama == 10)
                {
                    kolonSiralama = 0;
                    startPositionX = 132;
                    Y3 = 98;
                }

                // Empty questions count as blank. A single mark is compared with the key and drawn
                // green when right or red when wrong. Several marks count as wrong, with every
                // taken cell drawn red.
                if (ps2.Count == 0)
                {
                    okunanCevaplarim += " ";
                    cevapBos += 1;

                }
                else if (ps2.Count == 1)
                {
                    okunanCevaplarim += karakterlerim[ps3[0]].ToString();
                    if (karakterlerim[ps3[0]].ToString() == cevapAnahtari[i].ToString())
                    {
                        cevapS += 1;
                        Imgproc.rectangle(outputMat, ps2[0], new Point(ps2[0].x + 1, ps2[0].y + 1), new Scalar(0, 255, 0, 255), 5);
                    }
                    else
                    {
                        cevapY += 1;
                        Imgproc.rectangle(outputMat, ps2[0], new Point(ps2[0].x + 1, ps2[0].y + 1), new Scalar(255, 0, 0, 255), 5);
                    }
                }
                else
                {
                    cevapY += 1;
                    okunanCevaplarim += "*";
                    foreach (Point q in ps2)
                    {
                        Imgproc.rectangle(outputMat, q, new Point(q.x + 1, q.y + 1), new Scalar(255, 0, 0, 255), 5);
                    }
                }
                ps2.Clear();
                ps3.Clear();
            }
            // Net is set to the number of correct answers, so wrong answers do not reduce it.
            mydata.ogrenci.test.testBolumler.Bolumlerim[0].bolumDogru = cevapS;
            mydata.ogrenci.test.testBolumler.Bolumlerim[0].bolumYanlis = cevapY;
            mydata.ogrenci.test.testBolumler.Bolumlerim[0].bolumBos = cevapBos;
            mydata.ogrenci.test.testBolumler.Bolumlerim[0].bolumNet = cevapS;

            mydata.ogrenci.test.testBolumler.Bolumlerim[0].bolumOgrenciCevaplari = okunanCevaplarim;
            yield return new WaitForSeconds(.1f);
        }

        /// <summary>
        /// A variant of the reference check with eight edge spots. Two are at column 2, rows 81 and
        /// 162. Three are along the top (row 1) and three along the bottom (row 238), at columns
        /// 84, 164 and 244. When all pass, single pixels at column 318 build a bit string in which
        /// 255 becomes '1'. dbManager.TestTypeGetir turns that string into mydata.testType. secOK
        /// and testType are set before the first yield.
        /// </summary>
        private IEnumerator KeyPoints(Mat outputMat , string sayi)
        {
            bool detected = true;

            Mat outputMatCevap = new Mat(outputMat.height(), outputMat.width(), CvType.CV_8UC4);
            outputMat.copyTo(outputMatCevap);
            
            int kolonBaslangic = 0;
            int cevap = 0;
            List<Point> ansPoint = new List<Point>();

            int secimSayisi = 0;
            int sayici = 0;


            Mat ansMat = new Mat(rgbaMat.width(), rgbaMat.height(), 0);
            outputMat.copyTo(ansMat);

            Imgproc.cvtColor(ansMat, ansMat, Imgproc.COLOR_RGBA2GRAY);
            
            int maxValue = 255;
            int blockSize = 61;
            int meanOffset = 10;
            Imgproc.adaptiveThreshold(ansMat, ansMat, maxValue, Imgproc.ADAPTIVE_THRESH_MEAN_C, Imgproc.THRESH_BINARY, blockSize, meanOffset);


            // The entries are assigned out of index order. Only the set of spots matters, since
            // any single failure clears detected.
            Point[] pList = new Point[8];
            pList[0] = new Point(2, 81.3);
            pList[1] = new Point(2, 162.3);
            pList[4] = new Point(84, 238);
            pList[5] = new Point(164, 238);
            pList[6] = new Point(244.3, 238);
            pList[7] = new Point(84, 1);
            pList[2] = new Point(164, 1);
            pList[3] = new Point(244.3, 1);
            
            for(int n = 0; n < pList.Length ; n++)
            {
                int x = (int)pList[n].x;
                int y = (int)pList[n].y;
                double[] doubleRight = ansMat.get(y, x + 1);
                double[] doubleLeft = ansMat.get(y, x - 1);
                double[] doubleUp = ansMat.get(y, x);
                double[] doubleDown = ansMat.get(y + 1, x);
                double[] doubleUp2 = ansMat.get(y - 1, x);


                if (doubleRight[0] == 255)
                {
                    sayici += 1;
                }
                if (doubleLeft[0] == 255)
                {
                    sayici += 1;
                }
                if (doubleUp[0] == 255)
                {
                    sayici += 1;
                }
                if (doubleDown[0] == 255)
                {
                    sayici += 1;
                }
                if (doubleUp2[0] == 255)
                {
                    sayici += 1;
                }

                if (sayici > 3)
                {
                    cevap = n;
                    secimSayisi += 1;
                }
                else
                {
                    detected = false;
                }
                sayici = 0;
                
            }
            sayici = 0;
            secimSayisi = 0;
            cevap = 0;
            kolonBaslangic = kolonBaslangic + 1;
            ansPoint.Clear();

            if (detected)
            {
                string type = string.Empty;

                // The bits are read from row 168 up to row 88 in steps of 20, each as the
                // right-hand neighbour of column 317. Example: 255 only at rows 168 and 128 gives
                // "10100".
                Point[] pList2 = new Point[5];
                pList2[4] = new Point(317, 88.3);
                pList2[3] = new Point(317, 108.3);
                pList2[2] = new Point(317, 128.3);
                pList2[1] = new Point(317, 148.3);
                pList2[0] = new Point(317, 168.3);
                
                for (int n = 0; n < pList2.Length; n++)
                {
                    int x = (int)pList2[n].x;
                    int y = (int)pList2[n].y;
                    double[] doubleRight = ansMat.get(y, x + 1);
                    if (doubleRight[0] == 255)
                    {
                        type = type + "1";
                    }
                    else
                    {
                        type = type + "0";
                    }
                }
                
                Debug.Log(type);
                // secOK is set only after the type lookup, and the longer one-second wait follows.
                mydata.testType = dbManager.TestTypeGetir(type);

                secOK = true;
                yield return new WaitForSeconds(1f);
            }
            else
            {
                secOK = false;
                yield return false;
            }
            yield return new WaitForSeconds(.1f);
        }

        /// <summary>
        /// Reads every area of an FMT on sheet type 1. The cell grid starts at (27.013, 218.6),
        /// with 24.5 pixels between columns and 24 between rows, and rows count upward. X1..X2
        /// select grid rows and Y1..Y2 grid columns. In TEKDEGER mode each grid row is one question
        /// and its columns are options; in the other mode each column is a question and its rows
        /// are options. Each question's text is appended to g.OKUNAN_DEGER and its taken cells to
        /// g.points.
        /// </summary>
        private IEnumerator Answers1(Mat outputMat, FMT alanlar)
        {
                string sonuc = string.Empty;

                Mat ansMat = new Mat(rgbaMat.width(), rgbaMat.height(), 0);
                outputMat.copyTo(ansMat);

                Imgproc.cvtColor(ansMat, ansMat, Imgproc.COLOR_RGBA2GRAY);
                Imgproc.GaussianBlur(ansMat, ansMat, new Size(5, 5), 0, 0);
                int maxValue = 255;
                int blockSize = 61;
                int meanOffset = 10;
                Imgproc.adaptiveThreshold(ansMat, ansMat, maxValue, Imgproc.ADAPTIVE_THRESH_MEAN_C, Imgproc.THRESH_BINARY, blockSize, meanOffset);


                int soruSayim = 0;
                int secenekSayim = 0;
                int xDegerim = 0;
                int yDegerim = 0;

                foreach (Alan g in alanlar.ALANLAR)
                {
                    char[] karakterlerim = g.KARAKTER.ToCharArray();

                    xDegerim = g.X1;
                    yDegerim = g.Y1;
                    if (g.ALAN_MODE == Alan.ALANMODE.TEKDEGER)
                    {
                        // Example: a TEKDEGER area with X1 = 2, X2 = 4, Y1 = 0, Y2 = 4 has three
                        // questions of five options each.
                        soruSayim = g.X2 - g.X1 + 1;
                        secenekSayim = g.Y2 - g.Y1 + 1;
                    }
                    else
                    {
                        soruSayim = g.Y2 - g.Y1 + 1;
                        secenekSayim = g.X2 - g.X1 + 1;
                    }
                    // xx counts questions within the area alongside i. doungu collects the option
                    // indexes of the current question.
                    int xx = 0;
                    double firstY = 218.6f;

                    List<int> doungu = new List<int>();
                    int sayici = 0;
                    double firstX = 27.013f;

                    for (int i = 0; i < soruSayim; i++)
                    {

                        List<Point> ps2 = new List<Point>();
                        for (int j = 0; j < secenekSayim; j++)
                        {
                            int xpoint = 0;
                            int ypoint = 0;
                            if (g.ALAN_MODE == Alan.ALANMODE.TEKDEGER)
                            {

                                // Example, continuing the area above: question 0, option 1 samples
                                // x = (int)(27.013 + 24.5) = 51 and y = (int)(218.6 − 48) = 170.
                                xpoint = (int)(firstX + (j + yDegerim) * 24.5f);
                                ypoint = (int)(firstY - ((xx + xDegerim) * 24));
                            }
                            else
                            {
                                xpoint = (int)(firstX + ((xx + yDegerim) * 24.5f));
                                ypoint = (int)(firstY - ((j + xDegerim) * 24));
                            }
                            // Samples here lie 3 pixels from the centre, against 1 pixel in
                            // Answers2 to Answers5.
                            double[] doubleRight = ansMat.get(ypoint, xpoint + 3);
                            double[] doubleLeft = ansMat.get(ypoint, xpoint - 3);
                            double[] doubleUp = ansMat.get(ypoint, xpoint);
                            double[] doubleDown = ansMat.get(ypoint + 3, xpoint);
                            double[] doubleUp2 = ansMat.get(ypoint - 3, xpoint);

                            if (doubleRight[0] == 255)
                            {
                                sayici += 1;
                            }
                            if (doubleLeft[0] == 255)
                            {
                                sayici += 1;
                            }
                            if (doubleUp[0] == 255)
                            {
                                sayici += 1;
                            }
                            if (doubleDown[0] == 255)
                            {
                                sayici += 1;
                            }
                            if (doubleUp2[0] == 255)
                            {
                                sayici += 1;
                            }

                            // Two of five samples at 255 are enough here. Answers2 requires four.
                            if (sayici > 1)
                            {
                                ps2.Add(new Point(xpoint, ypoint));
                                doungu.Add(j);
                            }
                            else
                            {
                                // In COKCEVAP mode an untaken cell adds -1, so doungu gets one
                                // entry per option, and the branch below writes one character per
                                // option.
                                if (g.CEVAP_MODE == Alan.CEVAPMODE.COKCEVAP)
                                {
                                    doungu.Add(-1);
                                }
                            }


                            sayici = 0;
                        }
                        // One entry gives that option's character, and none gives a space. More
                        // than one gives '*' in TEKCEVAP mode. In COKCEVAP mode it gives one
                        // character per option, with '0' for untaken cells. Example: KARAKTER
                        // "ABCD" in COKCEVAP mode with marks on options 1 and 3 gives "0B0D". A
                        // question with no marks gives "0000", not a space.
                        if (doungu.Count == 1)
                        {
                            g.OKUNAN_DEGER += karakterlerim[doungu[0]];
                        }
                        else if (doungu.Count == 0)
                        {
                            g.OKUNAN_DEGER += " ";
                        }
                        else
                        {
                            if (g.CEVAP_MODE == Alan.CEVAPMODE.TEKCEVAP)
                            {
                                g.OKUNAN_DEGER += "*";
                            }
                            else
                            {
                                foreach (int l in doungu)
                                {
                                    if (l == -1)
                                    {
                                        g.OKUNAN_DEGER += "0";
                                    }
                                    else
                                    {
                                        g.OKUNAN_DEGER += karakterlerim[l];
                                    }

                                }
                            }
                        }


                        // OKUNAN_DEGER is only appended to and never cleared here, so reading the
                        // same FMT twice joins both results.
                        sonuc = g.OKUNAN_DEGER;
                        xx += 1;
                        doungu.Clear();
                        // g.points gains one list per question, in question order, holding the
                        // sampled centres of taken cells. KTT indexes it by question and uses the
                        // first point for single answers.
                        g.points.Add(ps2);
                    }
                }
            yield return new WaitForSeconds(.1f);
        }

        /// <summary>
        /// The same reading as Answers1, for sheet type 2. The grid starts at about (34.84,
        /// 217.70), with pitches 16.97 across and 17.63 upward. Samples lie 1 pixel from the
        /// centre, and a cell counts only when four or five of its samples are 255. Mode handling,
        /// output characters and g.points follow Answers1.
        /// </summary>
        private IEnumerator Answers2(Mat outputMat, FMT alanlar)
        {
                string sonuc = string.Empty;

                Mat ansMat = new Mat(rgbaMat.width(), rgbaMat.height(), 0);
                outputMat.copyTo(ansMat);

                Imgproc.cvtColor(ansMat, ansMat, Imgproc.COLOR_RGBA2GRAY);
                Imgproc.GaussianBlur(ansMat, ansMat, new Size(5, 5), 0, 0);
                int maxValue = 255;
                int blockSize = 61;
                int meanOffset = 10;
                Imgproc.adaptiveThreshold(ansMat, ansMat, maxValue, Imgproc.ADAPTIVE_THRESH_MEAN_C, Imgproc.THRESH_BINARY, blockSize, meanOffset);


                int soruSayim = 0;
            int secenekSayim = 0;
            int xDegerim = 0;
            int yDegerim = 0;

                foreach (Alan g in alanlar.ALANLAR)
                {
                    char[] karakterlerim = g.KARAKTER.ToCharArray();
                    xDegerim = g.X1;
                    yDegerim = g.Y1;
                    if (g.ALAN_MODE == Alan.ALANMODE.TEKDEGER)
                    {
                        soruSayim = g.X2 - g.X1 + 1;
                        secenekSayim = g.Y2 - g.Y1 + 1;
                    }
                    else
                    {
                        soruSayim = g.Y2 - g.Y1 + 1;
                        secenekSayim = g.X2 - g.X1 + 1;
                    }
                    int xx = 0;
                    double firstY = 217.697998046875f;

                    List<int> doungu = new List<int>();
                    int sayici = 0;
                    double firstX = 34.83800125122070f;

                    for (int i = 0; i < soruSayim; i++)
                    {

                        List<Point> ps2 = new List<Point>();
                        for (int j = 0; j < secenekSayim; j++)
                        {
                            int xpoint = 0;
                            int ypoint = 0;
                        if(g.ALAN_MODE == Alan.ALANMODE.TEKDEGER)
                        {

                            // Example: a TEKDEGER area with X1 = Y1 = 0, question 1, option 2
                            // samples x = (int)(34.838 + 33.94) = 68 and y = (int)(217.698 −
                            // 17.63) = 200.
                            xpoint = (int)(firstX + ((j + yDegerim) * 16.97f));
                            ypoint = (int)(firstY - ((xx + xDegerim) * 17.63f));
                            }
                        else
                        {
                            xpoint = (int)(firstX + ((xx  + yDegerim) * 16.97f));
                            ypoint = (int)(firstY - ((j + xDegerim) * 17.63f));
                        }
                            double[] doubleRight = ansMat.get(ypoint, xpoint + 1);
                            double[] doubleLeft = ansMat.get(ypoint, xpoint - 1);
                            double[] doubleUp = ansMat.get(ypoint, xpoint);
                            double[] doubleDown = ansMat.get(ypoint + 1, xpoint);
                            double[] doubleUp2 = ansMat.get(ypoint - 1, xpoint);

                            if (doubleRight[0] == 255)
                            {
                                sayici += 1;
                            }
                            if (doubleLeft[0] == 255)
                            {
                                sayici += 1;
                            }
                            if (doubleUp[0] == 255)
                            {
                                sayici += 1;
                            }
                            if (doubleDown[0] == 255)
                            {
                                sayici += 1;
                            }
                            if (doubleUp2[0] == 255)
                            {
                                sayici += 1;
                            }

                            // Four of the five samples must be 255 here.
                            if (sayici > 3)
                            {
                                ps2.Add(new Point(xpoint, ypoint));
                            doungu.Add(j);
                            }
                            else
                            {
                                // As in Answers1, COKCEVAP mode records -1 for each untaken
                                // option, so every option yields one character.
                                if(g.CEVAP_MODE == Alan.CEVAPMODE.COKCEVAP)
                                {
                                doungu.Add(-1);
                                }
                            }
                        

                            sayici = 0;
                        }

                    if (doungu.Count == 1)
                        {
                            g.OKUNAN_DEGER += karakterlerim[doungu[0]];
                    }
                        else if(doungu.Count == 0)
                        {
                        g.OKUNAN_DEGER += " ";
                    }
                        else
                        {
                        if(g.CEVAP_MODE == Alan.CEVAPMODE.TEKCEVAP)
                            {
                            g.OKUNAN_DEGER += "*";
                        }
                        else
                        {
                                foreach (int l in doungu)
                                {
                                    if (l == -1)
                                    {
                                        g.OKUNAN_DEGER += "0";
                                    }
                                    else
                                    {
                                        g.OKUNAN_DEGER += karakterlerim[l];
                                    }
                                    
                                }
                        }
                    }

                   
                    sonuc = g.OKUNAN_DEGER;
                        xx += 1;
                        doungu.Clear();
                    g.points.Add(ps2);
                    }
                }
            yield return new WaitForSeconds(.1f);

        }

        /// <summary>
        /// Type 3 grid: origin (24.45, 225.3), pitches 11.9 across and 12.438 upward. Samples lie 1
        /// pixel from the centre, and two of five at 255 are enough. Otherwise the reading matches
        /// Answers1.
        /// </summary>
        private IEnumerator Answers3(Mat outputMat, FMT alanlar)
        {
                string sonuc = string.Empty;

                Mat outputMatCevap = new Mat(outputMat.height(), outputMat.width(), CvType.CV_8UC4);
                outputMat.copyTo(outputMatCevap);

                Mat ansMat = new Mat(rgbaMat.width(), rgbaMat.height(), 0);
                outputMat.copyTo(ansMat);

                Mat ansMat2 = new Mat(rgbaMat.width(), rgbaMat.height(), 0);
                outputMat.copyTo(ansMat2);

                Imgproc.cvtColor(ansMat, ansMat, Imgproc.COLOR_RGBA2GRAY);
                Imgproc.GaussianBlur(ansMat, ansMat, new Size(5, 5), 0, 0);
                int maxValue = 255;
                int blockSize = 61;
                int meanOffset = 10;
                Imgproc.adaptiveThreshold(ansMat, ansMat, maxValue, Imgproc.ADAPTIVE_THRESH_MEAN_C, Imgproc.THRESH_BINARY, blockSize, meanOffset);

                int soruSayim = 0;
                int secenekSayim = 0;
                int xDegerim = 0;
                int yDegerim = 0;
                foreach (Alan g in alanlar.ALANLAR)
                {
                    char[] karakterlerim = g.KARAKTER.ToCharArray();

                    xDegerim = g.X1;
                    yDegerim = g.Y1;
                    if (g.ALAN_MODE == Alan.ALANMODE.TEKDEGER)
                    {
                        soruSayim = g.X2 - g.X1 + 1;
                        secenekSayim = g.Y2 - g.Y1 + 1;
                    }
                    else
                    {
                        soruSayim = g.Y2 - g.Y1 + 1;
                        secenekSayim = g.X2 - g.X1 + 1;
                    }
                    int xx = 0;
                    double firstY = 225.3;

                    List<int> doungu = new List<int>();
                    int sayici = 0;
                    double firstX = 24.45f;

                    for (int i = 0; i < soruSayim; i++)
                    {


                        List<Point> ps2 = new List<Point>();
                        for (int j = 0; j < secenekSayim; j++)
                        {
                            int xpoint = 0;
                            int ypoint = 0;
                            if (g.ALAN_MODE == Alan.ALANMODE.TEKDEGER)
                            {

                                // Example: a TEKDEGER area with X1 = 1 and Y1 = 3, question 0,
                                // option 0 samples x = (int)(24.45 + 35.7) = 60 and y =
                                // (int)(225.3 − 12.438) = 212.
                                xpoint = (int)(firstX + ((j + yDegerim) * 11.9f));
                                ypoint = (int)(firstY - ((xx + xDegerim) * 12.438f));
                            }
                            else
                            {
                                xpoint = (int)(firstX + ((xx + yDegerim) * 11.9f));
                                ypoint = (int)(firstY - ((j + xDegerim) * 12.438f));
                            }
                            double[] doubleRight = ansMat.get(ypoint, xpoint + 1);
                            double[] doubleLeft = ansMat.get(ypoint, xpoint - 1);
                            double[] doubleUp = ansMat.get(ypoint, xpoint);
                            double[] doubleDown = ansMat.get(ypoint + 1, xpoint);
                            double[] doubleUp2 = ansMat.get(ypoint - 1, xpoint);

                            if (doubleRight[0] == 255)
                            {
                                sayici += 1;
                            }
                            if (doubleLeft[0] == 255)
                            {
                                sayici += 1;
                            }
                            if (doubleUp[0] == 255)
                            {
                                sayici += 1;
                            }
                            if (doubleDown[0] == 255)
                            {
                                sayici += 1;
                            }
                            if (doubleUp2[0] == 255)
                            {
                                sayici += 1;
                            }

                            // Two of five samples at 255 mark a cell, as in Answers1, Answers4 and
                            // Answers5.
                            if (sayici > 1)
                            {
                                ps2.Add(new Point(xpoint, ypoint));
                                doungu.Add(j);
                            }
                            else
                            {
                                if (g.CEVAP_MODE == Alan.CEVAPMODE.COKCEVAP)
                                {
                                    doungu.Add(-1);
                                }
                            }


                            sayici = 0;
                        }
                        if (doungu.Count == 1)
                        {
                            g.OKUNAN_DEGER += karakterlerim[doungu[0]];
                        }
                        else if (doungu.Count == 0)
                        {
                            g.OKUNAN_DEGER += " ";
                        }
                        else
                        {
                            if (g.CEVAP_MODE == Alan.CEVAPMODE.TEKCEVAP)
                            {
                                g.OKUNAN_DEGER += "*";
                            }
                            else
                            {
                                foreach (int l in doungu)
                                {
                                    if (l == -1)
                                    {
                                        g.OKUNAN_DEGER += "0";
                                    }
                                    else
                                    {
                                        g.OKUNAN_DEGER += karakterlerim[l];
                                    }

                                }
                            }
                        }

                        sonuc = g.OKUNAN_DEGER;
                        xx += 1;
                        doungu.Clear();
                        g.points.Add(ps2);
                    }

                }
            yield return new WaitForSeconds(.1f);


        }

        /// <summary>
        /// Type 4 grid: origin (22.013, 228.6), pitches 9.078 across and 9.438 upward. Samples lie
        /// 1 pixel from the centre, and two of five at 255 are enough. Otherwise the reading
        /// matches Answers1.
        /// </summary>
        private IEnumerator Answers4(Mat outputMat, FMT alanlar)
        {
            string sonuc = string.Empty;

            Mat outputMatCevap = new Mat(outputMat.height(), outputMat.width(), CvType.CV_8UC4);
            outputMat.copyTo(outputMatCevap);

            Mat ansMat = new Mat(rgbaMat.width(), rgbaMat.height(), 0);
            outputMat.copyTo(ansMat);

            Mat ansMat2 = new Mat(rgbaMat.width(), rgbaMat.height(), 0);
            outputMat.copyTo(ansMat2);

            Imgproc.cvtColor(ansMat, ansMat, Imgproc.COLOR_RGBA2GRAY);
            Imgproc.GaussianBlur(ansMat, ansMat, new Size(5, 5), 0, 0);
            int maxValue = 255;
            int blockSize = 61;
            int meanOffset = 10;
            Imgproc.adaptiveThreshold(ansMat, ansMat, maxValue, Imgproc.ADAPTIVE_THRESH_MEAN_C, Imgproc.THRESH_BINARY, blockSize, meanOffset);

            int soruSayim = 0;
            int secenekSayim = 0;
            int xDegerim = 0;
            int yDegerim = 0;

            foreach (Alan g in alanlar.ALANLAR)
            {
                char[] karakterlerim = g.KARAKTER.ToCharArray();

                xDegerim = g.X1;
                yDegerim = g.Y1;
                if (g.ALAN_MODE == Alan.ALANMODE.TEKDEGER)
                {
                    soruSayim = g.X2 - g.X1 + 1;
                    secenekSayim = g.Y2 - g.Y1 + 1;
                }
                else
                {
                    soruSayim = g.Y2 - g.Y1 + 1;
                    secenekSayim = g.X2 - g.X1 + 1;
                }
                int xx = 0;
                double firstY = 228.6f;

                List<int> doungu = new List<int>();
                int sayici = 0;
                double firstX = 22.013f;

                for (int i = 0; i < soruSayim; i++)
                {


                    List<Point> ps2 = new List<Point>();
                    for (int j = 0; j < secenekSayim; j++)
                    {
                        int xpoint = 0;
                        int ypoint = 0;
                        if (g.ALAN_MODE == Alan.ALANMODE.TEKDEGER)
                        {
                            xpoint = (int)(firstX + ((j + yDegerim) * 9.0780f));
                            ypoint = (int)(firstY - ((xx + xDegerim) * 9.4380f));
                        }
                        else
                        {
                            // Example: in the other mode with X1 = Y1 = 0, question 2, option 1
                            // samples x = (int)(22.013 + 18.156) = 40 and y = (int)(228.6 − 9.438)
                            // = 219.
                            xpoint = (int)(firstX + ((xx + yDegerim) * 9.0780f));
                            ypoint = (int)(firstY - ((j + xDegerim) * 9.4380f));
                        }
                        double[] doubleRight = ansMat.get(ypoint, xpoint + 1);
                        double[] doubleLeft = ansMat.get(ypoint, xpoint - 1);
                        double[] doubleUp = ansMat.get(ypoint, xpoint);
                        double[] doubleDown = ansMat.get(ypoint + 1, xpoint);
                        double[] doubleUp2 = ansMat.get(ypoint - 1, xpoint);

                        if (doubleRight[0] == 255)
                        {
                            sayici += 1;
                        }
                        if (doubleLeft[0] == 255)
                        {
                            sayici += 1;
                        }
                        if (doubleUp[0] == 255)
                        {
                            sayici += 1;
                        }
                        if (doubleDown[0] == 255)
                        {
                            sayici += 1;
                        }
                        if (doubleUp2[0] == 255)
                        {
                            sayici += 1;
                        }

                        if (sayici > 1)
                        {
                            ps2.Add(new Point(xpoint, ypoint));
                            doungu.Add(j);
                        }
                        else
                        {
                            if (g.CEVAP_MODE == Alan.CEVAPMODE.COKCEVAP)
                            {
                                doungu.Add(-1);
                            }
                        }


                        sayici = 0;
                    }
                    if (doungu.Count == 1)
                    {
                        g.OKUNAN_DEGER += karakterlerim[doungu[0]];
                    }
                    else if (doungu.Count == 0)
                    {
                        g.OKUNAN_DEGER += " ";
                    }
                    else
                    {
                        if (g.CEVAP_MODE == Alan.CEVAPMODE.TEKCEVAP)
                        {
                            g.OKUNAN_DEGER += "*";
                        }
                        else
                        {
                            foreach (int l in doungu)
                            {
                                if (l == -1)
                                {
                                    g.OKUNAN_DEGER += "0";
                                }
                                else
                                {
                                    g.OKUNAN_DEGER += karakterlerim[l];
                                }

                            }
                        }
                    }


                    sonuc = g.OKUNAN_DEGER;
                    xx += 1;
                    doungu.Clear();
                    g.points.Add(ps2);
                }

            }

            yield return new WaitForSeconds(.1f);

        }

        /// <summary>
        /// Type 5 grid, the finest pitch: origin (16.2, 226.5), pitches 7.51 across and 7.808
        /// upward. Samples lie 1 pixel from the centre, and two of five at 255 are enough.
        /// Otherwise the reading matches Answers1.
        /// </summary>
        private IEnumerator Answers5(Mat outputMat, FMT alanlar)
        {
                string sonuc = string.Empty;

                Mat outputMatCevap = new Mat(outputMat.height(), outputMat.width(), CvType.CV_8UC4);
                outputMat.copyTo(outputMatCevap);

                Mat ansMat = new Mat(rgbaMat.width(), rgbaMat.height(), 0);
                outputMat.copyTo(ansMat);

                Mat ansMat2 = new Mat(rgbaMat.width(), rgbaMat.height(), 0);
                outputMat.copyTo(ansMat2);

                Imgproc.cvtColor(ansMat, ansMat, Imgproc.COLOR_RGBA2GRAY);


                Imgproc.GaussianBlur(ansMat, ansMat, new Size(5, 5), 0, 0);
                int maxValue = 255;
                int blockSize = 61;
                int meanOffset = 10;
                Imgproc.adaptiveThreshold(ansMat, ansMat, maxValue, Imgproc.ADAPTIVE_THRESH_MEAN_C, Imgproc.THRESH_BINARY, blockSize, meanOffset);


                int soruSayim = 0;
                int secenekSayim = 0;
                int xDegerim = 0;
                int yDegerim = 0;

                foreach (Alan g in alanlar.ALANLAR)
                {
                    char[] karakterlerim = g.KARAKTER.ToCharArray();

                    xDegerim = g.X1;
                    yDegerim = g.Y1;
                    if (g.ALAN_MODE == Alan.ALANMODE.TEKDEGER)
                    {
                        soruSayim = g.X2 - g.X1 + 1;
                        secenekSayim = g.Y2 - g.Y1 + 1;
                    }
                    else
                    {
                        soruSayim = g.Y2 - g.Y1 + 1;
                        secenekSayim = g.X2 - g.X1 + 1;
                    }
                    int xx = 0;
                    double firstY = 226.5f;

                    List<int> doungu = new List<int>();
                    int sayici = 0;
                    double firstX = 16.2f;

                    for (int i = 0; i < soruSayim; i++)
                    {

                        List<Point> ps2 = new List<Point>();
                        for (int j = 0; j < secenekSayim; j++)
                        {
                            int xpoint = 0;
                            int ypoint = 0;
                            if (g.ALAN_MODE == Alan.ALANMODE.TEKDEGER)
                            {
                                // Example: a TEKDEGER area with X1 = 0 and Y1 = 10, question 0,
                                // option 0 samples x = (int)(16.2 + 75.1) = 91 and y = 226.
                                xpoint = (int)(firstX + ((j + yDegerim) * 7.510f));
                                ypoint = (int)(firstY - ((xx + xDegerim) * 7.808f));
                            }
                            else
                            {
                                xpoint = (int)(firstX + ((xx + yDegerim) * 7.510f));
                                ypoint = (int)(firstY - ((j + xDegerim) * 7.808f));
                            }
                            double[] doubleRight = ansMat.get(ypoint, xpoint + 1);
                            double[] doubleLeft = ansMat.get(ypoint, xpoint - 1);
                            double[] doubleUp = ansMat.get(ypoint, xpoint);
                            double[] doubleDown = ansMat.get(ypoint + 1, xpoint);
                            double[] doubleUp2 = ansMat.get(ypoint - 1, xpoint);

                            if (doubleRight[0] == 255)
                            {
                                sayici += 1;
                            }
                            if (doubleLeft[0] == 255)
                            {
                                sayici += 1;
                            }
                            if (doubleUp[0] == 255)
                            {
                                sayici += 1;
                            }
                            if (doubleDown[0] == 255)
                            {
                                sayici += 1;
                            }
                            if (doubleUp2[0] == 255)
                            {
                                sayici += 1;
                            }

                            if (sayici > 1)
                            {
                                ps2.Add(new Point(xpoint, ypoint));
                                doungu.Add(j);
                            }
                            else
                            {
                                if (g.CEVAP_MODE == Alan.CEVAPMODE.COKCEVAP)
                                {
                                    doungu.Add(-1);
                                }
                            }


                            sayici = 0;
                        }
                        if (doungu.Count == 1)
                        {
                            g.OKUNAN_DEGER += karakterlerim[doungu[0]];
                        }
                        else if (doungu.Count == 0)
                        {
                            g.OKUNAN_DEGER += " ";
                        }
                        else
                        {
                            if (g.CEVAP_MODE == Alan.CEVAPMODE.TEKCEVAP)
                            {
                                g.OKUNAN_DEGER += "*";
                            }
                            else
                            {
                                foreach (int l in doungu)
                                {
                                    if (l == -1)
                                    {
                                        g.OKUNAN_DEGER += "0";
                                    }
                                    else
                                    {
                                        g.OKUNAN_DEGER += karakterlerim[l];
                                    }

                                }
                            }
                        }


                        sonuc = g.OKUNAN_DEGER;
                        xx += 1;
                        doungu.Clear();
                        g.points.Add(ps2);
                    }

                }


            yield return new WaitForSeconds(.1f);
        }

        /// <summary>
        /// Scores every section of mydata.test from areas already filled by an Answers reader.
        /// bolumCevapFormulu lists FMT area indexes joined by '+'. The OKUNAN_DEGER strings of
        /// those areas are appended, in that order, to bolumOgrenciCevaplari, and their
        /// per-question point lists to referansLarim, so question i maps to entry i of both. Only
        /// sections with bolumTipi 1 are graded. Circles use circleSize, which Answers sets.
        /// </summary>
        private IEnumerator KTT(Mat outputMat)
        {
            foreach (Bolum x in mydata.test.testBolumler.Bolumlerim)
            {
                string[] cevapFormul;
                List<List<Point>> referansLarim = new List<List<Point>>();
                // Example: "3+5" reads area 3 and then area 5; "2" alone reads area 2.
                if (x.bolumCevapFormulu.Contains("+"))
                {
                    cevapFormul = x.bolumCevapFormulu.Split('+');
                }
                else {
                    cevapFormul = new string[1];
                    cevapFormul[0] = x.bolumCevapFormulu;
                }
                for (int i = 0; i < cevapFormul.Length; i++)
                {
                    // A non-numeric part or an index outside ALANLAR is reported in mText and that
                    // part is skipped. The remaining parts still load.
                    try
                    {
                        int alanNo = int.Parse(cevapFormul[i]);
                        x.bolumOgrenciCevaplari += mydata.test.testFMT.ALANLAR[alanNo].OKUNAN_DEGER;
                        referansLarim.AddRange(mydata.test.testFMT.ALANLAR[alanNo].points);
                    }
                    catch (System.Exception e)
                    {
                        mText.text = "Hata 1: " + e.ToString();
                    }
                }

                // The B key is used when bolumkitapcikTuru is "B", and the A key otherwise.
                if (x.bolumTipi == 1)
                {
                    char[] cevapAnahtari;
                    if (x.bolumkitapcikTuru == "B")
                    {
                        cevapAnahtari = x.bolumCevapAnahtari_B.ToCharArray();
                    }
                    else
                    {
                        cevapAnahtari = x.bolumCevapAnahtari_A.ToCharArray();
                    }
                   

                    char[] okunanCevaplar = x.bolumOgrenciCevaplari.ToCharArray();

                    // One character of the read answers is checked per key position.
                    for (int i = 0; i < cevapAnahtari.Length; i++)
                    {
                        if (okunanCevaplar[i] == ' ')
                        {
                            x.bolumBos += 1;
                        }
                        else if (okunanCevaplar[i] == '*')
                        {
                            // A question marked more than once is wrong, and every taken cell of
                            // it is circled red.
                            x.bolumYanlis += 1;
                            foreach (Point x2 in referansLarim[i])
                            {
                                Imgproc.circle(outputMat, x2, circleSize, colorRed, 1);
                            }
                        }
                        else if (cevapAnahtari[i] == okunanCevaplar[i])
                        {
                            x.bolumDogru += 1;
                            Imgproc.circle(outputMat, referansLarim[i][0], circleSize, new Scalar(0, 255, 0, 255), 1);
                        }
                        else
                        {
                            // Other key letters carry special rules. X counts neither right nor
                            // wrong, and H accepts any single answer. M accepts A or B, N A or C,
                            // P A or D, R A or E, S B or C, T B or D, U B or E, V C or D, Y C or
                            // E, and Z D or E. Anything else is wrong.
                            if (cevapAnahtari[i] == 'X')
                            {

                            }
                            else if (cevapAnahtari[i] == 'H')
                            {
                                x.bolumDogru += 1;
                                Imgproc.circle(outputMat, referansLarim[i][0], circleSize, new Scalar(0, 255, 0, 255), 1);
                            }
                            else if (cevapAnahtari[i] == 'M' && (okunanCevaplar[i] == 'A' || okunanCevaplar[i] == 'B'))
                            {
                                x.bolumDogru += 1;
                                Imgproc.circle(outputMat, referansLarim[i][0], circleSize, new Scalar(0, 255, 0, 255), 1);
                            }
                            else if (cevapAnahtari[i] == 'N' && (okunanCevaplar[i] == 'A' || okunanCevaplar[i] == 'C'))
                            {
                                x.bolumDogru += 1;
                                Imgproc.circle(outputMat, referansLarim[i][0], circleSize, new Scalar(0, 255, 0, 255), 1);
                            }
                            else if (cevapAnahtari[i] == 'P' && (okunanCevaplar[i] == 'A' || okunanCevaplar[i] == 'D'))
                            {
                                x.bolumDogru += 1;
                                Imgproc.circle(outputMat, referansLarim[i][0], circleSize, new Scalar(0, 255, 0, 255), 1);
                            }
                            else if (cevapAnahtari[i] == 'R' && (okunanCevaplar[i] == 'A' || okunanCevaplar[i] == 'E'))
                            {
                                x.bolumDogru += 1;
                                Imgproc.circle(outputMat, referansLarim[i][0], circleSize, new Scalar(0, 255, 0, 255), 1);
                            }
                            else if (cevapAnahtari[i] == 'S' && (okunanCevaplar[i] == 'B' || okunanCevaplar[i] == 'C'))
                            {
                                x.bolumDogru += 1;
                                Imgproc.circle(outputMat, referansLarim[i][0], circleSize, new Scalar(0, 255, 0, 255), 1);
                            }
                            else if (cevapAnahtari[i] == 'T' && (okunanCevaplar[i] == 'B' || okunanCevaplar[i] == 'D'))
                            {
                                x.bolumDogru += 1;
                                Imgproc.circle(outputMat, referansLarim[i][0], circleSize, new Scalar(0, 255, 0, 255), 1);
                            }
                            else if (cevapAnahtari[i] == 'U' && (okunanCevaplar[i] == 'B' || okunanCevaplar[i] == 'E'))
                            {
                                x.bolumDogru += 1;
                                Imgproc.circle(outputMat, referansLarim[i][0], circleSize, new Scalar(0, 255, 0, 255), 1);
                            }
                            else if (cevapAnahtari[i] == 'V' && (okunanCevaplar[i] == 'C' || okunanCevaplar[i] == 'D'))
                            {
                                x.bolumDogru += 1;
                                Imgproc.circle(outputMat, referansLarim[i][0], circleSize, new Scalar(0, 255, 0, 255), 1);
                            }
                            else if (cevapAnahtari[i] == 'Y' && (okunanCevaplar[i] == 'C' || okunanCevaplar[i] == 'E'))
                            {
                                x.bolumDogru += 1;
                                Imgproc.circle(outputMat, referansLarim[i][0], circleSize, new Scalar(0, 255, 0, 255), 1);
                            }
                            else if (cevapAnahtari[i] == 'Z' && (okunanCevaplar[i] == 'D' || okunanCevaplar[i] == 'E'))
                            {
                                x.bolumDogru += 1;
                                Imgproc.circle(outputMat, referansLarim[i][0], circleSize, new Scalar(0, 255, 0, 255), 1);
                            }
                            else
                            {
                                x.bolumYanlis += 1;
                                Imgproc.circle(outputMat, referansLarim[i][0], circleSize, new Scalar(255, 0, 0, 255), 1);
                            }
                        }
                    }
                    // Net equals the number of correct answers.
                    x.bolumNet = x.bolumDogru;
                }
            }

            yield return new WaitForSeconds(2.0f);
        }

        /// <summary>
        /// Samples a fixed grid of 32 columns by 24 rows with the origin and pitch of Answers4:
        /// column i at x = (int)(22.013 + 9.078i) and row j at y = (int)(228.6 − 9.438j). The last
        /// column falls at x = 303 and the top row at y = 11, inside the 320×240 sheet. A cell
        /// counts when four or five of its samples are 255. Per column, no counted cell is blank
        /// and several give '*'.
        /// </summary>
        private IEnumerator Answers6(Mat outputMat)
        {
            int cevapS = 0;
            int cevapY = 0;
            int cevapBos = 0;

            Mat outputMatCevap = new Mat(outputMat.height(), outputMat.width(), CvType.CV_8UC4);
            outputMat.copyTo(outputMatCevap);

            Mat ansMat = new Mat(rgbaMat.width(), rgbaMat.height(), 0);
            outputMat.copyTo(ansMat);

            Mat ansMat2 = new Mat(rgbaMat.width(), rgbaMat.height(), 0);
            outputMat.copyTo(ansMat2);

            Imgproc.cvtColor(ansMat, ansMat, Imgproc.COLOR_RGBA2GRAY);
            Imgproc.GaussianBlur(ansMat, ansMat, new Size(5, 5), 0, 0);
            int maxValue = 255;
            int blockSize = 61;
            int meanOffset = 10;
            Imgproc.adaptiveThreshold(ansMat, ansMat, maxValue, Imgproc.ADAPTIVE_THRESH_MEAN_C, Imgproc.THRESH_BINARY, blockSize, meanOffset);

            char[] cevapAnahtari = "ABCDEABCDEABCDEABCDEABCDEABCDEABCDEABCDEABCDEABCDEABCDEABCDEABCDEABCDEABCDEABCDEABCDEABCDEABCDEABCDEABCDEABCDEABCDEABCDEABCDEABCDEABCDEABCDEABCDEABCDEABCDEABCDEABCDEABCDEABCDEABCDEABCDEABCDE".ToCharArray();
            int soruSayim = 32;
            int secenekSayim = 24;
            char[] okunanCevaplar = new char[40];

            int kolonSiralama = 0;
            double firstY = 228.6f;
            int sayici = 0;
            double firstX = 22.013f;
            List<Point> ps2 = new List<Point>();

            for (int i = 0; i < soruSayim; i++)
            {
                for (int j = 0; j < secenekSayim; j++)
                {
                    int xpoint = (int)(firstX + kolonSiralama * 9.078f);
                    int ypoint = (int)(firstY - j * 9.438f);

                    double[] doubleRight = ansMat.get(ypoint, xpoint + 1);
                    double[] doubleLeft = ansMat.get(ypoint, xpoint - 1);
                    double[] doubleUp = ansMat.get(ypoint, xpoint);
                    double[] doubleDown = ansMat.get(ypoint + 1, xpoint);
                    double[] doubleUp2 = ansMat.get(ypoint - 1, xpoint);

                    if (doubleRight[0] == 255)
                    {
                        sayici += 1;
                    }
                    if (doubleLeft[0] == 255)
                    {
                        sayici += 1;
                    }
                    if (doubleUp[0] == 255)
                    {
                        sayici += 1;
                    }
                    if (doubleDown[0] == 255)
                    {
                        sayici += 1;
                    }
                    if (doubleUp2[0] == 255)
                    {
                        sayici += 1;
                    }

                    if (sayici > 3)
                    {
                        ps2.Add(new Point(xpoint, ypoint));
                    }
                    sayici = 0;
                }

                // ps2 is cleared at the end of each column, so its count covers only that column's
                // cells.
                if (ps2.Count == 1)
                {
                    if (okunanCevaplar[i] == cevapAnahtari[i])
                    {
                        cevapS += 1;
                    }
                    else
                    {
                        cevapY += 1;
                    }
                }
                else if (ps2.Count == 0)
                {
                    okunanCevaplar[i] = ' ';
                    cevapBos += 1;
                }
                else
                {
                    cevapY += 1;
                    okunanCevaplar[i] = '*';
                }
                kolonSiralama += 1;
                ps2.Clear();
            }
            yield return new WaitForSeconds(.1f);
        }

        /// <summary>
        /// Unity calls this when the component is disabled. The class also calls it directly after
        /// a read to stop the camera and freeze the displayed result.
        /// </summary>
        void OnDisable()
        {
            webCamTexture.Stop();
        }

        /// <summary>
        /// Loads the scene at build index 0.
        /// </summary>
        public void OnBackButton()
        {
            Application.LoadLevel(0);
        }

        /// <summary>
        /// Restarts the camera and re-arms the marker search, then hides cv and clears the status
        /// text.
        /// </summary>
        public void OnNewButton()
        {
            webCamTexture.Play();
            mydata.yeniOptik = true;
            cv.alpha = 0;
            mText.text = string.Empty;
        }

        /// <summary>
        /// Picks the result scene from the current test's type and from whether the user is a
        /// student (mydata.Ogrenci). Types other than YGS and KTT load nothing. It reads
        /// mydata.test, so a test must have been read first.
        /// </summary>
        public void OnResultButton()
        {
            if (mydata.test.testTipi == "YGS")
            {
                if (mydata.Ogrenci)
                {
                    Application.LoadLevel("YgsPuanlama");

                }
                else
                {
                    Application.LoadLevel("YgsSinavlar");
                }
            }
            else if(mydata.test.testTipi == "KTT")
            {
                if (mydata.Ogrenci)
                {
                    Application.LoadLevel("kttPuanlama");

                }
                else
                {
                    Application.LoadLevel("kttSinavlar");
                }
            }      
        }

        /// <summary>
        /// Stops the camera and shows the last warped result in place of the live texture.
        /// </summary>
        public void OnChangeCameraButton()
        {
            OnDisable();
            gameObject.GetComponent<Renderer>().material.mainTexture = resultImage;
        }

        

        /// <summary>
        /// Encodes myImage as PNG and builds a path to name + ".jpg" inside a Resources folder. The
        /// folder is under persistentDataPath on Android and under dataPath elsewhere. It returns
        /// that path, and the method itself writes no file.
        /// </summary>
        private string saveImage(string name, Texture2D myImage)
        {
            string bytePhoto = string.Empty;
            var bytes = myImage.EncodeToPNG();


            if (Application.platform == RuntimePlatform.Android)
            {
                bytePhoto = Application.persistentDataPath + "/" + "Resources/" + name + ".jpg";
            }
            else
            {
                bytePhoto = Application.dataPath + "/" + "Resources/" + name + ".jpg";
            }

            return bytePhoto;
        }

        public void TestNoOku(string binaryCode, Mat outputMat)
        {
            // binaryCode is parsed as base 2, so "101" gives 5. Any character other than 0 or 1
            // makes Convert throw a FormatException.
            int decValue = System.Convert.ToInt32(binaryCode, 2);
            TestType testType = new TestType();

           
            // The single area of a new TestType is wrapped in an FMT. The chosen reader finishes
            // before its only yield, so OKUNAN_DEGER already holds the text on the line after
            // Answers.
            FMT liste = new FMT();
            liste.ALANLAR.Add(testType.alan);
            Answers(outputMat, liste, testType.formTipi);

            string testNo = liste.ALANLAR[0].OKUNAN_DEGER;
        }

        /// <summary>
        /// Sends optikTipi 1 to 5 to Answers1 to Answers5 and sets circleSize for KTT to 7, 6, 5, 3
        /// or 2. Each reader runs to its only yield inside StartCoroutine, so alanlar is filled
        /// when this returns. Any other optikTipi reads nothing and keeps circleSize.
        /// </summary>
        public void Answers(Mat outputMat, FMT alanlar, int optikTipi)
        {

            switch (optikTipi)
            {
                case 1:
                    StartCoroutine(Answers1(outputMat, alanlar));
                    circleSize = 7;
                    break;
                case 2:

                    StartCoroutine(Answers2(outputMat, alanlar));
                    circleSize = 6;
                    break;
                case 3:
                    StartCoroutine(Answers3(outputMat, alanlar));
                    circleSize = 5;
                    break;
                case 4:
                    StartCoroutine(Answers4(outputMat, alanlar));
                    circleSize = 3;
                    break;
                case 5:
                    StartCoroutine(Answers5(outputMat, alanlar));
                    circleSize = 2;
                    break;

            }

        }

        /// <summary>
        /// Joins the bolumOgrenciCevaplari of all sections. It returns true, and clears the
        /// history, when the last three entries of mydata.oncekiSonuclar equal this reading, that
        /// is, when the same reading appears a fourth time in a row. Otherwise it appends the
        /// reading and returns false, which is also the case while fewer than three entries exist.
        /// </summary>
        public bool kontrol(Test oc)
        {
            string ds = string.Empty;
            foreach (Bolum x in oc.testBolumler.Bolumlerim)
            {
                ds += x.bolumOgrenciCevaplari;
            }
            if (mydata.oncekiSonuclar.Count >= 3)
            {
                // Example: history ["AB", "AB", "AB"] with current "AB" returns true and empties
                // the list. History ["AB", "AC", "AB"] appends "AB" and returns false.
                if (mydata.oncekiSonuclar[mydata.oncekiSonuclar.Count - 1] == ds && mydata.oncekiSonuclar[mydata.oncekiSonuclar.Count - 2] == ds && mydata.oncekiSonuclar[mydata.oncekiSonuclar.Count - 3] == ds)
                {
                    mydata.oncekiSonuclar.Clear();
                    return true;
                }
                else
                {
                    mydata.oncekiSonuclar.Add(ds);
                    return false;
                }

            }
            else
            {
                mydata.oncekiSonuclar.Add(ds);

                return false;
            }
        }
    }
}
