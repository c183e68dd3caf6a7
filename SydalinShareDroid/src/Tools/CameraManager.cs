/*
 * Runs the back camera through CameraX, showing a live preview and passing frames to an analyzer
 * that reads QR codes. Start asks for the process camera provider, and once it is ready Run binds
 * a preview and an image analysis use case to the given lifecycle owner. Stop only works after Run
 * has bound, because the provider and analysis executor fields are set in BindPreview. QrAnalyser
 * takes each YUV frame's luminance bytes, decodes them with ZXing and hands any non-empty QR text
 * to its callback.
 */
using System;
using AndroidX.Core.Content;
using Android.Content;
using AndroidX.Camera.View;
using AndroidX.Lifecycle;
using Java.Lang;
using AndroidX.Camera.Lifecycle;
using AndroidX.Camera.Core;
using static AndroidX.Camera.Core.ImageAnalysis;
using Google.Common.Util.Concurrent;
using Java.Util.Concurrent;

namespace Sydalin.Share.Droid.Tools
{
    public class CameraManager : Java.Lang.Object, IRunnable
    {
        private readonly Context context;
        private readonly ILifecycleOwner lifeCycleOwner;
        private readonly PreviewView previewView;
        private readonly IAnalyzer analyzer;
        /// <summary>
        /// Set by Start and read by Run, so Run depends on Start having been called first.
        /// </summary>
        IListenableFuture cameraProviderFuture;
        ICamera camera;
        ProcessCameraProvider processCameraProvider;
        /// <summary>
        /// Created in BindPreview; Stop shuts it down after unbinding, so no frames are queued to a
        /// stopped executor.
        /// </summary>
        IExecutorService analysisExecutor;

        public CameraManager(Context context, ILifecycleOwner lifeCycleOwner, PreviewView previewView, IAnalyzer analyzer)
        {
            this.context = context;
            this.lifeCycleOwner = lifeCycleOwner;
            this.previewView = previewView;
            this.analyzer = analyzer;
        }

        public void Start()
        {
            cameraProviderFuture = ProcessCameraProvider.GetInstance(context);
            // The listener is this object, so Run is called on the main thread once the future
            // completes, and the Get in Run then returns without waiting.
            cameraProviderFuture.AddListener(this, ContextCompat.GetMainExecutor(context));
        }

        public void Run()
        {
            var cameraProvider = cameraProviderFuture.Get() as ProcessCameraProvider;
            BindPreview(cameraProvider);
        }

        /// <summary>
        /// Unbinding first stops the preview and analysis before the provider and the analysis
        /// thread are shut down.
        /// </summary>
        public void Stop()
        {
            processCameraProvider.UnbindAll();
            processCameraProvider.Shutdown();
            analysisExecutor.Shutdown();
        }

        void BindPreview(ProcessCameraProvider processCameraProvider)
        {
            var preview = new Preview.Builder().Build();

            var cameraSelector = new CameraSelector.Builder()
                .RequireLensFacing(CameraSelector.LensFacingBack)
                .Build();

            preview.SetSurfaceProvider(previewView.SurfaceProvider);

            // Keep-only-latest drops frames that arrive while the analyzer is busy, keeping just
            // the newest, so a slow decode never builds a backlog.
            var imageAnalysis = new ImageAnalysis.Builder()
                .SetTargetResolution(new Android.Util.Size(720, 1280))
                .SetBackpressureStrategy(ImageAnalysis.StrategyKeepOnlyLatest)
                .Build();

            // A single thread runs Analyze for one frame at a time, so the analyzer's one reader
            // is never used by two frames at once.
            analysisExecutor = Executors.NewSingleThreadExecutor();
            imageAnalysis.SetAnalyzer(analysisExecutor, analyzer);

            this.processCameraProvider = processCameraProvider;
            // Binding to the lifecycle owner lets CameraX start and stop the camera with that
            // owner's lifecycle.
            camera = processCameraProvider.BindToLifecycle(lifeCycleOwner, cameraSelector, imageAnalysis, preview);
        }

        public static bool HasCamera(Context context)
        {
            // Get blocks the calling thread until the provider is ready.
            var cameraProvider = ProcessCameraProvider.GetInstance(context).Get() as ProcessCameraProvider;
            var cameraSelector = new CameraSelector.Builder()
                .RequireLensFacing(CameraSelector.LensFacingBack)
                .Build();

            return cameraProvider.HasCamera(cameraSelector);
        }
    }

    /// <summary>
    /// Decodes QR codes from camera frames and reports the decoded text through onResult.
    /// </summary>
    public class QrAnalyser : Java.Lang.Object, ImageAnalysis.IAnalyzer
    {
        private readonly Action<string> onResult;
        private readonly Google.ZXing.MultiFormatReader reader;

        public QrAnalyser(Action<string> onResult)
        {
            reader = new Google.ZXing.MultiFormatReader();
            // The hints limit decoding to QR codes only, and TryHarder spends more time per frame
            // searching for a code.
            reader.SetHints(new System.Collections.Generic.Dictionary<Google.ZXing.DecodeHintType, object>
            {
                { Google.ZXing.DecodeHintType.PossibleFormats, new Java.Util.ArrayList(new System.Collections.Generic.List<object> { Google.ZXing.BarcodeFormat.QrCode }) },
                { Google.ZXing.DecodeHintType.TryHarder, true }
            });
            this.onResult = onResult;
        }
        public void Analyze(IImageProxy image)
        {
            // Frames in any other format are not decoded, but they still reach Close below.
            if (image.Format == (int)Android.Graphics.ImageFormatType.Yuv420888 || image.Format == (int)Android.Graphics.ImageFormatType.Yuv422888 || image.Format == (int)Android.Graphics.ImageFormatType.Yuv444888)
            {
                // Plane 0 of the YUV formats is the Y (luminance) plane, which is all ZXing needs.
                // Its rows are RowStride bytes apart, of which the first Width are the image.
                var plane = image.GetPlanes()[0];
                var buffer = plane.Buffer;
                byte[] data = new byte[buffer.Remaining()];
                buffer.Get(data, 0, data.Length);
                // The crop starts at 0,0 and covers the whole Width by Height frame, and false
                // means the pixels are not mirrored.
                var source = new Google.ZXing.PlanarYUVLuminanceSource(data, plane.RowStride, image.Height, 0, 0, image.Width, image.Height, false);
                var bitmap = new Google.ZXing.BinaryBitmap(new Google.ZXing.Common.HybridBinarizer(source));

                try
                {
                    // Decode throws when a frame holds no readable code, and the empty catch turns
                    // that into a silent skip of the frame.
                    var result = reader.Decode(bitmap);
                    if (!string.IsNullOrEmpty(result.Text))
                    {
                        // This runs on the analysis thread, once for each frame that decodes, so
                        // the same code held in view fires repeatedly.
                        onResult?.Invoke(result.Text);
                    }
                }
                catch (System.Exception)
                {
                }
            }
            // The image is closed on every path, including failed decodes, because CameraX sends
            // the next frame only after this one is closed.
            image.Close();
        }
    }
}
