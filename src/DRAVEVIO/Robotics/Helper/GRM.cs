using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Taf.Base;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Windows.Forms;

namespace DRAVEVIO.Robotics.Helper
{
    /// <summary>
    /// Helper class for GTPU resources.
    /// </summary>
    internal class GRM
    {
        #region Statics (private)

        /// <summary>
        /// Lock object for the image resource manager.
        /// </summary>
        private static readonly object ObjLock = new object();

        /// <summary>
        /// Image resource manager.
        /// </summary>
        private static TpsResourceManager _rsmImage;

        /// <summary>
        /// Text resource manager.
        /// </summary>
        private static TpsResourceManager _rsmTxt;
        #endregion Statics (private)

        #region Statics (Properties)
        /// <summary>
        /// Image resource manager.
        /// </summary>
        private static TpsResourceManager ImgResourceManager
        {
           get
           {
               lock (ObjLock)
               {
                   // Created lazily under the lock so concurrent callers share one image resource
                   // manager.
                   return _rsmImage ??
                         (_rsmImage = new TpsResourceManager {IgnoreCase = true});
               }
           }
        }
        #endregion Statics (Properties)


        #region Statics (private functions)

        /// <summary>
        /// Get the image resource with the specified name
        /// </summary>
        /// <param name="fileName">The filename of the image.</param>
        /// <returns>The image <see cref="Image"/> or null.</returns>
        private static Image GetRSMImage(string fileName)
        {
            try
            {
                // Load failures are logged and give null instead of throwing, so callers must
                // handle a missing image.
                return (string.IsNullOrEmpty(fileName)) ? null : ImgResourceManager.GetImage(fileName);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException("GRM", "GetImage", ex);
                return null;
            }
        }


        #endregion Statics (private functions)

        #region Statics (public functions)

        /// <summary>
        /// Get the image with the specified file name
        /// </summary>
        /// <param name="fileName">The filename of the image.</param>
        /// <returns>The image <see cref="Image"/> or null.</returns>
        public static Image GetImage(string fileName)
        {
            if (string.IsNullOrEmpty(fileName)) return null;
            
            return GetRSMImage(fileName);
        }


        /// <summary>
        /// Creates a text resource manager
        /// </summary>
        /// <param name="mainProjectName">mainproject name</param>
        public static void CreateTextResourceManager(string mainProjectName)
        {
            // Only the first call creates the manager, and later project names are ignored; it
            // loads the strings from the "<name>Texts.dll" assembly.
            if (_rsmTxt == null)
            {
                _rsmTxt = new TpsResourceManager(string.Format("{0}.strings", mainProjectName), 
                                TafAssembly.Load(String.Format("{0}Texts.dll", mainProjectName)))
                                {IgnoreCase = true};
            }

        }

        /// <summary>
        /// Gets a string.
        /// </summary>
        /// <param name="stringId">stringId</param>
        /// <returns>A string</returns>
        public static string  GetString(string stringId)
        { 
            // Before CreateTextResourceManager runs, every lookup returns an empty string.
            return _rsmTxt != null ? _rsmTxt.GetString(stringId) : string.Empty;
        }

        /// <summary>
        /// Grayscales a bitmap.
        /// </summary>
        /// <param name="bitmap">bitmap</param>
        /// <returns>The color image transformed to black/white</returns>
        public static Image BitMapGrayScaling( Image bitmap)
        {
            
            // Works on a copy, so the input image is left unchanged; the caller owns the returned
            // bitmap.
            Bitmap grayScale = new Bitmap(bitmap);

            
            // The lock requests 32 bits per pixel, so each pixel is 4 bytes in blue, green, red
            // order and the loop steps by 4.
            BitmapData bitmapData = grayScale.LockBits(new Rectangle(0, 0, grayScale.Width, grayScale.Height),
            ImageLockMode.ReadWrite, PixelFormat.Format32bppRgb);

            IntPtr intPointer = bitmapData.Scan0;
            
            int size = bitmapData.Stride * grayScale.Height;
            byte[] rgb = new byte[size];
            
            System.Runtime.InteropServices.Marshal.Copy(intPointer, rgb, 0, size);

            for (int i = 0; i < size; i += 4)
            {
                byte blue = rgb[i];
                byte green = rgb[i + 1];
                byte red = rgb[i + 2];
                // Weights 77+151+28 sum to 256, so dividing by 256 keeps the result in 0 to 255,
                // e.g. pure white gives (255*256)/256 = 255.
                byte grayValue = (byte)((red * 77 + green * 151 + blue * 28) / 256);
                // The fourth byte of each pixel is left as it is.
                rgb[i] = rgb[i + 1] = rgb[i + 2] = grayValue;
            }

            System.Runtime.InteropServices.Marshal.Copy(rgb, 0, intPointer, size);
            
            grayScale.UnlockBits(bitmapData);

            return grayScale;
        }

