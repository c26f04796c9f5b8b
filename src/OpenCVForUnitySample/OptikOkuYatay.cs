/*
 * Reads a photographed multiple-choice answer sheet from the device camera and grades it. init
 * picks and starts a webcam, allocates the OpenCV mats and textures, and sets initDone. Update
 * then turns each new frame into a Mat and looks for four small square corner marks; when it finds
 * all four, it warps the sheet to a 320x224 image. Fixed check points choose between two sheet
 * layouts, and the matching coroutines read the student number and the bubbled answers by sampling
 * pixels, grade them against the answer key held in the shared mydata state, and append the
 * student to mydata.kttOgrenciler. The camera is then stopped, and the marked sheet stays on
 * screen until a button reloads or leaves the scene.
 */
using UnityEngine;
using System;
using System.Collections;
using OpenCVForUnity;
using System.Collections.Generic;
using UnityEngine.UI;

namespace OpenCVForUnitySample
{
    /// <summary>
    /// Unity component that owns the camera feed, the sheet detection and the answer reading; it
    /// shares its results with other scenes only through the static mydata fields.
    /// </summary>
    public class OptikOkuYatay : MonoBehaviour
    {
        //Cizgi kalinligi, kutu buyuklugu vs
        int circleSize = 1;
        //Sonucu gosterecek Canvascontroller
        public CanvasGroup listeBtn;
        /// <summary>
        /// Result panel labels; Update fills them once a sheet has been read and the test was
        /// found.
        /// </summary>
        public Text testBaslik;
        public Text testAdi;
        public Text ogrenciAdi;
        public Text ogrenciSonuc;
        /// <summary>
        /// Database access used to reload the chosen test and to look up the student by the number
        /// read from the sheet.
        /// </summary>
        public CanvasGroup sonucBoard;
        DatabaseManager dbManager = new DatabaseManager();

        int sayiciKareler, sayiciSecurity;
        int sayiciData, sayiciTestNo;

        public CanvasGroup cgBilgi;
        public Text txtBilgi;


        /// <summary>
        /// Corner marks found in the current frame: p1 bottom left, p2 top left, p3 bottom right,
        /// p4 top right. Every frame clears them at its end, so all four must be found within a
        /// single frame before a sheet is warped.
        /// </summary>
        OpenCVForUnity.Point p1Point;
        OpenCVForUnity.Point p2Point;
        OpenCVForUnity.Point p3Point;
        OpenCVForUnity.Point p4Point;
        OpenCVForUnity.Point p5Point;
        OpenCVForUnity.Point p6Point;

        /// <summary>
        /// Recreated when a sheet is warped; OnChangeCameraButton puts it on the renderer.
        /// </summary>
        Texture2D resultImage;
        public soundPlayer sp;
        public Image imgIsim;
        public ListView lv;


        /// <summary>
        /// Size of the warped sheet image. Every sample coordinate in the reading coroutines is in
        /// this 320x224 pixel space, so changing it moves every bubble position.
        /// </summary>
        int optikWidth = 320, optikHeight = 224;
        /// <summary>
        /// Camera resolution requested from WebCamTexture; the device may deliver another size, and
        /// later code uses the texture's reported width and height.
        /// </summary>
        int width = 320, height = 240;
        int iGFFTMax = 40;
        /// <summary>
        /// Red used by KTT to circle wrong or multiply marked answers.
        /// </summary>
        Scalar colorRed = new Scalar(255, 0, 0, 255);
        int iLineThickness = 3;

        public string qr = string.Empty;




        public CanvasGroup cv, cvListe, cvPuan;
        public Text mText;

        /// <summary>
        /// Camera chosen in init; Update reads its frames, and OnDisable stops it after a sheet is
        /// read.
        /// </summary>
        WebCamTexture webCamTexture;
        WebCamDevice webCamDevice;
        Color32[] colors;
        public bool shouldUseFrontFacing;
        /// <summary>
        /// rgbaMat holds the clean camera frame used for detection and warping, and rgbaMat2 is a
        /// copy that gets the red guide boxes drawn on it for display. matOpFlowThis is reused as
        /// the grayscale, thresholded and edge image for the contour search.
        /// </summary>
        Mat rgbaMat,isim, rgbaMat2, rgbaMat3, optik90degree, matOpFlowThis, matOpFlowPrev;
        MatOfPoint MOPcorners;
        MatOfPoint2f mMOP2fptsThis, mMOP2fptsPrev, mMOP2fptsSafe;
        MatOfByte mMOBStatus;
        MatOfFloat mMOFerr;
        

        Texture2D texture;
        /// <summary>
        /// Update does nothing until init has received a first frame and allocated every buffer.
        /// </summary>
        bool initDone;
        ScreenOrientation screenOrientation;
        /// <summary>
        /// Set by KeyPoints_Frs and KeyPoints_Frs33 to tell whether all of their check points were
        /// dark; Update reads it right after starting them.
        /// </summary>
        bool secOK;
        Color32[] c, c2;
        int W, H;

        bool isQuit;

        public string LastResult;
        bool shouldEncodeNow;
        public Image OptikImage;

