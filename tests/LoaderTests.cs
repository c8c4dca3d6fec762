/*
 * Runs Loader against a local HTTP listener that answers every request with the current body
 * field, so each test sets body before calling Loader and stops the listener to make requests
 * fail. Covers URL unescaping, empty results on missing data or failure, image download, the
 * fallback animation and the built-in images.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace Giphy
{
    // A local HttpListener, set as the process-wide proxy, stands in for the remote API.
    public sealed class LoaderTests : IDisposable
    {
        private HttpListener listener = new HttpListener();
        private Loader loader = new Loader();
        private byte[] body = Encoding.UTF8.GetBytes("{\"data\":[]}");

        public LoaderTests()
        {
            // The + host lets requests for any host name, such as media.test, match this prefix.
            listener.Prefixes.Add("http://+:18765/");
            listener.Start();
            // Requests that use the default proxy now reach the listener instead of the network.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:18765");
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    // Body is read anew for each request, so a value a test assigns later is what
                    // the next request gets.
                    listener.GetContext().Response.Close(body, true);
                }
            });
        }

        public void Dispose()
        {
            listener.Close();
        }

        [Fact]
        public void ScreensaverGifGivesUnescapedUrl()
        {
            body = Encoding.UTF8.GetBytes("{\"data\":{\"image_original_url\":\"http:\\/\\/media.test\\/a.gif\",\"id\":\"b\"}}");

            Assert.Equal("http://media.test/a.gif", loader.GetScreensaverGif());
        }

        [Fact]
        public void ScreensaverGifIsEmptyWithoutUrlOrAnswer()
        {
            // The constructor's default body has data as an empty array with no image URL, so the
            // result is empty.
            Assert.Equal("", loader.GetScreensaverGif());

            body = Encoding.UTF8.GetBytes("{\"image_original_url\":\"a\"}");
            // With the listener stopped the request fails, and the result is an empty string
            // rather than an exception.
            listener.Stop();
            Assert.Equal("", loader.GetScreensaverGif());
        }

        [Fact]
        public void GetImageDownloadsTheImage()
        {
            MemoryStream stream = new MemoryStream();

            new Bitmap(3, 5).Save(stream, ImageFormat.Png);
            body = stream.ToArray();
            Assert.Equal(new Size(3, 5), loader.GetImage("http://media.test/pic.png").Size);
        }

        [Fact]
        public void GetImageFallsBackToBuiltInAnimation()
        {
            Size animation = loader.GetDefaultImage().Size;

            // An empty URL and a failed download both yield an image matching GetDefaultImage in
            // size.
            Assert.Equal(animation, loader.GetImage("").Size);
            listener.Stop();
            Assert.Equal(animation, loader.GetImage("http://media.test/pic.png").Size);
        }

        [Fact]
        public void BuiltInImagesLoad()
        {
            Assert.NotNull(loader.GetBackground());
            Assert.NotNull(loader.GetTag());
        }
    }
}
