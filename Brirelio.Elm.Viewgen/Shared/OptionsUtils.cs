using System;
using System.Drawing.Imaging;

namespace Brirelio.Elm.Viewgen.Shared
{
    public class OptionsUtils
    {
        /// <summary>
        /// Returns the suitable <see cref="ImageFormat"/> for a given <see cref="ImgFormat"/>
        /// </summary>
        /// <param name="imgFormat">The image format from the command line argument validation enum format</param>
        /// <returns>The approriate ImageFormat instance, or if no suitable value was found, JPEG format returned</returns>
        public static ImageFormat ConvertFromImgFormat(ImgFormat imgFormat)
        {
            switch (imgFormat)
            {
                case ImgFormat.BMP:
                    return ImageFormat.Bmp;
                case ImgFormat.EMF:
                    return ImageFormat.Emf;
                case ImgFormat.EXIF:
                    return ImageFormat.Exif;
                case ImgFormat.GIF:
                    return ImageFormat.Gif;
                case ImgFormat.PNG:
                    return ImageFormat.Png;
                case ImgFormat.TIFF:
                    return ImageFormat.Tiff;
                case ImgFormat.WMF:
                    return ImageFormat.Wmf;
                // Every value not listed above, including JPEG, maps to JPEG.
                default: return ImageFormat.Jpeg;
            }
        }

        /// <summary>
        /// Returns the suitable <see cref="Language"/> for a given String
        /// </summary>
        /// <param name="language">the string to be used as language</param>
        /// <returns>The approriate Language instance, or if no suitable value was found, German is returned</returns>
        public static Language ConvertFromString(String language)
        {
            // Matching ignores case using the current culture; null throws, and any other text
            // falls back to German.
            if (language.Equals(Language.DE.ToString(), StringComparison.CurrentCultureIgnoreCase))
            {
                return Language.DE;
            }

            if (language.Equals(Language.FR.ToString(), StringComparison.CurrentCultureIgnoreCase))
            {
                return Language.FR;
            }

            if (language.Equals(Language.IT.ToString(), StringComparison.CurrentCultureIgnoreCase))
            {
                return Language.IT;
            }

            return Language.DE;
        }
    }
}
