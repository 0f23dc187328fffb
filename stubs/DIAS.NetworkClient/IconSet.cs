// Stand-in for the IconSet class of the DIAS client library (not to be had): reads a .ico file
// with all the sizes it holds and hands out the icon of a wanted size.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace DIAS.NetworkClient
{
    /// <summary>
    /// The images of one .ico file, one <see cref="Icon"/> per size.
    /// </summary>
    public class IconSet
    {
        private readonly SortedDictionary<int, Icon> icons = new SortedDictionary<int, Icon>();

        /// <summary>
        /// Reads the .ico file in the stream: its directory (a 6-byte header, then 16 bytes per
        /// image) and each image, kept as an icon of its own.
        /// </summary>
        public IconSet(Stream stream)
        {
            byte[] data;
            using (MemoryStream copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                data = copy.ToArray();
            }
            if (data.Length < 6 || BitConverter.ToUInt16(data, 0) != 0 || BitConverter.ToUInt16(data, 2) != 1)
            {
                throw new ArgumentException("The stream holds no icon file.", "stream");
            }
            int count = BitConverter.ToUInt16(data, 4);
            for (int i = 0; i < count; i++)
            {
                int entry = 6 + 16 * i;
                int width = data[entry] == 0 ? 256 : data[entry];
                int length = BitConverter.ToInt32(data, entry + 8);
                int offset = BitConverter.ToInt32(data, entry + 12);

                // A file of this one image: header with a count of 1, the entry, then the image.
                byte[] single = new byte[6 + 16 + length];
                Array.Copy(data, 0, single, 0, 4);
                single[4] = 1;
                Array.Copy(data, entry, single, 6, 12);
                BitConverter.GetBytes(6 + 16).CopyTo(single, 18);
                Array.Copy(data, offset, single, 22, length);
                if (!this.icons.ContainsKey(width))
                {
                    this.icons.Add(width, new Icon(new MemoryStream(single)));
                }
            }
            if (this.icons.Count == 0)
            {
                throw new ArgumentException("The icon file holds no image.", "stream");
            }
        }

        /// <summary>
        /// The icon of this size; else the smallest larger one; else the largest there is.
        /// </summary>
        public Icon GetIconBySize(int size)
        {
            Icon found = null;
            foreach (KeyValuePair<int, Icon> icon in this.icons)
            {
                found = icon.Value;
                if (icon.Key >= size)
                {
                    break;
                }
            }
            return found;
        }
    }
}
