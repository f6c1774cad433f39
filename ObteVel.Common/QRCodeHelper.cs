/*
 * Turns text into QR code bitmaps with the ThoughtWorks encoder, can stamp one or two images onto
 * their centre, and writes the result as a PNG under a storage folder. Each Create_CodeImages
 * overload first calls DeleteDir to clear old dated subfolders, then encodes, then passes the
 * bitmap to SaveImg, which builds a dated name when none is given and returns the name relative to
 * the folder. CombinImage draws onto the image it is given and returns that same object, so
 * chained calls stack overlays on one bitmap. The two entry points report every failure as an
 * empty string instead of throwing.
 */
using System;
using System.IO;
using System.Drawing;
using ThoughtWorks.QRCode.Codec;
using System.Web;

namespace ObteVel.Common
{
    /// <summary>
    /// 二维码生成类
    /// </summary>
   public class QRCodeHelper
    {
        /// <summary>
        /// 生成二维码不带LOGO
        /// </summary>
        /// <param name="codeNumber">二维码内容</param>
        /// <param name="savePath">文件存储路径</param>
        /// <param name="imgSize">文件尺寸</param>
        /// <param name="imgName">图片名称</param>
        /// <returns>保存的图片名称，失败时为空字符串</returns>
        public static string Create_CodeImages(string codeNumber, string savePath, int imgSize, string imgName)
        {
            try
            {
                // Only this overload sets up logging; the logo overload goes straight to cleanup.
                LogHelper.Log4NetInit();
                //删除过期的文件
                DeleteDir(savePath);
                Bitmap imgCode;
                imgCode = Create_ImgCode(codeNumber, imgSize);
                return SaveImg(savePath, imgCode, imgName);
            }
            catch (Exception )
            {
                // Cleanup, encoding and saving failures all end here, so callers must test for an
                // empty result rather than catch an exception.
                return string.Empty;
            }

        }
        /// <summary>
        /// 生成二维码带LOGO
        /// </summary>
        /// <param name="codeNumber">二维码内容</param>
        /// <param name="savePath">存储文件路径</param>
        /// <param name="imgSize">文件尺寸</param>
        /// <param name="destImg">叠加到二维码上的第一张图片路径</param>
        /// <param name="destImgWidth">第一张图片宽度</param>
        /// <param name="destImgHeight">第一张图片高度</param>
        /// <param name="destImg1">叠加到最上面的图片路径</param>
        /// <param name="destImgWidth1">上面的图片宽度</param>
        /// <param name="destImgHeight1">上面的图片高度</param>
        /// <param name="imgName">图片名称</param>
        /// <returns>保存的图片名称，失败时为空字符串</returns>
        public static string Create_CodeImages(string codeNumber, string savePath, int imgSize, string destImg, int destImgWidth, int destImgHeight, string destImg1, int destImgWidth1, int destImgHeight1, string imgName)
        {
            try
            {
                //删除过期的文件
                DeleteDir(savePath);
                // Cleanup has already run, so today's folder survives for the SaveImg call below.
                Bitmap imgCode = Create_ImgCode(codeNumber, imgSize);
                // The first overlay is painted onto imgCode itself, and the same object comes
                // back, so imgBack and imgCode refer to one bitmap.
                Image imgBack = CombinImage(imgCode, destImg, destImgWidth, destImgHeight);//图片叠加起来
                // The second image is centred on the same point as the first and painted after it,
                // so a larger one hides the first completely.
                imgBack = CombinImage(imgBack, destImg1, destImgWidth1, destImgHeight1);//叠加头像logo image
                // The cast holds because CombinImage returns the Bitmap it was given.
                return SaveImg(savePath, (Bitmap)imgBack, imgName);
            }
            catch (Exception )
            {
                return string.Empty;
            }

        }

