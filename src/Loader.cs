/*
 * Fetches an image url from the Giphy screensaver endpoint and downloads images, with pictures
 * embedded in the entry assembly as fallbacks. GetScreensaverGif returns a url string, or an empty
 * string on any failure or missing match. GetImage takes such a url and returns the downloaded
 * image, or the embedded default GIF when the url is empty or the download throws. The other three
 * methods only load embedded resources.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace Giphy
{
    public sealed class Loader
    {
	private string BaseUrl = "http://api.giphy.com/v1/";
        private string ApiKey = "YOUR_API_KEY";

        /// <summary>
        /// Queries the screensaver endpoint and returns the url of a random image.
        /// </summary>
        /// <returns>Url of the image</returns>
        public string GetScreensaverGif()
        {
            try
            {
                // The key is passed as a query parameter, and the url is built by plain
                // concatenation with no URL-encoding.
                string url = BaseUrl + "gifs/screensaver?api_key=" + ApiKey;
                WebRequest webReq = WebRequest.Create(url);

                webReq.Method = "GET";

                WebResponse webResp = webReq.GetResponse();
                using (Stream respStream = webResp.GetResponseStream())
                {
                    using (StreamReader reader = new StreamReader(respStream, Encoding.UTF8))
                    {
                        string resp = reader.ReadToEnd();

                        // The lazy `.*?` stops at the first following quote, so this captures the
                        // first image_original_url value in the raw JSON text.
                        Regex regEx = new Regex("\"image_original_url\":\"(?<url>.*?)\"");

                        Match match = regEx.Match(resp);

                        if (match != null && match.Groups.Count == 2)
                        {
                            return match.Groups[1].Value.Replace("\\", "");
                        }
                    }
                }

                return string.Empty;
            }
            catch
            {
                // Any exception, whether from the network or from reading the response, yields an
                // empty string instead of propagating.
                return string.Empty;
            }
        }

        public Image GetDefaultImage()
        {
            // Resource names are namespace-qualified file names.
            return Image.FromStream(Assembly.GetEntryAssembly().GetManifestResourceStream("Giphy.original.gif"));
        }

        public Image GetBackground()
        {
            return Image.FromStream(Assembly.GetEntryAssembly().GetManifestResourceStream("Giphy.splash.png"));
        }

        public Image GetTag()
        {
            return Image.FromStream(Assembly.GetEntryAssembly().GetManifestResourceStream("Giphy.giphy_watermark_white_sparkle.gif"));
        }

        /// <summary>
        /// Downloads the image from the specified url.
        /// </summary>
        /// <param name="url">Url to the image</param>
        /// <returns>Image object, or the default image if the download fails</returns>
        public Image GetImage(string url)
        {
            if (String.IsNullOrEmpty(url))
            {
                return GetDefaultImage();
            }

            try
            {
                WebRequest webReq = WebRequest.Create(url);

                webReq.Method = "GET";

                WebResponse webResp = webReq.GetResponse();
                
                using (Stream respStream = webResp.GetResponseStream())
                {
                    return Image.FromStream(respStream);
                }
            }
            catch
            {
                // A failed download gets the same fallback as an empty url.
                return GetDefaultImage();
            }
        }
    }
}
