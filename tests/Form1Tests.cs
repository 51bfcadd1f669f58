/*
 * xUnit tests that drive a shown Form1 through its named controls, private fields and tray menu,
 * saving into a new temporary folder. Each test constructs the form, points fieldFolder at that
 * folder and pumps messages; Dispose removes the form, any other open forms and the folder. Work
 * the form does through events is awaited by PumpUntil, which runs Application.DoEvents until a
 * condition holds or time runs out. Real mouse and key input comes from the xdotool command, and a
 * timer closes and counts boxes titled Error so no test stays blocked on one.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// One X display and one set of global hotkeys: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace hotkeytest.Tests
{
    /// <summary>
    /// Drives the main window as Program.Main creates it, saving into a temporary folder.
    /// </summary>
    public class Form1Tests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own random, empty
        /// folder.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        readonly Form1 form = new Form1();
        /// <summary>
        /// This Windows Forms timer ticks on the test thread only while messages are pumped, which
        /// includes the program's own wait on an open box.
        /// </summary>
        readonly System.Windows.Forms.Timer errorCloser = new System.Windows.Forms.Timer { Interval = 100 };
        /// <summary>
        /// Number of Error boxes closed so far; MissingFolder expects exactly one.
        /// </summary>
        int errorBoxes;

        public Form1Tests()
        {
            Directory.CreateDirectory(folder);
            // Closes and counts the program's error boxes, which would otherwise wait for a click.
            errorCloser.Tick += (sender, e) => errorBoxes += CloseMessageBoxes("Error");
            errorCloser.Start();
            form.Show();
            Find<TextBox>("fieldFolder").Text = folder;
            // Lets the form finish showing before any test clicks.
            Pump(300);
        }

        public void Dispose()
        {
            errorCloser.Dispose();
            form.Dispose();
            // OpenForms is copied first because disposing a form changes that collection; message
            // boxes, the selector or the logs window may still be open.
            foreach (Form other in Application.OpenForms.Cast<Form>().ToList())
                other.Dispose();
            // Recursive, so the saved images are removed too.
            Directory.Delete(folder, true);
        }

        T Find<T>(string name) where T : Control
        {
            // Single throws when no control or more than one has that name, so a renamed control
            // fails the test at once.
            return (T)form.Controls.Find(name, true).Single();
        }

        static T Field<T>(object owner, string name)
        {
            // GetField gives null for a name that does not exist, which makes this throw a
            // NullReferenceException.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        string Saved(string file)
        {
            return Path.Combine(folder, file);
        }

        void TakeScreenshot()
        {
            Find<Button>("butTakeScreen").PerformClick();
        }

        static void Pump(int milliseconds)
        {
            PumpUntil(() => false, milliseconds);
        }

        static bool PumpUntil(Func<bool> done, int milliseconds = 5000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            // With milliseconds 300 and a done that stays false, the loop runs at most about 15
            // times (300 / 20) and then returns false.
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            // done is checked once more, so a condition met on the last pass still counts.
            return done();
        }

        static void Xdotool(string arguments)
        {
            var start = new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false };
            using (Process xdotool = Process.Start(start))
                xdotool.WaitForExit();
        }

        static int CloseMessageBoxes(string title)
        {
            // Matches any open form with that title, not only message boxes; the list is copied
            // because closing can change OpenForms.
            var boxes = Application.OpenForms.Cast<Form>().Where(f => f.Text == title).ToList();
            boxes.ForEach(box => box.Close());
            return boxes.Count;
        }

        void OpenSelector()
        {
            Find<Button>("butSelection").PerformClick();
            Assert.True(PumpUntil(() => Application.OpenForms.OfType<FormSelect>().Any()));
            // Gives the selector time to appear before xdotool moves the mouse over it.
            Pump(500);
        }

        static void AssertImage(string path, ImageFormat format, Size size)
        {
            Assert.True(File.Exists(path), path + " was not saved");
            // Image.FromFile keeps the file open until the image is disposed, so the using lets
            // Dispose delete the folder.
            using (Image image = Image.FromFile(path))
            {
                // ImageFormat equality compares the format Guid, so the encoding itself must
                // match, not only the extension.
                Assert.Equal(format, image.RawFormat);
                Assert.Equal(size, image.Size);
            }
        }

        [Fact]
        public void Start_LoadsResourcesAndPutsTheMenuInTheTray()
        {
            var tray = Field<NotifyIcon>(form, "notifyIcon");
            Assert.NotNull(form.Icon);
            Assert.NotNull(tray.Icon);
            Assert.True(tray.Visible);
            // Only ToolStripMenuItem entries are compared, so separators do not count; both the
            // order and the texts must match.
            Assert.Equal(new[] { "Take a screenshot", "Select region", "Main form", "Logs", "Website", "Exit" },
                tray.ContextMenuStrip.Items.OfType<ToolStripMenuItem>().Select(item => item.Text));
            Assert.All(tray.ContextMenuStrip.Items.OfType<ToolStripMenuItem>(), item => Assert.NotNull(item.Image));
        }

        [Fact]
        public void FullScreen_SavesTheScreenInTheFolder()
        {
            TakeScreenshot();

            // The screen that holds pixel (0, 0) sets the expected image size.
            AssertImage(Saved("Screenshot0.png"), ImageFormat.Png, Screen.GetBounds(new Point(0, 0)).Size);
        }

        [Fact]
        public void Numbering_SkipsExistingFilesAndRestartsForANewName()
        {
            // With Screenshot0 and Screenshot1 already present, the first save must take number 2,
            // and the new name Other starts again at 0.
            File.WriteAllText(Saved("Screenshot0.png"), "");
            File.WriteAllText(Saved("Screenshot1.png"), "");

            TakeScreenshot();
            Find<TextBox>("fieldName").Text = "Other";
            TakeScreenshot();

            Assert.True(File.Exists(Saved("Screenshot2.png")));
            Assert.True(File.Exists(Saved("Other0.png")));
        }

        [Fact]
        public void Formats_SetTheExtensionAndTheEncoding()
        {
            var formats = new[] { ImageFormat.Png, ImageFormat.Bmp, ImageFormat.Jpeg, ImageFormat.Gif, ImageFormat.Tiff };
            var combo = Find<ComboBox>("comboFormat");
            for (int i = 0; i < formats.Length; i++)
            {
                combo.SelectedIndex = i;
                TakeScreenshot();
                // The number goes up by one with each save whatever the format, so save i is
                // Screenshot plus i with the lower-cased item text as extension.
                string extension = "." + combo.SelectedItem.ToString().ToLowerInvariant();
                AssertImage(Saved("Screenshot" + i + extension), formats[i], Screen.GetBounds(new Point(0, 0)).Size);
            }
        }

        [Fact]
        public void MissingFolder_ShowsOneErrorBoxAndSavesNothing()
        {
            // A subfolder that is never created, so saving into it has to fail.
            Find<TextBox>("fieldFolder").Text = Saved("missing");

            TakeScreenshot();

            Assert.Equal(1, errorBoxes);
            // The error must leave nothing behind in the parent folder.
            Assert.Empty(Directory.GetFileSystemEntries(folder));
        }

        [Fact]
        public void Options_HideTheFormFirstAndCopyTheImage()
        {
            Find<CheckBox>("checkHide").Checked = true;
            Find<CheckBox>("checkCopy").Checked = true;
            // The center is taken while the form is still shown; if the form were captured, that
            // pixel would be its BackColor.
            Point center = new Point(form.Left + form.Width / 2, form.Top + form.Height / 2);

            TakeScreenshot();

            Assert.False(form.Visible);
            using (var image = new Bitmap(Saved("Screenshot0.png")))
                Assert.NotEqual(form.BackColor.ToArgb(), image.GetPixel(center.X, center.Y).ToArgb());
            Assert.True(Clipboard.ContainsImage());
        }

        [Fact]
        public void Region_TwoClicksInTheSelectorChooseTheSavedArea()
        {
            Find<RadioButton>("radioRegion").Checked = true;
            Assert.True(Find<Button>("butSelection").Enabled);

            OpenSelector();
            // The press at (40, 30) and the release at (161, 91) give 161 - 40 = 121 by 91 - 30 =
            // 61, the size asserted below.
            Xdotool("mousemove 40 30 click 1");
            Pump(300);
            Xdotool("mousemove 100 80");
            Pump(300);
            Xdotool("mousemove 161 91");
            Pump(300);
            int completed = 0;
            // A second handler on the same timer counts boxes titled Completed, while the Error
            // handler keeps running.
            errorCloser.Tick += (sender, e) => completed += CloseMessageBoxes("Completed");
            Xdotool("click 1");
            // The Completed box shows the region has been chosen, so the following screenshot uses
            // it.
            Assert.True(PumpUntil(() => completed == 1));
            TakeScreenshot();

            AssertImage(Saved("Screenshot0.png"), ImageFormat.Png, new Size(121, 61));
        }

        [Fact]
        public void Region_EscapeClosesTheSelector()
        {
            Find<RadioButton>("radioRegion").Checked = true;
            OpenSelector();

            Xdotool("mousemove 300 300");
            Pump(300);
            Xdotool("key Escape");

            // Uses PumpUntil's default limit of 5000 ms.
            Assert.True(PumpUntil(() => !Application.OpenForms.OfType<FormSelect>().Any()));
        }

        [Fact]
        public void ActiveWindow_SavesTheFocusedWindow()
        {
            // Without a border, the window is exactly 200 by 150, and its red fill lets the pixel
            // at (100, 75), its center, be checked.
            using (var other = new Form { FormBorderStyle = FormBorderStyle.None, BackColor = Color.Red,
                StartPosition = FormStartPosition.Manual, Location = new Point(10, 10), Size = new Size(200, 150) })
            {
                other.Show();
                Pump(500);
                // Focusing the red window makes it, not Form1, the active window when the capture
                // runs.
                Xdotool("windowfocus " + other.Handle);
                Find<RadioButton>("radioActive").Checked = true;

                TakeScreenshot();

                AssertImage(Saved("Screenshot0.png"), ImageFormat.Png, new Size(200, 150));
                using (var image = new Bitmap(Saved("Screenshot0.png")))
                    Assert.Equal(Color.Red.ToArgb(), image.GetPixel(100, 75).ToArgb());
            }
        }

        [Fact]
        public void Hotkeys_FireWhileHiddenAndFollowTheCombo()
        {
            // The tray test shows that Close only hides Form1, so the hotkeys must still work
            // while it is hidden.
            form.Close();
            Xdotool("key F1");
            Assert.True(PumpUntil(() => File.Exists(Saved("Screenshot0.png"))));

            Find<ComboBox>("comboTake").SelectedItem = "Ctrl + B";
            Xdotool("key F1");
            // After the switch to Ctrl + B, F1 must not save anything within one second.
            Pump(1000);
            Assert.False(File.Exists(Saved("Screenshot1.png")));
            Xdotool("key ctrl+b");
            Assert.True(PumpUntil(() => File.Exists(Saved("Screenshot1.png"))));
        }

        [Fact]
        public void Logs_ListEverySavedPathAndShowAgainAfterClosing()
        {
            TakeScreenshot();
            TakeScreenshot();
            // The same FormLogs instance is reused for every show, so its field can be read once.
            var logs = Field<FormLogs>(form, "formLogs");

            Find<Button>("butLogs").PerformClick();
            Assert.Equal(new[] { Saved("Screenshot0.png"), Saved("Screenshot1.png") },
                ((ListBox)logs.Controls.Find("listLogs", true).Single()).Items.Cast<string>());
            // Close called from code reports CloseReason.UserClosing, so FormLogs cancels it and
            // only hides itself.
            logs.Close();
            Assert.False(logs.Visible);
            // The second click has to show the same hidden instance again.
            Find<Button>("butLogs").PerformClick();

            Assert.True(logs.Visible);
        }

        [Fact]
        public void Tray_ClosingHidesTheWindowAndMainFormShowsIt()
        {
            form.Close();
            Assert.False(form.Visible);
            Assert.False(form.IsDisposed);

            Field<ToolStripMenuItem>(form, "mainFormToolStripMenuItem").PerformClick();

            Assert.True(form.Visible);

            // A logoff or shutdown closes the form as Windows raises it, and is not cancelled.
            var shutdown = new FormClosingEventArgs(CloseReason.WindowsShutDown, false);
            // Calls the protected OnFormClosing by reflection with a shutdown reason, which raises
            // the form's FormClosing handlers.
            typeof(Form).GetMethod("OnFormClosing", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { shutdown });
            Assert.False(shutdown.Cancel);
        }
    }
}