        /// <summary>
        /// 删除老文件
        /// </summary>
        /// <param name="aimPath">文件存储路径</param>
        public static void DeleteDir(string aimPath)
        {
            try
            {
                // A missing folder is skipped quietly; SaveImg creates it later.
                if (Directory.Exists(aimPath))
                {
                    // A trailing separator lets the path of each subfolder be built below by plain
                    // concatenation.
                    if (aimPath[aimPath.Length - 1] != Path.DirectorySeparatorChar)
                    {
                        aimPath += Path.DirectorySeparatorChar;
                    }

                    //获取文件夹下所有的文件夹列表
                    string[] dirs = Directory.GetDirectories(aimPath);
                    int i = 0;
                    while (dirs.Length > i)
                    {
                        string dir = dirs[i++];
                        // Only subfolders whose path contains today's yyyy-MM-dd text, the form
                        // SaveImg uses, are kept. Every other subfolder is deleted with its
                        // contents, even one whose name is not a date. Files lying directly in the
                        // folder stay.
                        if (dir.Contains(DateTime.Now.ToString("yyyy-MM-dd")))
                        {
                            continue;//如果是当天的日期 则继续循环
                        }
                        //删除不是当天的所有文件夹
                        Directory.Delete(aimPath + Path.GetFileName(dir), true);
                    }
                }

            }
            catch (Exception ex)
            {
                // The rethrown error reaches the caller's catch, which turns it into an empty
                // result.
                throw ex;
            }
        }
        /// <summary>
        /// 生成二维码图片
        /// </summary>
        /// <param name="codeNumber">二维码内容</param>
        /// <param name="size">二维码像素大小</param>
        /// <returns>二维码图片</returns>
        public static Bitmap Create_ImgCode(string codeNumber, int size)
        {
            QRCodeEncoder qrCodeEncoder;
            // QRCodeScale is set from size as the pixels per module, so the final image width
            // depends on both this value and the version the encoder picks.
            qrCodeEncoder = new QRCodeEncoder();
            //设置二维码编码模式
            qrCodeEncoder.QRCodeEncodeMode = QRCodeEncoder.ENCODE_MODE.BYTE;//使用字节方式进行编码
            //设置二维码像素大小
            qrCodeEncoder.QRCodeScale = size;
            qrCodeEncoder.QRCodeErrorCorrect = QRCodeEncoder.ERROR_CORRECTION.M;//设置二维码错误修正级别(可设置为L/M/Q/H)
            qrCodeEncoder.QRCodeVersion = 0;//设置二维码版本（0为自适应方式）
            // The bitmap comes back unsaved; the caller decides whether to overlay or store it.
            return qrCodeEncoder.Encode(codeNumber);


        }

        /// <summary>
        /// 将图片保存到服务器
        /// </summary>
        /// <param name="strPath">存储文件路径</param>
        /// <param name="img">要保存的图片</param>
        /// <param name="imgName">图片名称，为空时自动生成</param>
        /// <returns>图片名称</returns>
        public static string SaveImg(string strPath, Bitmap img, string imgName)
        {
            string path = string.Empty;

            path = strPath;
            // The base folder is created on demand, so a first run needs no setup.
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            #region 没有随机参数
            // A name is generated only when none is given. A given name is used as it is, relative
            // to strPath, and any folders inside it must already exist.
            if (string.IsNullOrWhiteSpace(imgName))
            {
                Random r = new Random();
                // Next(0, 999) gives 0 to 998, padded to three digits, so 7 becomes "007" and the
                // three parts always add nine characters.
                string r1 = r.Next(0, 999).ToString().PadLeft(3, '0');
                DateTime timeNow = DateTime.Now;
                r = new Random(timeNow.Millisecond);
                string r2 = r.Next(0, 999).ToString().PadLeft(3, '0');
                timeNow = DateTime.Now;
                r = new Random(timeNow.Millisecond);
                int randNum = r.Next(0, 999);
                string r3 = randNum.ToString().PadLeft(3, '0');
                // The name starts with today's date folder, so DeleteDir keeps the file until the
                // date changes.
                imgName = string.Concat(new string[] { DateTime.Now.ToString("yyyy-MM-dd"), "/", DateTime.Now.ToString("yyyy-MM-dd-hh-mm-ss"), r1, r2, r3, ".png" });

                // The dated subfolder must exist before the save, because Save does not create
                // directories.
                if (!Directory.Exists(path + DateTime.Now.ToString("yyyy-MM-dd")))
                {
                    Directory.CreateDirectory(path + DateTime.Now.ToString("yyyy-MM-dd"));
                }
            }
            #endregion
            // The path is joined without a separator, so strPath must end with one.
            img.Save(path + imgName, System.Drawing.Imaging.ImageFormat.Png);
            return imgName;


        }

