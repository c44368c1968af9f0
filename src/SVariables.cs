using System.IO;
using Android.Content;

namespace Vault___Secure_File_Storage
{
    //Paths, settings and file extensions shared by the activities
    public static class SVariables
    {
        //Root of external storage, in the form Directory.GetParent(..).FullName gives, so FileBrowser's Up stops there
        public static string EXTSTORFULL => Path.GetFullPath(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath);
        //The vault: encrypted files are stored in the app's private files folder
        public static string FILE_PATH => Android.App.Application.Context.FilesDir.AbsolutePath;
        //Where FileProperties writes exported (decrypted) files
        public static string EXPORT_PATH => Path.Combine(EXTSTORFULL, "Vault Exports");
        public static string SELECTED_FILEDATA { get; set; }
        public static bool DeleteSrc = false;
        public static bool ShowThumbs = true;

        //Each extension in lower and upper case, since FileBrowser's checks are case-sensitive
        public static string[] PhotosExtensions()
        {
            return new[] { ".jpg", ".JPG", ".jpeg", ".JPEG", ".png", ".PNG", ".gif", ".GIF", ".bmp", ".BMP" };
        }
        public static string[] VideoExtensions()
        {
            return new[] { ".mp4", ".MP4", ".3gp", ".3GP", ".mkv", ".MKV", ".avi", ".AVI" };
        }
        public static string[] AudioExtensions()
        {
            return new[] { ".mp3", ".MP3", ".wav", ".WAV", ".ogg", ".OGG", ".m4a", ".M4A" };
        }
        public static string[] DocumentExtensions()
        {
            return new[] { ".xls", ".XLS", ".docx", ".DOCX", ".pdf", ".PDF", ".ppt", ".PPT", ".pptx", ".PPTX" };
        }
        public static string[] TextExtensions()
        {
            return new[] { ".txt", ".TXT" };
        }
        public static string[] APKExtensions()
        {
            return new[] { ".apk", ".APK" };
        }
        public static string[] SecureNotesExtensions()
        {
            return new[] { ".snote", ".SNOTE" };
        }

        //Deletes the decrypted copies that the viewers keep in the cache
        public static void ClearCache(Context context)
        {
            foreach (var f in Directory.GetFiles(context.CacheDir.AbsolutePath))
            {
                File.Delete(f);
            }
        }
    }
}
