/*
 * Drives the main window through its real menus and dialogs, then checks the window state and the
 * files the program writes. Modal dialogs are handled by arming a timer with OnDialog before
 * clicking a menu item: the tick runs inside the dialog's message loop, takes the last open form
 * as the dialog and presses its buttons. Parallel runs are disabled because the tests share one
 * settings file and the application's open-forms list. xUnit makes a new instance per test and
 * calls Dispose after each, so the settings file never carries over between tests.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Magcup {
    /// <summary>
    /// メインウィンドウのテスト
    /// </summary>
    public class MugcupTests : IDisposable {
        /// <summary>編集領域に入れる本文</summary>
        private const string Body = "一行目\r\n{0} と {1}\r\n三行目 <&>";
        /// <summary>出力される文書の本文以降 (&amp;、&lt;、&gt; は文字参照になる)</summary>
        private const string Pre =
            "<pre>\n一行目\r\n{0} と {1}\r\n三行目 &lt;&amp;&gt;\n</pre>\n</body>\n</html>";

        /// <summary>ウィンドウを閉じると書かれる設定ファイルを消す</summary>
        public void Dispose() {
            // File.Delete does not throw when the file is missing, which covers tests that never
            // closed a window.
            File.Delete(Settings.SettingsFileName);
        }

        /// <summary>
        /// プログラムが開くウィンドウにはタイトルと編集領域があり、[終了] で閉じる
        /// </summary>
        [Fact]
        public void MainWindowHasTitleAndEditArea() {
            using (Mugcup form = new Mugcup()) {
                form.Show();
                Assert.Equal("Mugcup", form.Text);
                Assert.True(EditArea(form).Multiline);
                Assert.Equal(DockStyle.Fill, EditArea(form).Dock);
                // PerformClick runs the exit handler, and closing a shown modeless form disposes
                // it.
                MenuItem(form, "終了(&X)").PerformClick();
                Assert.True(form.IsDisposed);
            }
        }

        /// <summary>
        /// [HTML 形式で出力] は編集領域の本文を Shift_JIS の HTML に書き出す
        /// </summary>
        [Fact]
        public void HtmlMenuItemWritesPage() {
            // The braces in Body and Pre are literal text, so this also requires the exporter to
            // copy them unchanged, while only the three markup characters become references.
            Assert.Equal(@"<!DOCTYPE HTML PUBLIC ""-//W3C//DTD HTML 4.01//EN""
        ""http://www.w3.org/TR/html4/strict.dtd"">
<html>
<head>
<meta http-equiv=""Content-Type"" content=""text/html; charset=Shift_JIS"">
<title>無題</title>
<meta name=""generator"" content=""Mugcup"">
</head>
<body>
" + Pre, SaveThrough("HTML 形式で出力(&H)...", "Save"));
        }

        /// <summary>
        /// [XHTML 形式で出力] は編集領域の本文を Shift_JIS の XHTML に書き出す
        /// </summary>
        [Fact]
        public void XhtmlMenuItemWritesPage() {
            Assert.Equal(@"<?xml version=""1.0"" encoding=""Shift_JIS""?>
<!DOCTYPE html PUBLIC ""-//W3C//DTD XHTML 1.1//EN""
    ""http://www.w3.org/TR/xhtml11/DTD/xhtml11.dtd"">
<html xmlns=""http://www.w3.org/1999/xhtml"" xml:lang=""ja"">
<head>
<title>無題</title>
<meta name=""generator"" content=""Mugcup"" />
</head>
<body>
" + Pre, SaveThrough("XHTML 形式で出力(&T)...", "Save"));
        }

        /// <summary>
        /// 保存ダイアログを取り消すとファイルは書かれない
        /// </summary>
        [Fact]
        public void CancelledSaveWritesNothing() {
            // Null means nothing was written at the fresh temporary path.
            Assert.Null(SaveThrough("HTML 形式で出力(&H)...", "Cancel"));
        }

        /// <summary>
        /// 設定ファイルの位置、サイズ、フォントと色がウィンドウに戻り、閉じる時に新しい値が保存される
        /// </summary>
        [Fact]
        public void SettingsComeBackAndAreKeptAtClose() {
            Settings saved = new Settings();
            saved.WindowLocation = new Point(120, 80);
            saved.WindowSize = new Size(400, 300);
            saved.EditFontName = FontFamily.GenericMonospace.Name;
            saved.EditFontSize = 15;
            saved.EditFontColor = Color.Blue.ToArgb();
            // Written before the form is built, so the constructor reads these values.
            Settings.Serialize(Settings.SettingsFileName, saved);
            using (Mugcup form = new Mugcup()) {
                form.Show();
                Assert.Equal(saved.WindowLocation, form.Location);
                Assert.Equal(saved.WindowSize, form.Size);
                Assert.Equal(new Font(saved.EditFontName, 15), EditArea(form).Font);
                Assert.Equal(saved.EditFontColor, EditArea(form).ForeColor.ToArgb());
                // Moved while in the normal state, so FormClosing saves it; Size is left alone,
                // which is why the kept size equals the saved one.
                form.Location = new Point(60, 40);
                EditArea(form).Font = new Font(saved.EditFontName, 12, FontStyle.Bold);
                // Close rather than Dispose, so FormClosing runs and writes the file before the
                // using block ends.
                form.Close();
            }
            Settings kept = Settings.Deserialize(Settings.SettingsFileName);
            Assert.Equal(new Point(60, 40), kept.WindowLocation);
            Assert.Equal(saved.WindowSize, kept.WindowSize);
            Assert.Equal(saved.EditFontName, kept.EditFontName);
            Assert.Equal(12, kept.EditFontSize);
            Assert.Equal(FontStyle.Bold, kept.EditFontStyle);
            Assert.Equal(saved.EditFontColor, kept.EditFontColor);

            // 最大化の設定はウィンドウを最大化して開く
            kept.IsMaximized = true;
            Settings.Serialize(Settings.SettingsFileName, kept);
            // The form is not shown, so this checks the maximized state set by the constructor
            // alone.
            using (Mugcup form = new Mugcup())
                Assert.Equal(FormWindowState.Maximized, form.WindowState);
        }

        /// <summary>
        /// [フォント] はダイアログで選んだフォントと色を編集領域に付け、編集領域はウィンドウを満たしたままになる
        /// </summary>
        [Fact]
        public void FontMenuItemSetsEditFont() {
            using (Mugcup form = new Mugcup()) {
                form.Show();
                // Armed before the click, because ShowDialog blocks until the dialog closes.
                OnDialog(delegate(Form dialog) {
                    // The whole control tree is walked because the lists sit inside groups;
                    // controls are found by their contents and their parent's caption, which
                    // requires the dialog to be a managed Form.
                    foreach (Control c in All(dialog)) {
                        if (c is ListBox && ((ListBox) c).Items.Contains("Bold"))
                            ((ListBox) c).SelectedItem = "Bold";
                        if (c is ComboBox && c.Parent.Text == "Effects")
                            ((ComboBox) c).SelectedIndex = 9;     // Red
                    }
                    // OK closes the dialog with DialogResult.OK, so the handler applies the font
                    // and colour.
                    Click(dialog, "OK");
                });
                MenuItem(form, "フォント(&F)...").PerformClick();
                TextBox editArea = EditArea(form);
                Assert.Equal(FontStyle.Bold, editArea.Font.Style);
                Assert.Equal(Color.Red.ToArgb(), editArea.ForeColor.ToArgb());
                // Checks that the re-layout after the font change leaves the filled edit area
                // reaching the bottom of the client area.
                Assert.Equal(form.ClientSize.Height, editArea.Bottom);
            }
        }

        /// <summary>
        /// 本文を入れたウィンドウで出力メニューを選び、保存ダイアログで新しいファイル名を与えて
        /// button を押す。書かれたファイルを Shift_JIS で読んで返す (無ければ null)。
        /// </summary>
        private static string SaveThrough(string menuText, string button) {
            // A new GUID name cannot already exist, so File.Exists afterwards shows only what the
            // export wrote.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".html");
            using (Mugcup form = new Mugcup()) {
                form.Show();
                EditArea(form).Text = Body;
                OnDialog(delegate(Form dialog) {
                    ComboBox fileName = null;
                    foreach (Control c in All(dialog))
                        if (c.GetType() == typeof(ComboBox) && (fileName == null || c.Top < fileName.Top))
                            fileName = (ComboBox) c;
                    // A full path is typed so the file lands in the temporary folder whatever
                    // folder the dialog starts in.
                    fileName.Text = path;
                    Click(dialog, button);
                });
                // Returns only after the dialog has closed and any file has been written.
                MenuItem(form, menuText).PerformClick();
            }
            if (!File.Exists(path)) return null;
            // Read as Shift_JIS, so the Japanese lines match only if the file was written in that
            // encoding; the file is removed before returning.
            string page = File.ReadAllText(path, Encoding.GetEncoding("SHIFT-JIS"));
            File.Delete(path);
            return page;
        }

        /// <summary>次に開くダイアログを action で操作する</summary>
        private static void OnDialog(Action<Form> action) {
            // A Windows Forms timer ticks on the UI thread through the message loop, so it still
            // fires while the modal dialog's loop is running; 200 ms gives the dialog time to
            // open.
            Timer timer = new Timer();
            timer.Interval = 200;
            timer.Tick += delegate {
                // Stopped first so the action runs once, even if it blocks inside another loop.
                timer.Stop();
                // The most recently opened form is taken to be the dialog.
                action(Application.OpenForms[Application.OpenForms.Count - 1]);
            };
            timer.Start();
        }

        /// <summary>parent の中の、Text が text のボタンを押す</summary>
        private static void Click(Control parent, string text) {
            // Presses every matching button, not just the first; the list is built before any
            // click.
            foreach (Control c in All(parent))
                if (c is Button && c.Text == text) ((Button) c).PerformClick();
        }

        /// <summary>parent の中のすべてのコントロールを返す</summary>
        private static List<Control> All(Control parent) {
            // Depth-first, with each control listed before its children.
            List<Control> list = new List<Control>();
            foreach (Control c in parent.Controls) {
                list.Add(c);
                list.AddRange(All(c));
            }
            return list;
        }

        /// <summary>ウィンドウの編集領域を返す</summary>
        private static TextBox EditArea(Form form) {
            // Only direct children of the form are searched, where the edit area is added.
            foreach (Control c in form.Controls)
                if (c is TextBox) return (TextBox) c;
            return null;
        }

        /// <summary>ウィンドウのメニュー項目を返す</summary>
        private static ToolStripMenuItem MenuItem(Form form, string text) {
            // Looks one level deep under each top-level menu and returns null when no item's text
            // matches.
            foreach (ToolStripMenuItem menu in form.MainMenuStrip.Items)
                foreach (ToolStripItem item in menu.DropDownItems)
                    if (item.Text == text) return (ToolStripMenuItem) item;
            return null;
        }
    }
}