        /// <summary>
        /// Shows either the student score panel or the list panels, depending on mydata.Ogrenci,
        /// marks a new sheet as expected, caps the frame rate and starts camera setup.
        /// </summary>
        void Start()
        {
            // Update only runs the corner search while this flag is true; it is cleared after a
            // sheet has been read.
            mydata.yeniOptik = true;
            if(mydata.Ogrenci)
            {
                listeBtn.alpha = 0;
                listeBtn.blocksRaycasts = false;
                cvListe.alpha = 0;
                cvListe.blocksRaycasts = false;

                cvPuan.alpha = 1;
                cvPuan.blocksRaycasts = true;
            }
            else
            {
                listeBtn.alpha = 1;
                listeBtn.blocksRaycasts = true;
                cvListe.alpha = 1;
                cvPuan.alpha = 0;
                cvListe.blocksRaycasts = true;
                cvPuan.blocksRaycasts = false;
            }
            DatabaseManager dbManager = new DatabaseManager();
            // A lower frame rate means fewer frames go through the contour search each second.
            Application.targetFrameRate = 24;
            StartCoroutine(init());
        }
        /// <summary>
        /// used to create a new webCamIn and a new Mat and a new Texture2D again. 
        /// </summary>
        /// <returns></returns>
        private IEnumerator init()
        {
            // On a repeated call, stops the old camera and frees the native OpenCV buffers before
            // new ones are made, because Mats hold unmanaged memory.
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

            // Takes the first device whose facing matches shouldUseFrontFacing; the break keeps a
            // later match from replacing it.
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

            // Falls back to the first device when none has the wanted facing, so at least one
            // camera must exist.
            if (webCamTexture == null)
            {
                webCamDevice = WebCamTexture.devices[0];
                webCamTexture = new WebCamTexture(webCamDevice.name, width, height);
            }

            Debug.Log("width " + webCamTexture.width + " height " + webCamTexture.height + " fps " + webCamTexture.requestedFPS);

            // Starts the camera
            webCamTexture.Play();

            W = webCamTexture.width;
            H = webCamTexture.height;

            // Waits frame by frame until the camera delivers its first image, so the buffers below
            // are sized from the dimensions the running camera reports.
            while (true)
            {
                if (webCamTexture.didUpdateThisFrame)
                {
                    Debug.Log("width " + webCamTexture.width + " height " + webCamTexture.height + " fps " + webCamTexture.requestedFPS);
                    Debug.Log("videoRotationAngle " + webCamTexture.videoRotationAngle + " videoVerticallyMirrored " + webCamTexture.videoVerticallyMirrored + " isFrongFacing " + webCamDevice.isFrontFacing);

                    // The colors buffer and rgbaMat must match the camera size exactly, because
                    // Utils.webCamTextureToMat and matToTexture2D copy whole frames through them.
                    colors = new Color32[webCamTexture.width * webCamTexture.height];

                    isim = new Mat(200, 30, CvType.CV_8UC4);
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

                    // texture shows the live frame; resultImage starts at the warped sheet size.
                    texture = new Texture2D(webCamTexture.width, webCamTexture.height, TextureFormat.RGBA32, false);
                    resultImage = new Texture2D(optikWidth, optikHeight, TextureFormat.RGBA32, false);

                    c2 = new Color32[webCamTexture.width * webCamTexture.height];

                    gameObject.gameObject.GetComponent<Renderer>().material.mainTexture = texture;

                    // Scales and rotates the display quad and fits the orthographic camera to it.
                    updateLayout();

                    screenOrientation = Screen.orientation;
                    // Stored so Update can tell when the device rotates and redo the layout.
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
        /// Sizes the display object to the camera image in world units, turns it by -90 degrees
        /// when the camera reports 90 or 270 degrees of rotation, and picks an orthographic size
        /// that fits the image to the screen.
        /// </summary>
        private void updateLayout()
        {

            gameObject.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
            // One world unit per camera pixel, so the orthographic size below is counted in
            // pixels.
            gameObject.transform.localScale = new Vector3(webCamTexture.width, webCamTexture.height, 1);

            if (webCamTexture.videoRotationAngle == 90 || webCamTexture.videoRotationAngle == 270)
            {
                gameObject.transform.eulerAngles = new Vector3(0, 0, -90);
            }

            // The displayed width and height swap when the quad is turned by 90 degrees.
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

            // Compares how much the image could grow along each axis. For a 320x240 image on a
            // 1280x720 screen, widthScale is 4 and heightScale is 3, so the else branch sets the
            // orthographic size to 120 and the height fills the screen.
            float widthScale = (float)Screen.width / width;
            float heightScale = (float)Screen.height / height;
            if (widthScale < heightScale)
            {
                // A screen exactly 800 pixels wide uses a fixed 1280/720 ratio in place of the
                // real screen ratio.
                if (Screen.width == 800)
                {
                    Camera.main.orthographicSize = (width * 1280 / 720) / 2;
                }
                else
                {
                    // The width decides the fit, so half the visible height is width times the
                    // screen aspect. A rotated 240-wide image on a 720x1280 screen gives
                    // 240*1280/720/2, about 213.3.
                    Camera.main.orthographicSize = (width * Screen.height / Screen.width) / 2;
                }
            }
            else
            {
                // The height decides the fit, so half the image height is the orthographic size.
                Camera.main.orthographicSize = height / 2;
            }
        }

        /// <summary>
        /// Per-frame pipeline: copy the camera frame into rgbaMat, draw guide boxes, search for the
        /// four corner marks, and when they are complete warp, classify and read the sheet.
        /// </summary>
        void Update()
        {
            if (!initDone)
                return;

            // Redoes the layout when the screen orientation changes after setup.
            if (screenOrientation != Screen.orientation)
            {

                screenOrientation = Screen.orientation;
                updateLayout();
            }

            // Skips frames where the camera produced no new image; this also stops all reading
            // once OnDisable has stopped the camera.
            if (webCamTexture.didUpdateThisFrame)
            {
                #region --Mat to Texture--

                // get webCamTexture's data.
                if (c == null)
                    c = webCamTexture.GetPixels32();

                // Create Mat from webcamtexture with flips (due to unity camera has default flip data)
                Utils.webCamTextureToMat(webCamTexture, rgbaMat, colors);
                #region app
                // Flips the frame according to the camera facing and rotation so the sheet corners
                // land where the corner tests expect them. Flip code 1 mirrors horizontally, 0
                // vertically, and -1 both.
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
                #endregion
                // Guide boxes and found marks are drawn on this copy only, so drawing never
                // changes the pixels used for detection or warping.
                rgbaMat.copyTo(rgbaMat2);

                Color32 []b = texture.GetPixels32();

                // Runs the corner search only while a new sheet is expected.
                if (mydata.yeniOptik)
                {

                    // Draws the four 70x70 corner zones where the user should place the sheet's
                    // corner marks; these match the 70-pixel limits tested below.
                    Imgproc.rectangle(rgbaMat2, new Point(rgbaMat.size().width - 70, 0), new Point(rgbaMat.size().width - 1, 70), new Scalar(255, 0, 0, 255), 1);
                    Imgproc.rectangle(rgbaMat2, new Point(0, 0), new Point(70, 70), new Scalar(255, 0, 0, 255), 1);
                    Imgproc.rectangle(rgbaMat2, new Point(70, rgbaMat.size().height - 70), new Point(0, rgbaMat.size().height - 1), new Scalar(255, 0, 0, 255), 1);
                    Imgproc.rectangle(rgbaMat2, new Point(rgbaMat.size().width - 70, rgbaMat.size().height - 70), new Point(rgbaMat.size().width - 1, rgbaMat.size().height - 1), new Scalar(255, 0, 0, 255), 1);

                    // Grayscale, then an inverted adaptive mean threshold over 61-pixel blocks,
                    // makes pixels more than 20 levels darker than their surroundings white. This
                    // copes with uneven lighting across the sheet before edge detection.
                    Imgproc.cvtColor(rgbaMat, matOpFlowThis, Imgproc.COLOR_RGBA2GRAY);
                    int maxValue = 255; int blockSize = 61; int meanOffset = 20;
                    Imgproc.adaptiveThreshold(matOpFlowThis, matOpFlowThis, maxValue, Imgproc.ADAPTIVE_THRESH_MEAN_C, Imgproc.THRESH_BINARY_INV, blockSize, meanOffset);
                    // Canny edges turn each filled mark into an outline that findContours can
                    // trace; RETR_LIST returns every contour without any nesting.
                    Imgproc.Canny(matOpFlowThis, matOpFlowThis, 200, 300, 3, false);
                    List<MatOfPoint> contours = new List<MatOfPoint>();
                    Imgproc.findContours(matOpFlowThis, contours, new Mat(), Imgproc.RETR_LIST, Imgproc.CHAIN_APPROX_SIMPLE);
                    for (int i = 0; i < contours.Count; i++)
                    {
                        MatOfPoint contour = contours[i];
                        MatOfPoint2f contour2f = new MatOfPoint2f(contour.toArray());

                        int decx = (int)contour.total();
                        MatOfPoint2f approxCurve = new MatOfPoint2f();
                        // Approximates each contour to a polygon with a 3-pixel tolerance; only
                        // shapes left with exactly four vertices count as possible square marks.
                        Imgproc.approxPolyDP(contour2f, approxCurve, 3, true);
                        if (approxCurve.total() == 4)
                        {
                            MatOfPoint points = new MatOfPoint(approxCurve.toArray());

                            // Get bounding rect of contour
                            OpenCVForUnity.Rect rect = Imgproc.boundingRect(points);
                            // Keeps only boxes larger than 8 and smaller than 20 pixels on both
                            // sides, which drops noise and large shapes such as bubble rows or the
                            // sheet border.
                            if (rect.width<20&&rect.height<20)
                            {
                                if(rect.width>8&&rect.height>8)
                                {
                                    // Skips boxes whose left edge lies in the middle band; with a
                                    // 320-wide frame, x from 131 to 189 is ignored.
                                    if (rect.x > 130 && rect.x < rgbaMat.width() - 130)
                                    {
                                        continue;
                                    }
                                    // Each corner keeps only the first box that fits its 70-pixel
                                    // zone in this frame, and stores the box corner that faces
                                    // outward, here its bottom-left point.
                                    if (p1Point == null && rect.x + rect.width < 70 && rect.y > matOpFlowThis.height() - 70)//sol alt
                                    {
                                        p1Point = new Point(rect.x, rect.y + rect.height);
                                        Imgproc.rectangle(rgbaMat2, new Point(rect.x, rect.y), new Point(rect.x + rect.width, rect.y + rect.height), new Scalar(255, 0, 0, 255), 2);
                                    }
                                    if (p2Point == null && rect.x + rect.width < 70 && rect.y + rect.height < 70)//sol ust
                                    {
                                        p2Point = new Point(rect.x, rect.y);
                                        Imgproc.rectangle(rgbaMat2, new Point(rect.x, rect.y), new Point(rect.x + rect.width, rect.y + rect.height), new Scalar(255, 0, 0, 255), 2);
                                    }
                                    if (p3Point == null && rect.x > matOpFlowThis.width() - 70 && rect.y > matOpFlowThis.height() - 70)//sagalt
                                    {
                                        p3Point = new Point(rect.x + rect.width, rect.y + rect.height);
                                        Imgproc.rectangle(rgbaMat2, new Point(rect.x, rect.y), new Point(rect.x + rect.width, rect.y + rect.height), new Scalar(255, 0, 0, 255), 2);
                                    }
                                    if (p4Point == null && rect.x > matOpFlowThis.width() - 70 && rect.y + rect.height < 70)//sagust
                                    {
                                        p4Point = new Point(rect.x + rect.width, rect.y);
                                        Imgproc.rectangle(rgbaMat2, new Point(rect.x, rect.y), new Point(rect.x + rect.width, rect.y + rect.height), new Scalar(255, 0, 0, 255), 2);
                                    }
                                }
                            }
                        }

                    }
                }

                // All four marks were found in this frame, so the sheet can be straightened.
                if (p1Point != null && p2Point != null && p3Point != null && p4Point != null)
                {
                    Destroy(resultImage);
                    resultImage = new Texture2D(rgbaMat.cols(), rgbaMat.rows(), TextureFormat.RGBA32 , false);

                    // warpPerspective sizes the output from the Size argument below, so the
                    // dimensions given here are replaced.
                    Mat optikMat = new Mat(rgbaMat.width(), rgbaMat.height(), 0);
                    Mat imgRef = new Mat(rgbaMat.height(), rgbaMat.width(), 0);

                    // The order p1, p2, p3, p4 must match the order of pts2new, because
                    // getPerspectiveTransform pairs points by index.
                    List<Point> ptsnew = new List<Point>();
                    ptsnew.Add(p1Point);
                    ptsnew.Add(p2Point);
                    ptsnew.Add(p3Point);
                    ptsnew.Add(p4Point);
                    Mat pts = Converters.vector_Point2f_to_Mat(ptsnew);

                    // Despite the names, p1 goes to (0,224), p2 to (0,0), p3 to (320,224) and p4
                    // to (320,0). Each mark keeps its own corner, so the sheet is straightened
                    // without rotation or mirroring.
                    Point tl = new Point(optikWidth, 0);
                    Point tr = new Point(optikWidth, optikHeight);
                    Point bl = new Point(0, 0);
                    Point br = new Point(0, optikHeight);
                    List<Point> pts2new = new List<Point>();

                    pts2new.Add(br);
                    pts2new.Add(bl);
                    pts2new.Add(tr);
                    pts2new.Add(tl);

                    Mat pts2 = Converters.vector_Point2f_to_Mat(pts2new);
                    Mat matrix = Imgproc.getPerspectiveTransform(pts, pts2);

                    // Produces the 320x224 sheet image that every reading coroutine samples.
                    Imgproc.warpPerspective(rgbaMat, optikMat, matrix, new Size(optikWidth, optikHeight));
                    secOK = true;
                    string yenimi="0";
                    // Unity runs a started coroutine up to its first yield before StartCoroutine
                    // returns, and each check does all its work before that yield, so secOK is
                    // already set here. The four-point layout is tested first because its points
                    // include all three of the other layout's points.
                    StartCoroutine(KeyPoints_Frs33(optikMat, "11540"));
                    Debug.Log(secOK.ToString());
                    if (secOK)
                        yenimi = "2";
                    else
                    {
                        // Runs only when the four-point check failed; the three-point layout is
                        // then tried, and passing it gives sheet type 1.
                        StartCoroutine(KeyPoints_Frs(optikMat, "11540"));
                        Texture2D imgTexture = new Texture2D(optikMat.width(), optikMat.height(), TextureFormat.RGBA32, false);
                        if (secOK) yenimi = "1";
                    }

                    // Type 0 means neither layout matched, so the live frame with its guide boxes
                    // is shown and scanning goes on.
                    if (yenimi=="0")
                    {
                        Utils.matToTexture2D(rgbaMat2, texture, colors); gameObject.GetComponent<Renderer>().material.mainTexture = texture;
                    }
                    else
                    {
                        // A fresh student record is made for each sheet; it is filled below and
                        // then appended to the shared list.
                        mydata.ogrenci = new OgrenciClass();

                        Debug.Log(" Optik Tipi = " + yenimi);

                        // Each sheet gets the chosen test afresh, so each student keeps its own answers.
                        if (mydata.test != null) mydata.test = dbManager.TestGetir2(mydata.test.testKodu);
                        // The reading coroutines below write their counts into this test's first
                        // section.
                        mydata.ogrenci.test = mydata.test;
                        if (mydata.test != null) 
                        {
                            // Both coroutines finish before StartCoroutine returns, so the answer
                            // counts and mydata.ogrenci_no are ready for the lines that follow.
                            // The student-number reader must run before the OgrenciGetir call
                            // below.
                            if (yenimi == "1")
                            {
                                StartCoroutine(CEVAPOKU_Frs(optikMat));
                                StartCoroutine(ONOOKU_Frs(optikMat));
                            }
                            if (yenimi=="2")
                            {
                                StartCoroutine(CEVAPOKU_Frs33(optikMat));
                                StartCoroutine(ONOOKU_Frs33(optikMat));
                            }

                            // Shows the test name and heading from the loaded test.
                            testAdi.text = mydata.test.testAdi;
                            testBaslik.text = mydata.test.testBaslik;

                            Debug.Log("ogr no" + mydata.ogrenci_no);
                            // Looks up the student by the number just read from the sheet; a
                            // number with blanks or '*' is passed on as it was read.
                            ogrenci xo = dbManager.OgrenciGetir(mydata.ogrenci_no);
                            ogrenciAdi.text = "Öğrenci No : " + mydata.ogrenci_no+" \n Öğrenci Adı : " +xo.ad_soyad;
                            Debug.Log("ogr adi" + xo.ad_soyad);
                            mText.text = string.Empty;

                            // Stops further corner searches until a new sheet is requested.
                            mydata.yeniOptik = false;
                            // Copies the first section's counts, written by the answer reader,
                            // onto the student record; net equals the correct count because no
                            // penalty is applied.
                            mydata.ogrenci.toplamDogru = mydata.ogrenci.test.testBolumler.Bolumlerim[0].bolumDogru;
                            mydata.ogrenci.toplamYanlis = mydata.ogrenci.test.testBolumler.Bolumlerim[0].bolumYanlis;
                            mydata.ogrenci.toplamBos = mydata.ogrenci.test.testBolumler.Bolumlerim[0].bolumBos;
                            mydata.ogrenci.toplamNet = mydata.ogrenci.test.testBolumler.Bolumlerim[0].bolumNet;
                            mydata.ogrenci.ogrenci_no = mydata.ogrenci_no;
                            mydata.ogrenci.isimtxt = xo.ad_soyad;
                            mydata.ogrenci.isim = null;
                            try
                            {
                                // Score is correct answers as a percentage of the key length: 17
                                // correct on a 20-question key gives 100*17/20 = 85. Any exception
                                // here, such as from a missing section or key, falls to the catch
                                // and leaves a score of 0.
                                mydata.ogrenci.toplamPuan= (100 * mydata.ogrenci.toplamDogru) / mydata.ogrenci.test.testBolumler.Bolumlerim[0].bolumCevapAnahtari_A.Length;
                                if(mydata.ogrenci.toplamPuan<0)
                                {
                                    mydata.ogrenci.toplamPuan = 0;
                                }
                            }
                            catch (Exception ex)
                            {
                                mydata.ogrenci.toplamPuan = 0;
                            }
                            // Adds the graded student to the shared list that the result scenes
                            // use.
                            mydata.kttOgrenciler.Add(mydata.ogrenci);

                            // Signals a successful read, by speech when enabled and by a beep
                            // otherwise, together with a vibration.
                            if (mydata.speechActive)
                            {
                                StartCoroutine(sp.SpeechPlay(1));
                            }
                            else
                            {
                                StartCoroutine(sp.BipPlay(1));
                            }
                            cv.alpha = 1;
                            Handheld.Vibrate();

                            // Stopping the camera freezes the display on the graded sheet, because
                            // Update skips frames the camera no longer produces.
                            OnDisable();
                            // Shows the warped sheet with the green and red marks that the answer
                            // reader drew on optikMat, and keeps that texture on the student
                            // record.
                            Texture2D cikti = new Texture2D(optikWidth, optikHeight, TextureFormat.RGBA32, false);
                            mydata.ogrenci.optik = cikti;
                            int len = optikMat.height() * optikMat.width();
                            Color32[] lora = new Color32[len];
                            Utils.matToTexture2D(optikMat, cikti, lora);
                            gameObject.GetComponent<Renderer>().material.mainTexture = cikti;
                        }
                        else
                        {
                            // The test could not be loaded, so signal 2 is played and the warped
                            // sheet is shown with a message that no answer key was found.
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
                            int len = optikMat.height() * optikMat.width();
                            Color32[] lora = new Color32[len];
                            Texture2D sd = new Texture2D(optikWidth, optikHeight, TextureFormat.RGBA32, false);
                            Utils.matToTexture2D(optikMat, sd, lora);
                            gameObject.GetComponent<Renderer>().material.mainTexture = sd;
                            mText.text = "Teste ait cevap anahtarı bulunamadı!\nLütfen uygulamayı güncelleyiniz.";
                        }
                    }
                    // Clears the corner marks so the next frame has to find all four again.
                    p1Point = null;
                    p2Point = null;
                    p3Point = null;
                    p4Point = null;
                    p5Point = null;
                    p6Point = null;

                }
                else
                {
                    // Incomplete set of corners: clear the partial marks and show the live frame
                    // with the guide boxes.
                    p1Point = null;
                    p2Point = null;
                    p3Point = null;
                    p4Point = null;
                    p5Point = null;
                    p6Point = null;
                    Utils.matToTexture2D(rgbaMat2, texture, colors);
                    gameObject.GetComponent<Renderer>().material.mainTexture = texture;
                }

                #endregion --Mat to Texture--
            }
        }

        /// <summary>
        /// Decides whether a warped sheet matches the three-point layout. Each fixed point counts
        /// as dark when at least 4 of its 5 pixels (centre plus the four direct neighbours) are
        /// white after the inverted threshold, and secOK becomes true only if all three points are
        /// dark.
        /// </summary>
        IEnumerator KeyPoints_Frs(Mat outputMat, string sayi)
        {
            bool detected = true;
            Mat mmm = new Mat(outputMat.height(), outputMat.width(), CvType.CV_8UC4);
            outputMat.copyTo(mmm);
            int kolonBaslangic = 0;
            int cevap = 0;
            List<OpenCVForUnity.Point> ansPoint = new List<OpenCVForUnity.Point>();
            int secimSayisi = 0;
            int sayici = 0;
            Mat cvMat;
            cvMat = new Mat(rgbaMat.width(), rgbaMat.height(), 0);
            outputMat.copyTo(cvMat);
            // No blur is applied before the threshold here, unlike the answer readers.
            Imgproc.cvtColor(cvMat, cvMat, Imgproc.COLOR_RGBA2GRAY);
            int maxValue = 255; int blockSize = 61; int meanOffset = 10;
            Imgproc.adaptiveThreshold(cvMat, cvMat, maxValue, Imgproc.ADAPTIVE_THRESH_MEAN_C, Imgproc.THRESH_BINARY_INV, blockSize, meanOffset);
            // The check points sit on the left and right edges at y = 110 and near the bottom at
            // (200, 222); the x casts below turn 4.5 and 316.5 into 4 and 316.
            Point[] points = new Point[3];
            points[0] = new Point(4 + 0.5, 60 + 50);
            points[1] = new Point(316 + 0.5, 60 + 50);
            points[2] = new Point(200, 222);
            for (int f = 0; f < points.Length; f++)
            {
                int bb = (int)points[f].x;
                int cc = (int)points[f].y;
                double[] kokdik111 = cvMat.get(cc, bb + 1);
                double[] kokdik222 = cvMat.get(cc, bb - 1);

                double[] kokdik = cvMat.get(cc, bb);
                double[] k1 = cvMat.get(cc + 1, bb);
                double[] k2 = cvMat.get(cc - 1, bb);
                // Counts white pixels in the plus-shaped sample; more than 3 means at least 4 of
                // the 5.
                if (kokdik111[0] == 255)
                    sayici++;
                if (kokdik222[0] == 255)
                    sayici++;
                if (kokdik[0] == 255)
                    sayici++;
                if (k1[0] == 255)
                    sayici++;
                if (k2[0] == 255)
                    sayici++;

                // A single light point makes detected false, and later dark points cannot undo
                // that.
                if (sayici > 3)
                {
                    cevap = f;
                    secimSayisi++;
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
            kolonBaslangic++;
            ansPoint.Clear();
            if (detected) { secOK = true; }
            else { secOK = false; }
            // The short wait runs after the result is already stored, so callers do not need to
            // wait for it.
            yield return new WaitForSeconds(.1f);
        }
        /// <summary>
        /// Reads a test number encoded in a 7-row by 2-column bubble grid as 14 binary digits, row
        /// by row and left column first, then loads that test into mydata.test.
        /// </summary>
        IEnumerator TESTNOOKU_Frs(Mat outputMat)
        {
            string result = string.Empty;
            Mat cvMat;
            cvMat = new Mat(rgbaMat.width(), rgbaMat.height(), 0);
            outputMat.copyTo(cvMat);
            Imgproc.cvtColor(cvMat, cvMat, Imgproc.COLOR_RGBA2GRAY);
            Imgproc.GaussianBlur(cvMat, cvMat, new Size(5, 5), 0, 0);
            int maxValue = 255; int blockSize = 61; int meanOffset = 10;
            Imgproc.adaptiveThreshold(cvMat, cvMat, maxValue, Imgproc.ADAPTIVE_THRESH_MEAN_C, Imgproc.THRESH_BINARY_INV, blockSize, meanOffset);
            int soruSayim = 7;
            int secenekSayim = 2;

            int sayici = 0;
            for (int counter = 0; counter < soruSayim; counter++)
            {
                List<Point> ansPoint = new List<Point>();
                for (int g = 0; g < secenekSayim; g++)
                {
                    int bb = 0;
                    int cc = 0;
                    // Rows are 20 pixels apart starting at y = 52; the two columns sit at x = 14
                    // and x = 30 (14 + 16.5 = 30.5, cut to 30).
                    cc = 52 + (counter) * 20;
                    bb = (int)(14 + (g) * 16.5);
                    double[] kokdik111 = cvMat.get(cc, bb + 1);
                    double[] kokdik222 = cvMat.get(cc, bb - 1);

                    double[] kokdik = cvMat.get(cc, bb);
                    double[] k1 = cvMat.get(cc + 1, bb);
                    double[] k2 = cvMat.get(cc - 1, bb);
                    if (kokdik111[0] == 255)
                        sayici++;
                    if (kokdik222[0] == 255)
                        sayici++;
                    if (kokdik[0] == 255)
                        sayici++;
                    if (k1[0] == 255)
                        sayici++;
                    if (k2[0] == 255)
                        sayici++;

                    // A dark bubble gives a 1 and a light one a 0, so the string always holds 14
                    // digits.
                    if (sayici > 3)
                    {
                        result += "1";
                    }
                    else { result += "0"; }

                    Debug.Log("Test No:" + result);
                    sayici = 0;
                }


            }
            Debug.Log("Test No:" + result);
            // Parses the bits as base 2 and looks the test up by its decimal text:
            // "00000000000101" becomes 5, so the key "5" is used.
            string hex2 = Convert.ToInt32(result, 2).ToString();
            Debug.Log("Test No:" + hex2);
            mydata.test = dbManager.TestGetir2(hex2);
            yield return new WaitForSeconds(.1f);
        }

        /// <summary>
        /// Reads the answer block of the three-point layout and grades it against answer key A of
        /// the first section. It writes the correct, wrong and blank counts and the answer string
        /// into mydata.ogrenci.test, and marks each read bubble on outputMat in green or red.
        /// mydata.test and mydata.ogrenci.test must be set before it starts.
        /// </summary>
        IEnumerator CEVAPOKU_Frs(Mat outputMat)
        {
            int ogrDogru = 0;
            int ogrYanlis = 0;
            int ogrBosh = 0;
            char[] gercekCevaplar = mydata.test.testBolumler.Bolumlerim[0].bolumCevapAnahtari_A.ToCharArray();
            string cevap = string.Empty;
            string ogrenciCevap = string.Empty;
            char[] xor = "ABCDE".ToCharArray();
            Mat cvMat;
            cvMat = new Mat(outputMat.width(), outputMat.height(), 0);
            outputMat.copyTo(cvMat);
            Imgproc.cvtColor(cvMat, cvMat, Imgproc.COLOR_RGBA2GRAY);
            Imgproc.GaussianBlur(cvMat, cvMat, new Size(5, 5), 0, 0);
            int maxValue = 255; int blockSize = 61; int meanOffset = 10;
            Imgproc.adaptiveThreshold(cvMat, cvMat, maxValue, Imgproc.ADAPTIVE_THRESH_MEAN_C, Imgproc.THRESH_BINARY_INV, blockSize, meanOffset);
            // One row per key character. The option count and the labels come from the first
            // field's KARAKTER string, so a five-letter label string means five columns.
            int yatay = mydata.test.testBolumler.Bolumlerim[0].bolumCevapAnahtari_A.Length; int dikey = 4;
            Alan alan = mydata.test.testFMT.ALANLAR[0];
            xor = alan.KARAKTER.ToCharArray();
            dikey = xor.Length;
            int sayici = 0;
            // Bubble centres start at (58, 50), spaced 15 pixels in both directions, with options
            // across and questions down.
            double noktaTXT = 58;
            double noktaDikeyTXT = 50;
            int azalt = 0;
            for (int counter = 0; counter < yatay; counter++)
            {
                List<Point> ansPoint = new List<Point>();
                List<int> ansInt = new List<int>();
                for (int g = 0; g < dikey; g++)
                {
                    int bb = 0;
                    int cc = 0;
                    // Example: the fifth question (azalt 4) is sampled at y = 50 + 60 = 110, and
                    // its third option at x = 58 + 30 = 88.
                    cc = (int)(noktaDikeyTXT + azalt * 15);
                    bb = (int)(noktaTXT + (g) * 15);
                    double[] kokdik111 = cvMat.get(cc, bb + 1);
                    double[] kokdik222 = cvMat.get(cc, bb - 1);

                    double[] kokdik = cvMat.get(cc, bb);
                    double[] k1 = cvMat.get(cc + 1, bb);
                    double[] k2 = cvMat.get(cc - 1, bb);
                    if (kokdik111[0] == 255)
                        sayici++;
                    if (kokdik222[0] == 255)
                        sayici++;
                    if (kokdik[0] == 255)
                        sayici++;
                    if (k1[0] == 255)
                        sayici++;
                    if (k2[0] == 255)
                        sayici++;
                    // Every dark option is kept, so more than one mark in a row can be told apart
                    // from a single choice.
                    if (sayici > 3)
                    {
                        ansInt.Add(g);
                        ansPoint.Add(new Point(bb, cc));
                    }
                    sayici = 0;
                }
                azalt++;
                //Islemler x noktasindan degil y noktasindan basliyor
                if (azalt == 12)
                {
                    // After 12 rows the reader moves to the next block: rows restart at y = 50 and
                    // options start at x = 143, so the 13th question is read at (143, 50).
                    azalt = 0;
                    noktaTXT = 143;
                    noktaDikeyTXT = 50;
                }

                // No dark option counts as blank and adds a space, which keeps the answer string
                // aligned with the key.
                if (ansPoint.Count == 0)
                {
                    ogrenciCevap += " ";
                    ogrBosh++;
                }
                else if (ansPoint.Count == 1)
                {
                    // A single mark adds its label and is compared with the key character at the
                    // same index.
                    ogrenciCevap += xor[ansInt[0]];
                    if (xor[ansInt[0]] == gercekCevaplar[counter])
                    {
                        ogrDogru++;
                        // A thickness-5 rectangle one pixel wide makes a dot on the bubble: green
                        // when right, red below when wrong.
                        Imgproc.rectangle(outputMat, ansPoint[0], new Point(ansPoint[0].x + 1, ansPoint[0].y + 1), new Scalar(0, 255, 0, 255), 5);
                    }
                    else
                    {
                        ogrYanlis++;
                        Imgproc.rectangle(outputMat, ansPoint[0], new Point(ansPoint[0].x + 1, ansPoint[0].y + 1), new Scalar(255, 0, 0, 255), 5);
                    }

                }
                else
                { ogrYanlis++; ogrenciCevap += "*";foreach(Point p in ansPoint){ Imgproc.rectangle(outputMat, p, new Point(p.x + 1, p.y + 1), new Scalar(255, 0, 0, 255), 5); } }
                // More than one dark option in a row counts as wrong, adds '*', and puts a red dot
                // on every marked option.
                ansPoint.Clear();
                ansInt.Clear();

            }

            // Results go into the student's own copy of the test; net is set equal to correct, so
            // wrong answers carry no penalty.
            mydata.ogrenci.test.testBolumler.Bolumlerim[0].bolumDogru = ogrDogru;
            mydata.ogrenci.test.testBolumler.Bolumlerim[0].bolumYanlis = ogrYanlis;
            mydata.ogrenci.test.testBolumler.Bolumlerim[0].bolumBos = ogrBosh;
            mydata.ogrenci.test.testBolumler.Bolumlerim[0].bolumNet = ogrDogru;
            mydata.ogrenci.test.testBolumler.Bolumlerim[0].bolumOgrenciCevaplari = ogrenciCevap;
            // Shows the correct, wrong and blank counts on the result panel.
            ogrenciSonuc.text = "\nDoğru: " + ogrDogru + "  -  Yanlış: " + ogrYanlis + "  -  Boş: " + ogrBosh;
            Debug.Log(ogrenciSonuc.text);
            yield return new WaitForSeconds(.1f);
        }


        /// <summary>
        /// Reads the 4-digit student number of the three-point layout: each digit is a column of 10
        /// bubbles for 0 to 9, and the result goes to mydata.ogrenci_no.
        /// </summary>
        IEnumerator ONOOKU_Frs(Mat outputMat)
        {
            List<Point> ansPoint = new List<Point>();
            string cevap = string.Empty;
            string ogrenciCevap = string.Empty;
            string[] a = "0,1,2,3,4,5,6,7,8,9".Split(',');
            Mat cvMat;
            cvMat = new Mat(outputMat.width(), outputMat.height(), 0);
            outputMat.copyTo(cvMat);
            Imgproc.cvtColor(cvMat, cvMat, Imgproc.COLOR_RGBA2GRAY);
            Imgproc.GaussianBlur(cvMat, cvMat, new Size(5, 5), 0, 0);
            int maxValue = 255; int blockSize = 61; int meanOffset = 10;
            Imgproc.adaptiveThreshold(cvMat, cvMat, maxValue, Imgproc.ADAPTIVE_THRESH_MEAN_C, Imgproc.THRESH_BINARY_INV, blockSize, meanOffset);
            // Four digits across, ten values down each column.
            int yatay = 4; int dikey = 10;
            char[] xor = "0123456789".ToCharArray();
            Alan alan = mydata.test.testFMT.ALANLAR[0];
            int sayici = 0;
            // Digit columns start at x = 224 and step 15 pixels; the values start at y = 80 and
            // step 15, so value 9 sits at y = 215.
            double noktaTXT = 224;
            double noktaDikeyTXT = 80;
            int azalt = 0;
            for (int counter = 0; counter < yatay; counter++)
            {
                ansPoint = new List<Point>();
                List<int> ansInt = new List<int>();
                for (int g = 0; g < dikey; g++)
                {
                    int bb = 0;
                    int cc = 0;
                    cc = (int)(noktaDikeyTXT + (g) * 15);
                    // Example: the third digit (azalt 2) is read at x = 254, and its value 7 at y
                    // = 185.
                    bb = (int)(noktaTXT + (azalt) * 15);
                    double[] kokdik111 = cvMat.get(cc, bb + 1);
                    double[] kokdik222 = cvMat.get(cc, bb - 1);

                    double[] kokdik = cvMat.get(cc, bb);
                    double[] k1 = cvMat.get(cc + 1, bb);
                    double[] k2 = cvMat.get(cc - 1, bb);
                    if (kokdik111[0] == 255)
                        sayici++;
                    if (kokdik222[0] == 255)
                        sayici++;
                    if (kokdik[0] == 255)
                        sayici++;
                    if (k1[0] == 255)
                        sayici++;
                    if (k2[0] == 255)
                        sayici++;
                    if (sayici > 3)
                    {
                        ansInt.Add(g);
                        ansPoint.Add(new Point(bb, cc));
                    }
                    sayici = 0;
                }
                azalt++;
                // With four digits azalt only goes up to 4, so this reset is not reached.
                if (azalt == 10)
                {
                    azalt = 0;
                    noktaTXT = 100;
                    noktaDikeyTXT = 80;
                }

                // A blank column adds a space, one mark adds its digit, and several marks add '*';
                // the string always has four characters, such as "0412" or " 41*".
                if (ansPoint.Count == 0)
                {
                    ogrenciCevap += " ";
                }
                else if (ansPoint.Count == 1)
                {
                    ogrenciCevap += xor[ansInt[0]];
                }
                else
                {
                    ogrenciCevap += "*";
                }

                ansPoint.Clear();
                ansInt.Clear();

            }
            // Update reads this right after the coroutine to look up the student.
            mydata.ogrenci_no = ogrenciCevap;
            yield return new WaitForSeconds(.1f);
        }

        /// <summary>
        /// Same check as KeyPoints_Frs with a fourth point at (316, 125); all four must be dark for
        /// secOK to be true, and passing selects sheet type 2.
        /// </summary>
        IEnumerator KeyPoints_Frs33(Mat outputMat, string sayi)
        {
            bool detected = true;
            Mat mmm = new Mat(outputMat.height(), outputMat.width(), CvType.CV_8UC4);
            outputMat.copyTo(mmm);
            int kolonBaslangic = 0;
            int cevap = 0;
            List<OpenCVForUnity.Point> ansPoint = new List<OpenCVForUnity.Point>();
            int secimSayisi = 0;
            int sayici = 0;
            Mat cvMat;
            cvMat = new Mat(rgbaMat.width(), rgbaMat.height(), 0);
            outputMat.copyTo(cvMat);
            Imgproc.cvtColor(cvMat, cvMat, Imgproc.COLOR_RGBA2GRAY);
            int maxValue = 255; int blockSize = 61; int meanOffset = 10;
            Imgproc.adaptiveThreshold(cvMat, cvMat, maxValue, Imgproc.ADAPTIVE_THRESH_MEAN_C, Imgproc.THRESH_BINARY_INV, blockSize, meanOffset);
            // Three points match KeyPoints_Frs; the extra right-edge point sits 15 pixels below
            // the other right-edge one.
            Point[] points = new Point[4];
            points[0] = new Point(4 + 0.5, 60 + 50);
            points[1] = new Point(316 + 0.5, 60 + 50);
            points[2] = new Point(316 + 0.5, 75 + 50);
            points[3] = new Point(200, 222);
            for (int f = 0; f < points.Length; f++)
            {
                int bb = (int)points[f].x;
                int cc = (int)points[f].y;
                double[] kokdik111 = cvMat.get(cc, bb + 1);
                double[] kokdik222 = cvMat.get(cc, bb - 1);

                double[] kokdik = cvMat.get(cc, bb);
                double[] k1 = cvMat.get(cc + 1, bb);
                double[] k2 = cvMat.get(cc - 1, bb);
                if (kokdik111[0] == 255)
                    sayici++;
                if (kokdik222[0] == 255)
                    sayici++;
                if (kokdik[0] == 255)
                    sayici++;
                if (k1[0] == 255)
                    sayici++;
                if (k2[0] == 255)
                    sayici++;

                // More than 3 of the 5 sampled pixels must be white for a point to count as
                // present.
                if (sayici > 3)
                {
                    cevap = f;
                    secimSayisi++;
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
            kolonBaslangic++;
            ansPoint.Clear();
            // Update reads secOK right after starting this coroutine to choose the layout.
            if (detected) { secOK = true; }
            else { secOK = false; }
            yield return new WaitForSeconds(.1f);
        }


        /// <summary>
        /// Type-2 version of the test number reader: 2 columns of 7 bubbles give 14 bits, read
        /// column by column and top to bottom, then parsed as binary and looked up like
        /// TESTNOOKU_Frs.
        /// </summary>
        IEnumerator TESTNOOKU_Frs33(Mat outputMat)
        {
            string result = string.Empty;
            Mat cvMat;
            cvMat = new Mat(rgbaMat.width(), rgbaMat.height(), 0);
            outputMat.copyTo(cvMat);
            Imgproc.cvtColor(cvMat, cvMat, Imgproc.COLOR_RGBA2GRAY);
            Imgproc.GaussianBlur(cvMat, cvMat, new Size(5, 5), 0, 0);
            int maxValue = 255; int blockSize = 61; int meanOffset = 10;
            Imgproc.adaptiveThreshold(cvMat, cvMat, maxValue, Imgproc.ADAPTIVE_THRESH_MEAN_C, Imgproc.THRESH_BINARY_INV, blockSize, meanOffset);
            // Two outer columns with seven bubbles each, so 14 bits in total.
            int soruSayim = 2;
            int secenekSayim = 7;

            int sayici = 0;
            for (int counter = 0; counter < soruSayim; counter++)
            {
                List<Point> ansPoint = new List<Point>();
                for (int g = 0; g < secenekSayim; g++)
                {
                    int bb = 0;
                    int cc = 0;
                    // Rows step 15.8 pixels from y = 42, so the fourth bubble (g 3) is at 42 +
                    // 47.4 = 89.4, cut to 89; the columns are at x = 15 and x = 30.
                    cc = (int)(42 + (g) * 15.8);
                    bb = (int)(15 + (counter) * 15.5);
                    double[] kokdik111 = cvMat.get(cc, bb + 1);
                    double[] kokdik222 = cvMat.get(cc, bb - 1);

                    double[] kokdik = cvMat.get(cc, bb);
                    double[] k1 = cvMat.get(cc + 1, bb);
                    double[] k2 = cvMat.get(cc - 1, bb);
                    if (kokdik111[0] == 255)
                        sayici++;
                    if (kokdik222[0] == 255)
                        sayici++;
                    if (kokdik[0] == 255)
                        sayici++;
                    if (k1[0] == 255)
                        sayici++;
                    if (k2[0] == 255)
                        sayici++;

                    if (sayici > 3)
                    {
                        result += "1";
                    }
                    else { result += "0"; }

                    sayici = 0;
                }


            }
            Debug.Log("Test No:" + result);
            // The 14-bit string is parsed as base 2, and its decimal text becomes the test code.
            string hex2 = Convert.ToInt32(result, 2).ToString();
            mydata.test = dbManager.TestGetir2(hex2);
            yield return new WaitForSeconds(.1f);
        }
        /// <summary>
        /// Type-2 answer reader: same sampling, grading and drawing as CEVAPOKU_Frs, but five
        /// options are read in every row and the rows sit on a different grid.
        /// </summary>
        IEnumerator CEVAPOKU_Frs33(Mat outputMat)
        {
            int ogrDogru = 0;
            int ogrYanlis = 0;
            int ogrBosh = 0;
            char[] gercekCevaplar = mydata.test.testBolumler.Bolumlerim[0].bolumCevapAnahtari_A.ToCharArray();
            string cevap = string.Empty;
            string ogrenciCevap = string.Empty;
            char[] xor = "ABCDE".ToCharArray();
            Mat cvMat;
            cvMat = new Mat(outputMat.width(), outputMat.height(), 0);
            outputMat.copyTo(cvMat);
            Imgproc.cvtColor(cvMat, cvMat, Imgproc.COLOR_RGBA2GRAY);
            Imgproc.GaussianBlur(cvMat, cvMat, new Size(5, 5), 0, 0);
            int maxValue = 255; int blockSize = 61; int meanOffset = 10;
            Imgproc.adaptiveThreshold(cvMat, cvMat, maxValue, Imgproc.ADAPTIVE_THRESH_MEAN_C, Imgproc.THRESH_BINARY_INV, blockSize, meanOffset);
            // Questions come from the key length, but options are fixed at 5 below, whatever
            // KARAKTER's length; a chosen option indexes KARAKTER, so it needs at least five
            // labels.
            int yatay = mydata.test.testBolumler.Bolumlerim[0].bolumCevapAnahtari_A.Length; int dikey = 5;
            Alan alan = mydata.test.testFMT.ALANLAR[0];
            xor = alan.KARAKTER.ToCharArray();
            dikey = 5;
            int sayici = 0;
            double noktaTXT = 58;
            double noktaDikeyTXT = 80;
            // The first block starts at azalt 1, so the first question is read at y = 80 + 15 =
            // 95, and options at x = 58, 73, 88, 103 and 118.
            int azalt = 1;
            for (int counter = 0; counter < yatay; counter++)
            {
                List<Point> ansPoint = new List<Point>();
                List<int> ansInt = new List<int>();
                for (int g = 0; g < dikey; g++)
                {
                    int bb = 0;
                    int cc = 0;
                    cc = (int)(noktaDikeyTXT + azalt * 15);
                    bb = (int)(noktaTXT + (g) * 15);
                    double[] kokdik111 = cvMat.get(cc, bb + 1);
                    double[] kokdik222 = cvMat.get(cc, bb - 1);

                    double[] kokdik = cvMat.get(cc, bb);
                    double[] k1 = cvMat.get(cc + 1, bb);
                    double[] k2 = cvMat.get(cc - 1, bb);
                    if (kokdik111[0] == 255)
                        sayici++;
                    if (kokdik222[0] == 255)
                        sayici++;
                    if (kokdik[0] == 255)
                        sayici++;
                    if (k1[0] == 255)
                        sayici++;
                    if (k2[0] == 255)
                        sayici++;
                    if (sayici > 3)
                    {
                        ansInt.Add(g);
                        ansPoint.Add(new Point(bb, cc));
                    }
                    sayici = 0;
                }
                // The first block holds 9 questions (azalt 1 to 9, y = 95 to 215); the next blocks
                // hold 10 each.
                azalt++;
                //Islemler x noktasindan degil y noktasindan basliyor
                if (azalt == 10)
                {
                    // Moves to the next block: the 10th question is read at (143, 80), and later
                    // rows step down from there.
                    azalt = 0;
                    noktaTXT = 143;
                    noktaDikeyTXT = 80;
                }

                // Counting follows CEVAPOKU_Frs: no mark is blank, one mark is compared with the
                // key, and several marks are wrong with '*'.
                if (ansPoint.Count == 0)
                {
                    ogrenciCevap += " ";
                    ogrBosh++;
                }
                else if (ansPoint.Count == 1)
                {
                    ogrenciCevap += xor[ansInt[0]];
                    if (xor[ansInt[0]] == gercekCevaplar[counter])
                    {
                        ogrDogru++;
                        Imgproc.rectangle(outputMat, ansPoint[0], new Point(ansPoint[0].x + 1, ansPoint[0].y + 1), new Scalar(0, 255, 0, 255), 5);
                    }
                    else
                    {
                        ogrYanlis++;
                        Imgproc.rectangle(outputMat, ansPoint[0], new Point(ansPoint[0].x + 1, ansPoint[0].y + 1), new Scalar(255, 0, 0, 255), 5);
                    }
                }
                else
                { ogrYanlis++; ogrenciCevap += "*"; foreach (Point p in ansPoint) { Imgproc.rectangle(outputMat, p, new Point(p.x + 1, p.y + 1), new Scalar(255, 0, 0, 255), 5); } }
                // Clears the row's lists before the next question.
                ansPoint.Clear();
                ansInt.Clear();

            }

            // Stores the counts and the answer string on the student's own test section; net
            // equals correct.
            mydata.ogrenci.test.testBolumler.Bolumlerim[0].bolumDogru = ogrDogru;
            mydata.ogrenci.test.testBolumler.Bolumlerim[0].bolumYanlis = ogrYanlis;
            mydata.ogrenci.test.testBolumler.Bolumlerim[0].bolumBos = ogrBosh;
            mydata.ogrenci.test.testBolumler.Bolumlerim[0].bolumNet = ogrDogru;
            mydata.ogrenci.test.testBolumler.Bolumlerim[0].bolumOgrenciCevaplari = ogrenciCevap;
            ogrenciSonuc.text = "\nDoğru: " + ogrDogru + "  -  Yanlış: " + ogrYanlis + "  -  Boş: " + ogrBosh;
            Debug.Log(ogrenciSonuc.text);
            yield return new WaitForSeconds(.1f);
        }

        /// <summary>
        /// Type-2 student number reader: four digit columns from x = 225, 15 pixels apart, each
        /// with ten value rows from y = 80.
        /// </summary>
        IEnumerator ONOOKU_Frs33(Mat outputMat)
        {
            List<Point> ansPoint = new List<Point>();
            string cevap = string.Empty;
            string ogrenciCevap = string.Empty;
            string[] a = "0,1,2,3,4,5,6,7,8,9".Split(',');
            Mat cvMat;
            cvMat = new Mat(outputMat.width(), outputMat.height(), 0);
            outputMat.copyTo(cvMat);
            Imgproc.cvtColor(cvMat, cvMat, Imgproc.COLOR_RGBA2GRAY);
            Imgproc.GaussianBlur(cvMat, cvMat, new Size(5, 5), 0, 0);
            int maxValue = 255; int blockSize = 61; int meanOffset = 10;
            Imgproc.adaptiveThreshold(cvMat, cvMat, maxValue, Imgproc.ADAPTIVE_THRESH_MEAN_C, Imgproc.THRESH_BINARY_INV, blockSize, meanOffset);
            int yatay = 4; int dikey = 10;
            char[] xor = "0123456789".ToCharArray();
            Alan alan = mydata.test.testFMT.ALANLAR[0];
            int sayici = 0;
            // Columns fall at x = 225, 240, 255 and 270.
            double noktaTXT = 225;
            double noktaDikeyTXT = 80;
            int azalt = 0;
            for (int counter = 0; counter < yatay; counter++)
            {
                ansPoint = new List<Point>();
                List<int> ansInt = new List<int>();
                for (int g = 0; g < dikey; g++)
                {
                    int bb = 0;
                    int cc = 0;
                    cc = (int)(noktaDikeyTXT + (g) * 15);
                    bb = (int)(noktaTXT + (azalt) * 15);
                    double[] kokdik111 = cvMat.get(cc, bb + 1);
                    double[] kokdik222 = cvMat.get(cc, bb - 1);

                    double[] kokdik = cvMat.get(cc, bb);
                    double[] k1 = cvMat.get(cc + 1, bb);
                    double[] k2 = cvMat.get(cc - 1, bb);
                    if (kokdik111[0] == 255)
                        sayici++;
                    if (kokdik222[0] == 255)
                        sayici++;
                    if (kokdik[0] == 255)
                        sayici++;
                    if (k1[0] == 255)
                        sayici++;
                    if (k2[0] == 255)
                        sayici++;
                    if (sayici > 3)
                    {
                        ansInt.Add(g);
                        ansPoint.Add(new Point(bb, cc));
                    }
                    sayici = 0;
                }
                azalt++;
                // Only matters after ten columns; with four digits azalt stays below 10, so the x
                // start stays at 225.
                if (azalt == 10)
                {
                    azalt = 0;
                    noktaDikeyTXT = 80;
                }
                if (azalt == 0)
                {
                    noktaTXT = 216;
                }

                if (ansPoint.Count == 0)
                {
                    ogrenciCevap += " ";
                }
                else if (ansPoint.Count == 1)
                {
                    ogrenciCevap += xor[ansInt[0]];
                }
                else
                {
                    ogrenciCevap += "*";
                }
                Debug.Log("ogrenci_no =" + ogrenciCevap);

                ansPoint.Clear();
                ansInt.Clear();

            }
            // The four-character number, with spaces or '*' for unclear columns, is what Update
            // uses to look up the student.
            mydata.ogrenci_no = ogrenciCevap;
            yield return new WaitForSeconds(.1f);
        }

        /// <summary>
        /// Grades every section of a formula-driven test. Each section's formula lists field
        /// indices joined by '+'; the read values and bubble points of those fields are joined, and
        /// type-1 sections are then compared with their answer key one question at a time, with
        /// circles drawn on outputMat.
        /// </summary>
        IEnumerator KTT(Mat outputMat)
        {
            foreach (Bolum xcb in mydata.test.testBolumler.Bolumlerim)
            {
                string[] b;
                List<List<Point>> noktalar = new List<List<Point>>();
                // A formula such as "0+2" gives fields 0 and 2; a formula without '+' is one field
                // index.
                if (xcb.bolumCevapFormulu.Contains("+"))
                {
                    b = xcb.bolumCevapFormulu.Split('+');
                }
                else
                {
                    b = new string[1];
                    b[0] = xcb.bolumCevapFormulu;
                }
                for (int i = 0; i < b.Length; i++)
                {
                    try
                    {
                        // A part that is not a number, or an index past the field list, is caught,
                        // and the error is shown in mText without stopping the other parts.
                        int num = int.Parse(b[i]);
                        // Appends to the section's existing answer string, so any text already
                        // there stays in front of the new values.
                        xcb.bolumOgrenciCevaplari += mydata.test.testFMT.ALANLAR[num].OKUNAN_DEGER;
                        noktalar.AddRange(mydata.test.testFMT.ALANLAR[num].points);
                    }
                    catch (System.Exception ex)
                    {
                        mText.text = "Hata 1: " + ex.ToString();
                    }

                }
                // Only type-1 sections are graded here; other types only collect the answers.
                if (xcb.bolumTipi == 1)
                {
                    char[] gercekCevaplar;
                    // Booklet "B" uses key B; any other value uses key A.
                    if (xcb.bolumkitapcikTuru == "B")
                    {
                        gercekCevaplar = xcb.bolumCevapAnahtari_B.ToCharArray();
                    }
                    else
                    {
                        gercekCevaplar = xcb.bolumCevapAnahtari_A.ToCharArray();
                    }

                    char[] ogrCevaplari = xcb.bolumOgrenciCevaplari.ToCharArray();
                    // Walks the key, so the answer string needs at least as many characters as the
                    // key; noktalar[i] holds the bubble points of question i.
                    for (int i = 0; i < gercekCevaplar.Length; i++)
                    {

                        // A space is blank; '*' means several marks and is counted wrong, with
                        // every bubble of that question circled in red.
                        if (ogrCevaplari[i] == ' ')
                        {
                            xcb.bolumBos++;
                        }
                        else if (ogrCevaplari[i] == '*')
                        {
                            xcb.bolumYanlis++;

                            foreach (Point p in noktalar[i])
                            {
                                Imgproc.circle(outputMat, p, circleSize, colorRed, 1);
                            }
                        }
                        else if (gercekCevaplar[i] == ogrCevaplari[i])
                        {
                            // An exact match is correct and is circled in green at the question's
                            // first point.
                            xcb.bolumDogru++;
                            Imgproc.circle(outputMat, noktalar[i][0], circleSize, new Scalar(0, 255, 0, 255), 1);
                        }
                        else if (gercekCevaplar[i] == 'X')
                        {
                            // Key 'X' skips the question, so it counts as neither correct, wrong
                            // nor blank.
                            continue;
                        }
                        else if (gercekCevaplar[i] == 'H')
                        {
                            // Key 'H' accepts any single answer as correct.
                            xcb.bolumDogru++;
                            Imgproc.circle(outputMat, noktalar[i][0], circleSize, new Scalar(0, 255, 0, 255), 1);
                        }
                        else if (gercekCevaplar[i] == 'M' && (ogrCevaplari[i] == 'A' || ogrCevaplari[i] == 'B'))
                        {
                            // Each of these key letters accepts one of two answers: M accepts A or
                            // B, N A or C, P A or D, R A or E, S B or C, T B or D, U B or E, V C
                            // or D, Y C or E, and Z D or E.
                            xcb.bolumDogru++;
                            Imgproc.circle(outputMat, noktalar[i][0], circleSize, new Scalar(0, 255, 0, 255), 1);
                        }
                        else if (gercekCevaplar[i] == 'N' && (ogrCevaplari[i] == 'A' || ogrCevaplari[i] == 'C'))
                        {
                            xcb.bolumDogru++;
                            Imgproc.circle(outputMat, noktalar[i][0], circleSize, new Scalar(0, 255, 0, 255), 1);
                        }
                        else if (gercekCevaplar[i] == 'P' && (ogrCevaplari[i] == 'A' || ogrCevaplari[i] == 'D'))
                        {
                            xcb.bolumDogru++;
                            Imgproc.circle(outputMat, noktalar[i][0], circleSize, new Scalar(0, 255, 0, 255), 1);
                        }
                        else if (gercekCevaplar[i] == 'R' && (ogrCevaplari[i] == 'A' || ogrCevaplari[i] == 'E'))
                        {
                            xcb.bolumDogru++;
                            Imgproc.circle(outputMat, noktalar[i][0], circleSize, new Scalar(0, 255, 0, 255), 1);
                        }
                        else if (gercekCevaplar[i] == 'S' && (ogrCevaplari[i] == 'B' || ogrCevaplari[i] == 'C'))
                        {
                            xcb.bolumDogru++;
                            Imgproc.circle(outputMat, noktalar[i][0], circleSize, new Scalar(0, 255, 0, 255), 1);
                        }
                        else if (gercekCevaplar[i] == 'T' && (ogrCevaplari[i] == 'B' || ogrCevaplari[i] == 'D'))
                        {
                            xcb.bolumDogru++;
                            Imgproc.circle(outputMat, noktalar[i][0], circleSize, new Scalar(0, 255, 0, 255), 1);
                        }
                        else if (gercekCevaplar[i] == 'U' && (ogrCevaplari[i] == 'B' || ogrCevaplari[i] == 'E'))
                        {
                            xcb.bolumDogru++;
                            Imgproc.circle(outputMat, noktalar[i][0], circleSize, new Scalar(0, 255, 0, 255), 1);
                        }
                        else if (gercekCevaplar[i] == 'V' && (ogrCevaplari[i] == 'C' || ogrCevaplari[i] == 'D'))
                        {
                            xcb.bolumDogru++;
                            Imgproc.circle(outputMat, noktalar[i][0], circleSize, new Scalar(0, 255, 0, 255), 1);
                        }
                        else if (gercekCevaplar[i] == 'Y' && (ogrCevaplari[i] == 'C' || ogrCevaplari[i] == 'E'))
                        {
                            xcb.bolumDogru++;
                            Imgproc.circle(outputMat, noktalar[i][0], circleSize, new Scalar(0, 255, 0, 255), 1);
                        }
                        else if (gercekCevaplar[i] == 'Z' && (ogrCevaplari[i] == 'D' || ogrCevaplari[i] == 'E'))
                        {
                            xcb.bolumDogru++;
                            Imgproc.circle(outputMat, noktalar[i][0], circleSize, new Scalar(0, 255, 0, 255), 1);
                        }
                        else
                        {
                            // Any other answer is wrong and is circled in red.
                            xcb.bolumYanlis++;
                            Imgproc.circle(outputMat, noktalar[i][0], circleSize, colorRed, 1);
                        }
                    }
                    // Net equals correct for the section, so wrong answers carry no penalty.
                    xcb.bolumNet = xcb.bolumDogru;
                }

            }
            yield return new WaitForSeconds(2f);
        }
        /// <summary>
        /// Called by Unity when the component is disabled, and directly after a read to freeze the
        /// camera.
        /// </summary>
        void OnDisable()
        {
            webCamTexture.Stop();
        }

        /// <summary>
        /// Goes back to the first scene in the build.
        /// </summary>
        public void OnBackButton()
        {
            Application.LoadLevel(0);
        }
        /// <summary>
        /// Reloads the current scene for the next sheet, then clears the result panel and message
        /// and sets yeniOptik so Start and Update search for a new sheet.
        /// </summary>
        public void OnNewButton()
        {
            Application.LoadLevel(Application.loadedLevel);
            mydata.yeniOptik = true;
            cv.alpha = 0;
            mText.text = string.Empty;
        }
        /// <summary>
        /// Opens the results scene for the test type: YGS and KTT or KTT2 each have a student
        /// scoring scene and a teacher exam list scene. Any other type does nothing; mydata.test
        /// must be set.
        /// </summary>
        public void OnResultButton()
        {
            if (mydata.test.testTipi == "YGS")
            {
                if (mydata.Ogrenci)
                    Application.LoadLevel("YgsPuanlama");
                else
                    Application.LoadLevel("YgsSinavlar");
            }
            else if (mydata.test.testTipi == "KTT" || mydata.test.testTipi == "KTT2")
            {
                if (mydata.Ogrenci)
                    Application.LoadLevel("kttPuanlama");
                else
                    Application.LoadLevel("kttSinavlar");
            }
        }
        /// <summary>
        /// Stops the camera and puts resultImage on the display object.
        /// </summary>
        public void OnChangeCameraButton()
        {
            OnDisable();
            gameObject.GetComponent<Renderer>().material.mainTexture = resultImage;
        }

        /// <summary>
        /// Encodes the texture as PNG and builds a path under the platform's writable data folder
        /// on Android, or the project data folder otherwise, in a Resources subfolder; the path is
        /// returned.
        /// </summary>
        private string saveImage(string name, Texture2D myImage)
        {
            string path = string.Empty;
            byte[] bytes;
            bytes = myImage.EncodeToPNG();

            if (Application.platform == RuntimePlatform.Android)
            {
                path = Application.persistentDataPath + "/Resources/" + name + ".jpg";
            }
            else
            {
                path = Application.dataPath + "/Resources/" + name + ".jpg";
            }

            return path;
        }
        /// <summary>
        /// Hides the info panel and lets clicks pass through it again.
        /// </summary>
        public void bilgiKapat()
        {
            cgBilgi.alpha = 0;
            cgBilgi.blocksRaycasts = false;
        }

        /// <summary>
        /// Detects a read that repeats: the key is all section answer strings joined, and the
        /// method returns true when the last three stored keys all equal it.
        /// </summary>
        public bool kontrol(Test oc)
        {
            string kontrolKey = string.Empty;
            foreach(Bolum b in oc.testBolumler.Bolumlerim)
            {
                kontrolKey += b.bolumOgrenciCevaplari;
            }
            // With fewer than three stored keys no match is possible, so the key is only recorded.
            if (mydata.oncekiSonuclar.Count >= 3)
            {
                // Example: three reads of "AB C" are stored, each returning false; a fourth
                // identical read returns true.
                if (mydata.oncekiSonuclar[mydata.oncekiSonuclar.Count - 1] == kontrolKey && mydata.oncekiSonuclar[mydata.oncekiSonuclar.Count - 2] == kontrolKey&&mydata.oncekiSonuclar[mydata.oncekiSonuclar.Count - 3] == kontrolKey)
                {
                    // A match clears the history without storing the current key, so the count
                    // starts again from zero.
                    mydata.oncekiSonuclar.Clear();
                    return true;
                }
                else
                {
                    mydata.oncekiSonuclar.Add(kontrolKey);
                    return false;
                }
            }
            else
            {
                mydata.oncekiSonuclar.Add(kontrolKey);
                return false;
            }
        }
    }
}
