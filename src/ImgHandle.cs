/*
 * Turns one image file into one or more JPEG files using System.Drawing. CutAndCompress drives the
 * work. It scales the source with GetThumbnail in auto mode (620 pixels wide) or with
 * GetThumbnails at the caller's width. If the result is at least 1.5 times taller than wide, it
 * slices it into horizontal strips with Cut; otherwise it saves the image whole. Files are named
 * "<index>(cut).jpg" counting up from the caller's index, and a CutretunClass carries back the
 * paths, the last index used and whether slicing happened. SaveImageForSpecifiedQuality separately
 * writes any image as JPEG at a chosen quality.
 */
using System;
using System.Text;
using System.Drawing;

namespace ImgDownMethod
{
    public class ImgHandle
    {
     
        #region 剪切图片
        /// <summary>
        /// 剪切图片
        /// </summary>
        /// <param name="b">Bitmap对象</param>
        /// <param name="StartX">开始截取x坐标</param>
        /// <param name="StartY">开始截取y坐标</param>
        /// <param name="iWidth">宽度</param>
        /// <param name="iHeight">高度</param>
        /// <returns></returns>
        public static Bitmap Cut(Bitmap b, int StartX, int StartY, int iWidth, int iHeight)
        {
            if (b == null)
            {
                return null;
            }

            int w = b.Width;
            int h = b.Height;

            // A start point at or beyond the right or bottom edge gives null, but a request that
            // runs past an edge is clamped instead. For example, on a 620x1000 image, StartY=900
            // with iHeight=300 yields a strip 100 pixels tall.
            if (StartX >= w || StartY >= h)
            {
                return null;
            }

            if (StartX + iWidth > w)
            {
                iWidth = w - StartX;
            }

            if (StartY + iHeight > h)
            {
                iHeight = h - StartY;
            }

            try
            {
                // Any failure here, such as a zero or negative size making the Bitmap constructor
                // throw, is returned as null rather than thrown.
                Bitmap bmpOut = new Bitmap(iWidth, iHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

                Graphics g = Graphics.FromImage(bmpOut);
              
                g.DrawImage(b, new Rectangle(0, 0, iWidth, iHeight), new Rectangle(StartX, StartY, iWidth, iHeight), GraphicsUnit.Pixel);
                g.Dispose();

                return bmpOut;
            }
            catch
            {
                return null;
            }
        }
        #endregion

        #region 剪切压缩图片
        /// <summary>
        /// 剪切压缩图片
        /// </summary>
        /// <param name="imgpaht">原图片目录</param>
        /// <param name="ii">图片索引</param>
        /// <param name="savapath">保存路径</param>
        /// <param name="IsCut">是否剪切</param>
        /// <param name="AutoCut">是否自动剪切</param>
        /// <param name="ThumbnailWidth">宽度</param>
        /// <param name="CutHeight">长高度</param>
        /// <returns></returns>
        public static CutretunClass CutAndCompress(string imgpaht, int ii, string savapath, bool IsCut, bool AutoCut,int ThumbnailWidth,int CutHeight)
        {
            CutretunClass cutretun = new CutretunClass(ii);
            if (!IsCut)
            {
                cutretun.IsCutstate = false; return cutretun;
            }
            Bitmap copyImg = null;
            try
            {
                if (!System.IO.Directory.Exists(savapath)) System.IO.Directory.CreateDirectory(savapath);
                // Auto mode scales to 620 pixels wide with a derived height and never enlarges.
                // Manual mode scales to ThumbnailWidth and enlarges narrower images too.
                if (AutoCut)
                    copyImg = GetThumbnail(imgpaht, 0, 620);
                else
                    copyImg = GetThumbnails(imgpaht, ThumbnailWidth, 10);

                // Only images at least 1.5 times taller than wide are sliced; the double division
                // keeps the ratio from being truncated to a whole number.
                if ((double)copyImg.Height / copyImg.Width >= 1.5)
                {
                    if (AutoCut)
                    {
                        // The strip count is height divided by width, rounded up, and the height
                        // is then split evenly with the last strip taking the remainder. For a
                        // 620x1300 image, 1300/620 is 2 with remainder 60, so there are 3 strips
                        // of 433, 433 and 434 pixels.
                        int ysh = copyImg.Height % copyImg.Width;
                        int ysy = copyImg.Height / copyImg.Width;
                        if (ysh > 0) ysy += 1;
                        int my_height = copyImg.Height / ysy;
                        cutretun.SavaImgPath = new string[ysy];
                        #region
                        for (int i = 0; i < ysy; i++)
                        {
                            Bitmap bitmap = Cut(copyImg, 0, i * my_height, copyImg.Width, i == ysy - 1 ? copyImg.Height - i * my_height : my_height);
                            bitmap.Save(savapath + "\\" + (ii + i) + "(cut).jpg", System.Drawing.Imaging.ImageFormat.Jpeg);
                            bitmap.Dispose();
                            cutretun.I = ii + i;
                            cutretun.SavaImgPath[i] = savapath + "\\" + (ii + i) + "(cut).jpg";

                        }
                        #endregion
                    }
                    else
                    {
                        // Manual mode uses strips of a fixed CutHeight, with the count rounded up,
                        // and Cut clamps the last strip. A height of 2500 with CutHeight 1000
                        // gives 3 files, the last one 500 pixels tall. A CutHeight of 0 throws and
                        // lands in the catch.
                        int u = copyImg.Height / CutHeight;
                        int s = copyImg.Height % CutHeight;
                        if (s > 0) u += 1;
                        cutretun.SavaImgPath = new string[u];
                        #region
                        for (int i = 0; i < u; i++)
                        {
                            Bitmap bitmap = Cut(copyImg, 0, i * CutHeight, copyImg.Width, CutHeight);
                            bitmap.Save(savapath + "\\" + (ii + i) + "(cut).jpg", System.Drawing.Imaging.ImageFormat.Jpeg);
                            bitmap.Dispose();
                            cutretun.I = ii + i;
                            cutretun.SavaImgPath[i] = savapath + "\\" + (ii + i) + "(cut).jpg";

                        }
                        #endregion
                    }
                    copyImg.Dispose();
                    cutretun.IsCutstate = true;
                }
                else
                {

                    // An image that is not tall enough is saved whole under index ii. Here
                    // IsCutstate false means the image was not sliced, not that saving failed.
                    copyImg.Save(savapath + "\\" + ii + "(cut).jpg", System.Drawing.Imaging.ImageFormat.Jpeg);
                    copyImg.Dispose();
                    cutretun.SavaImgPath = new string[1];
                    cutretun.SavaImgPath[0] = savapath + "\\" + ii + "(cut).jpg";
                    cutretun.IsCutstate = false;
                }
                return cutretun;
            }
            catch
            {
                // Any failure ends here, including a missing source file or a null strip from Cut.
                // SavaImgPath may then hold an array sized for every strip with only the saved
                // entries filled.
                if (copyImg != null) copyImg.Dispose();
                cutretun.IsCutstate = false;
                return cutretun;
            }
        }
        #endregion

        #region 生成缩略图
        /// <summary>
        /// 生成缩略图
        /// </summary>
        /// <param name="imgfilename">原图片目录</param>
        /// <param name="destHeight">高度</param>
        /// <param name="destWidth">宽度</param>
        /// <returns></returns>
        public static Bitmap GetThumbnail(string imgfilename,  int destHeight, int destWidth)
        {
            Bitmap myimg = new Bitmap(imgfilename);
            // An image no wider than destWidth is returned unscaled. Copying it into a new Bitmap
            // and disposing the original releases the source file.
            if (myimg.Width <= destWidth)
            {
                Bitmap mynew = new Bitmap(myimg);
                myimg.Dispose();
                return mynew;
            }
            // A destHeight of 0 keeps the aspect ratio: the scale factor is width/destWidth, and
            // the height is divided by it, never going below 1. A 1240x2000 image with destWidth
            // 620 gives a factor of 2 and a destHeight of 1000.
            if (destHeight == 0)
            {
                double temp = (double)myimg.Width / destWidth;
                if (myimg.Height > temp)
                {
                    destHeight = (int)(myimg.Height / temp);
                }
                else { destHeight = 1; }
            }

            int sW = 0, sH = 0;
            // 按比例缩放
            int sWidth = myimg.Width;//未缩尺时图片宽度
            int sHeight = myimg.Height;//未缩尺时图片高度
            if (sHeight > destHeight || sWidth > destWidth)
            {
                if ((sWidth * destHeight) > (sHeight * destWidth))//根据长宽像素比例做出相应的缩尺，以确定宽度为基准.如果以高度为基准的话，绝大部分可能会出现宽度超出预定宽度的情况
                {
                    sW = destWidth;//缩出图片宽度静态值
                    sH = (destWidth * sHeight) / sWidth;//缩出图片高度静态值
                }
                else { sH = destHeight; sW = (sWidth * destHeight) / sHeight; }
            }
            else
            {
                sW = sWidth; sH = sHeight;
            }


            // The canvas always has the requested size, and the scaled image is drawn centred on
            // it, leaving transparent margins when the aspect ratios differ.
            Bitmap outBmp = new Bitmap(destWidth, destHeight);//以缩尺为后的图片宽高值作为位图新的宽高值
            Graphics g = Graphics.FromImage(outBmp);
            g.Clear(Color.Transparent);
            // 设置畸变
            g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g.DrawImage(myimg, new Rectangle((destWidth - sW) / 2, (destHeight - sH) / 2, sW, sH), 0, 0, myimg.Width, myimg.Height, GraphicsUnit.Pixel);
            g.Dispose();

            myimg.Dispose();
            return outBmp;
        }


        #endregion

        /// <summary>
        /// Scales to the given width with a proportional height, enlarging narrower images as well.
        /// For an 800x2400 source at width 620, height is 1860, and the portrait branch gives
        /// newWidth 800*1860/2400 = 620, so the image fills the canvas up to integer rounding.
        /// </summary>
        public static Bitmap GetThumbnails(string thumbnailImagePath, int width, int imageQualityValue)
        {
            System.Drawing.Image thumbnailImage = System.Drawing.Image.FromFile(thumbnailImagePath);
            int height = (int)(thumbnailImage.Height * ((double)width / thumbnailImage.Width));
            int newWidth = width;
            int newHeight = height;
            if (thumbnailImage.Width > thumbnailImage.Height) //横向图片，按宽度缩放
            {
                newHeight = thumbnailImage.Height * width / thumbnailImage.Width;
            }
            else //纵向图片，按高度缩放
            {
                newWidth = thumbnailImage.Width * height / thumbnailImage.Height;
            }
            Bitmap previewImage = new Bitmap(width, height);
            Graphics graphicsHandle = System.Drawing.Graphics.FromImage(previewImage);
            graphicsHandle.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
            graphicsHandle.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            graphicsHandle.DrawImage(thumbnailImage, new Rectangle((width - newWidth) / 2, (height - newHeight) / 2, newWidth, newHeight), 0, 0, thumbnailImage.Width, thumbnailImage.Height, GraphicsUnit.Pixel);
            thumbnailImage.Dispose();
          
            try
            {

                graphicsHandle.Dispose();
                return previewImage;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Sets the Quality encoder parameter to imageQualityValue and returns false instead of
        /// throwing on any failure.
        /// </summary>
        public static bool SaveImageForSpecifiedQuality(System.Drawing.Image sourceImage, string savePath, int imageQualityValue)
        {
            System.Drawing.Imaging.EncoderParameters encoderPara = new System.Drawing.Imaging.EncoderParameters();
            System.Drawing.Imaging.EncoderParameter encoderParam = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, imageQualityValue);
            encoderPara.Param[0] = encoderParam;
            try
            {
                //获取系统编码类型数组,包含了jpg,bmp,png,gif,tiff
                System.Drawing.Imaging.ImageCodecInfo[] arrayICI = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();
                System.Drawing.Imaging.ImageCodecInfo jpegICIinfo = null;
                // Encoders are matched by their FormatDescription text. If none reads "JPEG",
                // jpegICIinfo stays null, the Save call fails, and the catch returns false.
                for (int x = 0; x < arrayICI.Length; x++)
                {
                    if (arrayICI[x].FormatDescription.Equals("JPEG"))
                    {
                        jpegICIinfo = arrayICI[x];
                        break;
                    }
                }
                sourceImage.Save(savePath, jpegICIinfo, encoderPara);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }

    public class CutretunClass
    {
        public CutretunClass(int i)
        { this.I = i; }
        private int i = 0;
        public int I
        {
            get { return i; }
            set { i = value; }
        }
        private string[] savaimgpath = new string[0];

        public string[] SavaImgPath
        {
            get { return savaimgpath; }
            set { savaimgpath = value; }
        }
        private bool iscutstate = false;

        public bool IsCutstate
        {
            get { return iscutstate; }
            set { iscutstate = value; }
        }

    }
}
