/*
 * Drives the Vault app end to end through Host by launching its assembly, sending text commands
 * such as "tap", "item", "hold", "type dialog", "ok", "back" and "up", and asserting on the text
 * screen each command returns. The constructor points the device root at a new temporary folder
 * and resets two static SVariables settings, so no test sees another's files or settings. Parallel
 * runs are turned off for the whole assembly because that root and those settings are
 * process-wide. Helpers build inputs, such as a WAV of a chosen length and paths on external
 * storage or in the vault folder. Others chain commands: Start answers the passcode dialog, On
 * acts on a row found by name, and Add stores a file through the browser.
 */
using System;
using System.IO;
using System.Linq;
using Android.App;
using Vault___Secure_File_Storage;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Vault.Tests
{
    // Each test runs the app on the stand-in from MainActivity, as a user would, on a fresh device folder.
    public class JobTests
    {
        /// <summary>
        /// Bytes of a PNG image; the tests compare stored, viewed and exported copies against these
        /// bytes exactly.
        /// </summary>
        static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAIAAAACCAIAAAD91JpzAAAAEElEQVR4nGP4z8AARAwQCgAf7gP9i18U1AAAAABJRU5ErkJggg==");
        /// <summary>
        /// A property, so the cache folder is looked up again on each use rather than held from an
        /// earlier device root.
        /// </summary>
        static string Cache => Application.Context.CacheDir.AbsolutePath;

        public JobTests()
        {
            // xUnit builds a new instance for each test, so every test starts on its own empty
            // device folder.
            Environment.SetEnvironmentVariable("ANDROID_DEVICE_ROOT", Directory.CreateTempSubdirectory().FullName);
            // Static settings outlive a test, so the values that DeleteSrc_ and Thumbnails_ change
            // are reset here.
            SVariables.DeleteSrc = false;
            SVariables.ShowThumbs = true;
        }

        // A WAV file of 8 bytes a second (8 Hz, 8 bit, mono).
        static byte[] Wav(int seconds)
        {
            var stream = new MemoryStream();
            var w = new BinaryWriter(stream);
            w.Write("RIFF"u8);
            // The RIFF size counts everything after its first 8 bytes: the 44-byte header minus 8,
            // plus the data, so one second gives 36 + 8 = 44.
            w.Write(36 + 8 * seconds);
            w.Write("WAVEfmt "u8);
            w.Write(16);
            // Format 1 (PCM) and 1 channel.
            w.Write((short)1);
            w.Write((short)1);
            // A sample rate of 8 and a byte rate of 8, which equals rate × channels × bytes per
            // sample.
            w.Write(8);
            w.Write(8);
            // A block align of 1 byte and 8 bits per sample.
            w.Write((short)1);
            w.Write((short)8);
            w.Write("data"u8);
            // Data is 8 bytes a second, so Wav(3725) carries 29800 zero bytes, which is 3725
            // seconds of silence.
            w.Write(8 * seconds);
            w.Write(new byte[8 * seconds]);
            return stream.ToArray();
        }

        static string Sd(string name) => Path.Combine(SVariables.EXTSTORFULL, name);
        static string Stored(string name) => Path.Combine(SVariables.FILE_PATH, name);
        /// <summary>
        /// ToArray makes every command run in order, because Last on a bare Select over an array
        /// may compute only the final element. Only the last screen is returned.
        /// </summary>
        static string Do(params string[] commands) => commands.Select(Host.Run).ToArray().Last();

        static string Start(string passcode = "1234")
        {
            Assert.Contains("dialog: Vault | Please Enter Your Password:", Host.Launch(typeof(MainActivity).Assembly));
            // Start can be called again within one test to relaunch with a different passcode, as
            // Passcode_ does.
            return Do("type dialog " + passcode, "ok");
        }

        // Runs "item" or "hold" on the row of the screen that shows the name.
        static string On(string command, string name)
        {
            // Rows look like "[0] folder | Music | Folder". Matching " name | " targets the name
            // column, and First throws if no row matches.
            var row = Host.Screen().Split('\n').First(l => l.Contains(" " + name + " | "));
            // Splitting "[2] image | photo.png | Photo" on the brackets gives "2" as element 1.
            return Host.Run(command + " " + row.Split('[', ']')[1]);
        }

        // Stores a file of external storage's root through FileBrowser and goes back to the vault.
        static void Add(string name)
        {
            // button1 on the vault opens the browser at the root of external storage, where the
            // named file must sit.
            Do("tap button1");
            On("item", name);
            Do("back");
        }

        [Fact]
        public void Start_AsksForThePasscodeThenListsStoredFilesWithTheirTypes()
        {
            File.WriteAllBytes(Stored("report.pdf"), new byte[1]);
            File.WriteAllBytes(Stored("song.mp3"), new byte[1]);
            var screen = Host.Launch(typeof(MainActivity).Assembly);
            Assert.Contains("dialog: Vault | Please Enter Your Password:", screen);
            Assert.DoesNotContain("report.pdf", screen);
            // Back on the passcode dialog leaves the dialog showing instead of reaching the list.
            Assert.Contains("dialog: Vault", Do("back"));
            screen = Do("type dialog 1234", "ok");
            Assert.Contains("report.pdf | Document", screen);
            Assert.Contains("song.mp3 | Audio", screen);
        }

        [Fact]
        public void AddFiles_BrowsesFoldersAndStoresATappedFileEncrypted()
        {
            Directory.CreateDirectory(Sd("Music"));
            File.WriteAllBytes(Sd("Music/song.wav"), Wav(1));
            File.WriteAllBytes(Sd("photo.png"), Png);
            Start();
            var screen = Do("tap button1");
            Assert.Contains("[0] folder | Music | Folder", screen);
            Assert.Contains("[0] audio | song.wav | Audio", Do("item 0"));
            // Tapping button1 inside the browser shows the root listing again, and a second tap
            // still shows it.
            Assert.Contains("[0] folder | Music | Folder", Do("tap button1"));
            Assert.Contains("[0] folder | Music | Folder", Do("tap button1"));
            Assert.Contains("toast: File Has Been Encrypted and Added to The Vault", On("item", "photo.png"));
            // The stored copy differs from the source, yet the source stays because DeleteSrc is
            // false.
            Assert.NotEqual(Png, File.ReadAllBytes(Stored("photo.png")));
            Assert.True(File.Exists(Sd("photo.png")));
            Assert.Contains("[0] photo.png | Photo", Do("back"));
        }

        [Fact]
        public void ViewPhoto_ShowsTheDecryptedCopyAndUpOrBackClearsTheCache()
        {
            File.WriteAllBytes(Sd("photo.png"), Png);
            Start();
            Add("photo.png");
            foreach (var way in new[] { "up", "back" })
            {
                var screen = Do("item 0");
                Assert.Contains("== ImageViewer ==", screen);
                // The first line after "imageView1: " holds a file URI, and LocalPath turns it
                // into a path whose bytes must match the PNG.
                Assert.Equal(Png, File.ReadAllBytes(new Uri(screen.Split("imageView1: ")[1].Split('\n')[0]).LocalPath));
                Assert.Contains("== Vault ==", Do(way));
                // Leaving by either "up" or "back" must remove the decrypted copy.
                Assert.Empty(Directory.GetFiles(Cache));
            }
        }

        [Fact]
        public void PlayAudio_ShowsNameDurationSeekBarAndPlayPause()
        {
            File.WriteAllBytes(Sd("song.wav"), Wav(3725));
            Start();
            Add("song.wav");
            var screen = Do("item 0");
            Assert.Contains("textView2: File: song.wav", screen);
            // 3725 s = 3600 + 120 + 5, so the duration reads 1 hour, 2 minutes and 5 seconds.
            Assert.Contains("textView1: Duration: 1 Hours: 2 Minutes: 5 Seconds", screen);
            // The seek bar maximum is in milliseconds: 3725 × 1000.
            Assert.Contains("/3725000\n", screen);
            Assert.Contains("imageButton1: play_circle", Do("tap imageButton1"));
            Assert.Contains("seekBar1: 60000/3725000", Do("seek 60000"));
            Assert.Contains("imageButton1: pause_circle", Do("tap imageButton1"));
            Do("back");
        }

        [Fact]
        public void Properties_ShowNameExtensionModificationAndSize()
        {
            File.WriteAllBytes(Stored("report.pdf"), new byte[42]);
            Start();
            var screen = Do("hold 0");
            // The modification time is expected in DateTime's default string form, with each field
            // on its own line in this order.
            Assert.Contains("textView1: report.pdf\ntextView7: .pdf\ntextView10: " + File.GetLastWriteTime(Stored("report.pdf")) + "\ntextView14: 42 Bytes", screen);
            Assert.Contains("== FileProperties ==", Do("back", "item 0"));
        }

        [Fact]
        public void Rename_RefusesEmptyIllegalAndExistingNames()
        {
            File.WriteAllBytes(Stored("a.pdf"), new byte[1]);
            File.WriteAllBytes(Stored("b.pdf"), new byte[1]);
            Start();
            On("hold", "a.pdf");
            // A dot, a slash, a quote, a space and "@" are each refused, and so is an empty name.
            foreach (var name in new[] { "", "x/y", "x.y", "x'y", "x y", "x@y" })
                Assert.Contains("toast: Error: Name Contains Illegal Characters", Do("tap button2", "type dialog " + name, "ok"));
            // Typing "b" collides with b.pdf, so the typed name gets the old extension, just as
            // "c" becomes c.pdf below.
            Assert.Contains("toast: Error: This Filename Already Exists!", Do("tap button2", "type dialog b", "ok"));
            Assert.Contains("textView1: c.pdf", Do("tap button2", "type dialog c", "ok"));
            Assert.True(File.Exists(Stored("c.pdf")));
            Assert.False(File.Exists(Stored("a.pdf")));
        }

        [Fact]
        public void Delete_RemovesTheStoredFileAfterConfirmation()
        {
            File.WriteAllBytes(Stored("a.pdf"), new byte[1]);
            Start();
            // Cancel on the confirmation dialog leaves the file in place.
            Do("hold 0", "tap button3", "cancel");
            Assert.True(File.Exists(Stored("a.pdf")));
            var screen = Do("tap button3", "ok");
            Assert.False(File.Exists(Stored("a.pdf")));
            Assert.Contains("== Vault ==", screen);
            Assert.DoesNotContain("a.pdf", screen);
        }

        [Fact]
        public void Export_RefusesAWrongPasscodeAndWritesTheDecryptedFile()
        {
            File.WriteAllBytes(Sd("photo.png"), Png);
            Start();
            Add("photo.png");
            var exported = Path.Combine(SVariables.EXPORT_PATH, "photo.png");
            // A wrong passcode at export writes nothing.
            Assert.Contains("toast: Error: PassCode Is Incorrect", Do("hold 0", "tap button4", "type dialog 4321", "ok"));
            Assert.False(File.Exists(exported));
            Assert.Contains("toast: File Has Been Exported", Do("tap button4", "type dialog 1234", "ok"));
            Assert.Equal(Png, File.ReadAllBytes(exported));
        }

        [Fact]
        public void Help_ListsTheSevenQuestionsWithTheirAnswers()
        {
            Start();
            var screen = Do("menu menu_help");
            Assert.Contains("[1] How Are My Files Protected? | Files Are Encrypted Using AES With a 256 Bit Key.", screen);
            // Rows are numbered from 0, so the seven entries run [0] to [6]. The double space
            // before the bar is part of the expected text.
            Assert.Contains("[6] I Forgot My Password, Can I Still Recover My Files?  | Files Cannot Be Recovered If You Forget Your Password.", screen);
            Assert.DoesNotContain("[7]", screen);
        }

        [Fact]
        public void AboutAndHelp_OpenFromEachScreensMenuAndUpClosesThemClearingTheCache()
        {
            File.WriteAllBytes(Sd("photo.png"), Png);
            File.WriteAllBytes(Sd("song.wav"), Wav(1));
            Start();
            Add("photo.png");
            Add("song.wav");
            // Five starting points, in turn: the vault, the browser, a file's properties, the
            // image viewer and the audio player.
            foreach (var open in new Func<string>[] { Host.Screen, () => Do("tap button1"), () => On("hold", "photo.png"), () => On("item", "photo.png"), () => On("item", "song.wav") })
            {
                var title = open().Split('\n')[0];
                Assert.Contains("menu menu_about: About\nmenu menu_help: Help", Host.Screen());
                foreach (var item in new[] { "about", "help" })
                {
                    Assert.Contains("== " + (item == "about" ? "About" : "Help") + " ==", Do("menu menu_" + item));
                    // A file placed in the cache just before "up" checks that closing About or
                    // Help clears the cache.
                    File.WriteAllBytes(Path.Combine(Cache, "copy"), Png);
                    Assert.StartsWith(title, Do("up"));
                    Assert.Empty(Directory.GetFiles(Cache));
                }
                // Steps back to the vault before the next starting point opens.
                if (title != "== Vault ==")
                    Do("back");
            }
        }

        [Fact]
        public void FileTypes_TheFirstMatchingListWinsAndCaseMustMatch()
        {
            foreach (var name in new[] { "a.mp3.jpg", "b.JPG", "c.Jpg", "d.xlsx", "e.docx", "f.PDF", "g.pptx", "h.WAV", "i.mp4", "j.txt", "k.apk", "l.snote" })
                File.WriteAllBytes(Sd(name), new byte[1]);
            Start();
            var screen = Do("tap button1");
            // a.mp3.jpg counts as Photo, and b.JPG matches while c.Jpg falls to File. Upper-case
            // PDF and WAV are still recognised.
            foreach (var row in new[] { "a.mp3.jpg | Photo", "b.JPG | Photo", "c.Jpg | File", "d.xlsx | SpreadSheet", "e.docx | Word Document", "f.PDF | PDF", "g.pptx | PowerPoint", "h.WAV | Audio", "i.mp4 | Video", "j.txt | Text File", "k.apk | APK", "l.snote | Secure Note" })
                Assert.Contains(" " + row + "\n", screen);
        }

        [Fact]
        public void Thumbnails_AScaledPhotoWhenShowThumbsElseThePlainIcon()
        {
            File.WriteAllBytes(Sd("real.png"), Png);
            File.WriteAllBytes(Sd("broken.png"), new byte[] { 1, 2, 3 });
            Directory.CreateDirectory(Sd("pics"));
            File.WriteAllBytes(Sd("pics/in.png"), Png);
            Start();
            var screen = Do("tap button1");
            Assert.Contains("40x40 | real.png | Photo", screen);
            // A PNG that cannot be decoded falls back to the plain "image" icon.
            Assert.Contains("image | broken.png | Photo", screen);
            // The rows just shown were new, and a folder opened after them still gets thumbnails.
            Assert.Contains("40x40 | in.png | Photo", Do("item 0"));
            // Once ShowThumbs is off, reopening the browser shows the icon even for a valid image.
            SVariables.ShowThumbs = false;
            Assert.Contains("image | real.png | Photo", Do("back", "tap button1"));
        }

        [Fact]
        public void Passcode_AnotherOneDoesNotOpenAStoredFile()
        {
            File.WriteAllBytes(Sd("photo.png"), Png);
            Start("1234");
            Add("photo.png");
            // Relaunching with 9999 means files stored under 1234 can no longer be opened.
            Start("9999");
            var screen = Do("item 0");
            Assert.Contains("toast: Error: PassCode Is Incorrect", screen);
            Assert.Contains("== Vault ==", screen);
            // Nor does it export one, even when typed again.
            Assert.Contains("toast: Error: PassCode Is Incorrect", Do("hold 0", "tap button4", "type dialog 9999", "ok"));
            Assert.False(File.Exists(Path.Combine(SVariables.EXPORT_PATH, "photo.png")));
        }

        [Fact]
        public void DeleteSrc_RemovesTheSourceAndTheStoredCopyStillExports()
        {
            // With DeleteSrc on, storing removes the source, and export must still rebuild the
            // original bytes.
            SVariables.DeleteSrc = true;
            File.WriteAllBytes(Sd("photo.png"), Png);
            Start();
            Add("photo.png");
            Assert.False(File.Exists(Sd("photo.png")));
            Do("hold 0", "tap button4", "type dialog 1234", "ok");
            Assert.Equal(Png, File.ReadAllBytes(Path.Combine(SVariables.EXPORT_PATH, "photo.png")));
        }
    }
}