      /// <summary>
      /// Combine two BitMaps.
      /// </summary>
      /// <param name="background">background</param>
      /// <param name="foreground">foreground</param>
      /// <returns>Combined Bitmap</returns>
      public static Image CombineBitMap(Image background, Image foreground)
      {
         return CombineBitMap(background, foreground, new Size(foreground.Width, foreground.Height));
      }

      /// <summary>
        /// Combine two BitMaps.
        /// </summary>
        /// <param name="background">background</param>
        /// <param name="foreground">foreground "IN"</param>
        /// <param name="foreGroundSize">The foreground Size</param>
        /// <returns>Combined Bitmap</returns>
        public static Image CombineBitMap(Image background, Image foreground, Size foreGroundSize)
        {
            Bitmap bm = new Bitmap(background);

            var ia = new ImageAttributes();
            try
            {
                // Pure white in the foreground is made transparent so the background shows
                // through.
                ia.SetColorKey(Color.White, Color.White);

                //calculate image position
                var pos = new Rectangle
                               {
                                   Size = foreGroundSize,
                                   X = (background.Width - foreGroundSize.Width) / 2,
                                   Y = (background.Height - foreGroundSize.Height) / 2
                               };

                var rect = pos;

                using (Graphics gr = Graphics.FromImage(bm))
                {
                    gr.DrawImage(foreground, rect, 0, 0, foreground.Width, foreground.Height, GraphicsUnit.Pixel, ia);
                    return bm;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException("GRM", "CombineBitMap", ex);
                // On failure the unchanged background is returned instead of the combined copy.
                return background;
            }
            finally
            {
                ia.Dispose();
            }
        }

        /// <summary>
        /// resizes a bitMap.
        /// </summary>
        /// <param name="width">The Width</param>
        /// <param name="height">The Height</param>
        /// <param name="bitMap">bitMap</param>
        /// <returns>Resized bitMap</returns>
        public static Image ResizeBitMap(int width, int height, Image bitMap)
        {
            var bm = new Bitmap(width, height);            
            
            var ia = new ImageAttributes();
            try
            {
               Rectangle rect = new Rectangle(0, 0, width,height);

               using (Graphics gr = Graphics.FromImage(bm))
               {
                  gr.DrawImage(bitMap, rect, 0, 0, bitMap.Width, bitMap.Height, GraphicsUnit.Pixel, ia);
                  return bm;
               }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException("GRM", "ResizeBitMap", ex);
                // On failure the original image is returned at its own size, not the requested
                // size.
                return bitMap;
            }
            finally
            {
                ia.Dispose();
            }
        }


        /// <summary>
        /// Make the image transparent
        /// </summary>
        /// <param name="bitMap">bitMap</param>
        /// <param name="transColor">transColor - the color to be made transparent</param>
        /// <returns>Image</returns>
        public static Image MakeImageTransparent(Image bitMap, Color transColor)
        {
            return MakeImageTransparent(bitMap, transColor, bitMap.Width, bitMap.Height);
        }


        /// <summary>
        /// Make the image transparent
        /// </summary>
        /// <param name="bitMap">bitMap</param>
        /// <param name="transColor">transColor - the color to be made transparent</param>
        /// <param name="newWidth">The new width</param>
        /// <param name="newHeight">the new height</param>
        /// <returns>Image</returns>
        public static Image MakeImageTransparent(Image bitMap, Color transColor, int newWidth, int newHeight)
        {
            //asign the color for transparetn
            var ia = new ImageAttributes();
            Bitmap bm = new Bitmap(newWidth, newHeight);
            try
            {
                // Pixels of exactly transColor become transparent while the image is scaled to the
                // new size.
                ia.SetColorKey(transColor, transColor);

                //Get coordinated to draw
                Rectangle rect = new Rectangle(0, 0, newWidth, newHeight);

                using (Graphics gr = Graphics.FromImage(bm))
                {
                    gr.DrawImage(bitMap, rect, 0, 0, bitMap.Width, bitMap.Height, GraphicsUnit.Pixel, ia);
                    return bm;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException("GRM", "MakeImageTransparent", ex);
                return bitMap;
            }
            finally
            {
                ia.Dispose();
            }
        }

        #endregion Statics (public functions)
    

        #region Methods (public)

        /// <summary>
        /// Show an error dialog
        /// </summary>
        /// <param name="owner">Owner window for the dialog. </param>
        /// <param name="exception">The <see cref="Exception"/> that directed the Error dialog. </param>
        public static void ShowErrorDialog(Control owner, Exception exception)
        {
            ShowErrorDialog(owner, String.Empty, string.Empty, exception);
        }

        /// <summary>
        /// Show an error dialog
        /// </summary>
        /// <param name="owner">Owner window for the dialog. </param>
        /// <param name="exception">The <see cref="Exception"/> that directed the Error dialog. </param>
        /// <param name="ignoreLocation">ignore location</param>
        public static void ShowErrorDialog(Control owner, Exception exception, bool ignoreLocation)
        {
            ShowErrorDialog(owner, String.Empty, string.Empty, exception, ignoreLocation);
        }

        /// <summary>
        /// Show an error dialog
        /// </summary>
        /// <param name="owner">Owner window for the dialog. </param>
        /// <param name="text">Text that will be added above the exceptions text</param>
        /// <param name="exception">The exception that directed the Error dialog. </param>
        public static void ShowErrorDialog(Control owner, string text, Exception exception)
        {
            ShowErrorDialog(owner, text, String.Empty, exception, false);
        }

        /// <summary>
        /// Show an error dialog
        /// </summary>
        /// <param name="owner">Owner window for the dialog. </param>
        /// <param name="text">Text that will be added above the exceptions text</param>
        /// <param name="exception">The exception that directed the Error dialog. </param>
        /// <param name="ignoreLocation">ignore location</param>
        public static void ShowErrorDialog(Control owner, string text, Exception exception, bool ignoreLocation)
        {
            ShowErrorDialog(owner, text, String.Empty, exception, ignoreLocation);
        }

        /// <summary>
        /// Show an error dialog
        /// </summary>
        /// <param name="owner">Owner window for the dialog. </param>
        /// <param name="text">Text that will be added above the exceptions text</param>
        /// <param name="caption">Caption of the message box</param>
        /// <param name="exception"> rThe exception that directed the Error dialog. </param>
        public static void ShowErrorDialog(Control owner, string text, string caption, Exception exception)
        {
            ShowErrorDialog(owner, text, caption, exception, false);
        }

        /// <summary>
        /// Show an error dialog
        /// </summary>
        /// <param name="owner">Owner window for the dialog. </param>
        /// <param name="text">Text that will be added above the exceptions text</param>
        /// <param name="caption">Caption of the message box</param>
        /// <param name="exception"> rThe exception that directed the Error dialog. </param>
        /// <param name="ignoreLocation">ignore location</param>
        public static void ShowErrorDialog(Control owner, string text, string caption, Exception exception, bool ignoreLocation)
        {
            // A null exception shows no dialog and is not logged.
            if (exception == null)
                return;

            // The exception is logged before the dialog is shown, whichever message format
            // follows.
            ExceptionHandler.HandleException(owner, text, exception);

            if (text != string.Empty)
            {
                // A blank line separates the caller's text from the exception text.
                text += "\r\n\r\n";
            }
            
            if (!ignoreLocation && (exception is InternalException))
            {
                var sdkException = (InternalException)exception;
                // The exception type name is removed from the extended information so the dialog
                // shows only the details.
                string extendedErrorInformation = sdkException.ExtendedErrorInformation.Replace("DRAVEVIO.Robotics.InternalException", "").Trim();
                GTPUMessageBox.Show(owner, null, string.Format("{0}{1}\r\n\r\n{2}", text,
                                    sdkException.Message, extendedErrorInformation), caption, null);
            }
            else if (exception.InnerException != null && exception.Message != exception.InnerException.Message)
                {
                   GTPUMessageBox.Show(owner, null, string.Format("{0}{1}\r\n\r\n{2}", text, 
                                       exception.Message, exception.InnerException.Message), caption, null);
                }
                else
                {
                    GTPUMessageBox.Show(owner, null, string.Format("{0}{1}", text, 
                                        exception.Message), caption, null);
                }

        }
        #endregion Methods (public)
    }
}