        /// <summary>
        /// 给二维码图片添加Logo图片
        /// imgBack为底片，img是要叠加的图片
        /// </summary>
        public static Image CombinImage(Image imgBack, string destImg, int destImgWidth, int destImgHeight)
        {

            Image img = null;

            //从文件加载图片
            img = Image.FromFile(destImg);
            // The overlay is rescaled only when its size differs from the requested size.
            // KiResizeImage can return null, and the width read below would then fail.
            if (img.Height != destImgHeight || img.Width != destImgWidth)
            {
                img = KiResizeImage(img, destImgWidth, destImgHeight, 0);
            }

            int imgBackWidth = imgBack.Width;//底片的宽度
            int imgBackHeight = imgBack.Height;//底片的高度
            int imgWidth = img.Width;//要叠加的图片的宽度
            int imgHeight = img.Height;//要叠加的图片的高度
            Graphics g = Graphics.FromImage(imgBack);
            // The background is drawn onto itself first, before the overlay is added on top.
            g.DrawImage(imgBack, 0, 0, imgBack.Width, imgBack.Height);//这里的底片设置很重要，不能把底片设置成z透明的
            // Centring uses integer division. For a 300-pixel background and a 61-pixel logo, 150
            // - 30 puts the logo at 120.
            g.DrawImage(img, imgBackWidth / 2 - imgWidth / 2, imgBackHeight / 2 - imgHeight / 2, imgWidth, imgHeight);

            GC.Collect();
            // The caller gets back its own background object, now changed.
            return imgBack;
        }

        /// <summary>
        /// 给二维码图片添加Logo图片
        /// imgBackUrl为底片路径，destImg是要叠加的图片路径
        /// </summary>
        public static Image CombinImage(string imgBackUrl, string destImg, int destImgWidth, int destImgHeight)
        {
            //从文件加载图片
            Image imgBack = Image.FromFile(imgBackUrl);
            #region 使用logo图片
            // Unlike the other overload, the background is loaded here from imgBackUrl. Only the
            // copy in memory is changed; the file on disk is not rewritten.
            Image img = null;
            //从文件加载图片
            img = Image.FromFile(destImg);

            if (img.Height != destImgHeight || img.Width != destImgWidth)
            {
                img = KiResizeImage(img, destImgWidth, destImgHeight, 0);
            }

            Graphics g = Graphics.FromImage(imgBack);
            g.DrawImage(imgBack, 0, 0, imgBack.Width, imgBack.Height);//先绘制底片
            g.DrawImage(img, imgBack.Width / 2 - img.Width / 2, imgBack.Height / 2 - img.Height / 2, img.Width, img.Height);//把logo图片叠加到底片中央
            GC.Collect();
            #endregion
            return imgBack;
        }

        /// <summary>
        /// RESIZE图片
        /// </summary>
        /// <param name="bmp">原图片</param>
        /// <param name="newW">新宽度</param>
        /// <param name="newH">新高度</param>
        /// <param name="Mode">模式（未使用）</param>
        /// <returns>缩放后的图片，失败时为null</returns>
        public static Image KiResizeImage(Image bmp, int newW, int newH, int Mode)
        {
            try
            {
                // The target is exactly newW by newH, so the aspect ratio is not kept. A 200x100
                // source asked for 60x60 is squeezed.
                Image b = new Bitmap(newW, newH);
                Graphics g = Graphics.FromImage(b);
                //插值算法的质量
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                // The whole source rectangle is mapped onto the whole target, so this is pure
                // scaling with no cropping.
                g.DrawImage(bmp, new Rectangle(0, 0, newW, newH), new Rectangle(0, 0, bmp.Width, bmp.Height), GraphicsUnit.Pixel);
                g.Dispose();

                return b;
            }
            catch
            {
                // Any failure, such as a non-positive size, yields null instead of an exception.
                return null;
            }
        }
    }
}
