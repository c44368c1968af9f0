// A stand-in for Android: bitmaps decoded by SkiaSharp, URIs, no video thumbnails, and a MediaPlayer that
// reads a WAV file's header for its duration and follows a clock. No sound is played.
using System;
using System.IO;
using System.Text;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using SkiaSharp;

namespace Android.Graphics
{
    public struct Color
    {
        /// <summary>
        /// Here White is a default struct with no fields, unlike Android's opaque white, and the
        /// stub's SetTextColor ignores it.
        /// </summary>
        public static Color White => new Color();
    }

    public class Bitmap : Java.Lang.Object
    {
        internal SKBitmap pixels;
        internal string name;

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            if (dstWidth <= 0 || dstHeight <= 0)
                throw new ArgumentException("width and height must be > 0");
            // Always nearest-neighbour sampling, whatever filter says, while Android smooths with
            // bilinear filtering when it is true.
            return new Bitmap { pixels = src.pixels.Resize(new SKImageInfo(dstWidth, dstHeight), new SKSamplingOptions(SKFilterMode.Nearest)) };
        }

        // A drawable's name, else the bitmap's size.
        public override string ToString()
        {
            return name ?? pixels.Width + "x" + pixels.Height;
        }
    }

    public static class BitmapFactory
    {
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            var pixels = SKBitmap.Decode(new ReadOnlySpan<byte>(data, offset, length));
            return pixels == null ? null : new Bitmap { pixels = pixels };
        }

        public static Bitmap DecodeResource(Resources res, int id)
        {
            return new Bitmap { pixels = SKBitmap.Decode(res.FileOf("drawable", id, ".png")), name = res.names[id] };
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string text;

        Uri(string text)
        {
            this.text = text;
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public static Uri FromFile(Java.IO.File file)
        {
            return new Uri(new System.Uri(file.AbsolutePath).AbsoluteUri);
        }

        internal string Path => new System.Uri(text).LocalPath;

        public override string ToString()
        {
            return text;
        }
    }
}

namespace Android.Provider
{
    public enum ThumbnailKind
    {
        MicroKind = 3
    }
}

namespace Android.Media
{
    public static class ThumbnailUtils
    {
        // No video frames here: null, as Android gives for a video it can't read.
        public static Bitmap CreateVideoThumbnail(string filePath, Android.Provider.ThumbnailKind kind)
        {
            return null;
        }
    }

    public class MediaPlayer : Java.Lang.Object
    {
        public interface IOnPreparedListener
        {
            void OnPrepared(MediaPlayer mp);
        }

        string path;
        IOnPreparedListener listener;
        int position;
        long startedAt = -1;

        public int Duration { get; private set; }
        public int CurrentPosition => startedAt < 0 ? position : (int)Math.Min(Duration, position + System.Environment.TickCount64 - startedAt);
        public bool IsPlaying => startedAt >= 0 && CurrentPosition < Duration;

        public void SetDataSource(Context context, Android.Net.Uri uri)
        {
            path = uri.Path;
        }

        public void SetOnPreparedListener(IOnPreparedListener listener)
        {
            this.listener = listener;
        }

        // Reads the WAV header: the byte rate from "fmt " and the length of "data"; any other file throws.
        public void Prepare()
        {
            var data = File.ReadAllBytes(path);
            int byteRate = 0;
            var wave = data.Length >= 12 && Encoding.ASCII.GetString(data, 0, 4) == "RIFF" && Encoding.ASCII.GetString(data, 8, 4) == "WAVE";
            for (long at = 12; wave && at + 8 <= data.Length; at += 8 + BitConverter.ToUInt32(data, (int)at + 4))
            {
                var chunk = Encoding.ASCII.GetString(data, (int)at, 4);
                if (chunk == "fmt " && at + 20 <= data.Length)
                    byteRate = BitConverter.ToInt32(data, (int)at + 16);
                if (chunk == "data" && byteRate > 0)
                {
                    Duration = (int)(BitConverter.ToUInt32(data, (int)at + 4) * 1000L / byteRate);
                    Host.posted.Enqueue(() => listener?.OnPrepared(this));
                    return;
                }
            }
            // Only WAV gets past this point, while Android also prepares formats such as MP3, OGG
            // and M4A.
            throw new IOException("Prepare failed.: status=0x1");
        }

        public void Start()
        {
            position = CurrentPosition >= Duration ? 0 : CurrentPosition;
            startedAt = System.Environment.TickCount64;
        }

        public void Pause()
        {
            position = CurrentPosition;
            startedAt = -1;
        }

        public void SeekTo(int msec)
        {
            position = msec;
            if (startedAt >= 0)
                startedAt = System.Environment.TickCount64;
        }

        public void Release()
        {
            // Only pauses, while Android frees the player, after which its other calls throw
            // IllegalStateException.
            Pause();
        }
    }
}
