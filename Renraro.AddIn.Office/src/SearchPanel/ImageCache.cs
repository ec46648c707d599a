/*
 * Downloads images from one image server and keeps them keyed by binary ID plus size. Callers
 * queue variants and call RetrieveNext repeatedly until it returns false; each call downloads and
 * caches one variant, most recently queued first. GetImage answers from the cache when it can but
 * does not store what it downloads. Clear and Dispose dispose every cached image.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;

namespace Renraro.AddIn.Office.SearchPanel
{
    public class ImageCache
    {
        private readonly string imageServerUrl;
        private bool disposed = false;
        /// <summary>
        /// Sorted, so lookups use ImageVariant.CompareTo rather than hash codes.
        /// </summary>
        private readonly SortedDictionary<ImageVariant, Image> cache = new SortedDictionary<ImageVariant, Image>();
        private readonly Stack<ImageVariant> imagesToRetrieve = new Stack<ImageVariant>(); // last-in first-out queue
        public ImageCache(string imageServerUrl)
        {
            this.imageServerUrl = imageServerUrl;
        }

        public void QueueForRetrieval(Guid binaryID, string size)
        {
            var v = new ImageVariant(binaryID, size);
            if (!imagesToRetrieve.Contains(v))
                imagesToRetrieve.Push(v);
        }

        /// <summary>
        /// Returns true after handling one entry even when the download failed.
        /// </summary>
        public bool RetrieveNext()
        {
            if (imagesToRetrieve.Count == 0) return false;
            var v = imagesToRetrieve.Pop();
            getImage(v, true);
            return true;
        }

        public Image GetImage(Guid binaryID, string size)
        {
            return getImage(new ImageVariant(binaryID, size));
        }
        /// <summary>
        /// The URL is the server address plus "?ID=" and the GUID, and "&amp;size=" plus Size only
        /// when Size is non-empty; for an empty size the size parameter is left out.
        /// </summary>
        private Image getImage(ImageVariant variant, bool addToCache = false)
        {
            Image img;
            if (cache.TryGetValue(variant, out img))
                return img;

            string url = imageServerUrl + "?ID=" + variant.BinaryID;
            if (!string.IsNullOrEmpty(variant.Size))
                url += "&size=" + variant.Size;

            try
            {
                img = downloadImage(url);
            }
            catch (Exception ex)
            {
                img = null;
                // console log
                Console.WriteLine("Image value is null from {0} url. The reason is: {1}", url, ex);
            }
            
            // A failed download is cached as null, so IsCached then reports true and
            // TryGetImageFromCache succeeds with a null image.
            if (addToCache)
                cache.Add(variant, img);
            return img;
        }

        public bool TryGetImageFromCache(Guid binaryID, string size, out Image image)
        {
            var v = new ImageVariant(binaryID, size);
            return cache.TryGetValue(v, out image);
        }
        public bool IsCached(Guid binaryID, string size)
        {
            var v = new ImageVariant(binaryID, size);
            return cache.ContainsKey(v);
        }

        public void Clear()
        {
            foreach (var img in cache.Values)
                img?.Dispose();
            cache.Clear();
        }

        private static Image downloadImage(string _URL)
        {
            Image image;
            try
            {
                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(_URL);
                request.AllowWriteStreamBuffering = true;
                // Five-second limit; a timeout raises an exception that the catch turns into a
                // null result.
                request.Timeout = 5000; // in miliseconds
                using (WebResponse response = request.GetResponse())
                {
                    image = Image.FromStream(response.GetResponseStream());
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception caught in process: {0}", ex);
                return null;
            }

            return image;
        }

        public void Dispose()
        {
            dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        private void dispose(bool disposing)
        {
            // The disposed flag makes a second call a no-op.
            if (disposing && !disposed)
            {
                this.Clear();
                this.disposed = true;
            }
        }
    }
    class ImageVariant : IComparable
    {
        public Guid BinaryID;
        public string Size = "";
        public ImageVariant(Guid binaryID, string size)
        {
            BinaryID = binaryID;
            Size = size;
        }
        /// <summary>
        /// Orders by BinaryID first, then Size, with a null Size before any non-null one; any other
        /// object type compares as less.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (!(obj is ImageVariant)) return -1;
            var that = (ImageVariant)obj;
            int comp = this.BinaryID.CompareTo(that.BinaryID);
            if (comp != 0) return comp;
            if (Size == null)
                return that.Size == null ? 0 : -1;
            if (that.Size == null)
                return 1;
            return Size.CompareTo(that.Size);
        }
    }
}
