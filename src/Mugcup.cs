/*
 * Runs a one-window text editor whose window position, size, maximized state, edit font and colour
 * are read from a settings file at construction and written back when the window closes. The
 * constructor builds the controls first, because the loaded settings are applied to the edit area
 * created there. Closing copies the current state into the same Settings object and serializes it.
 * The File menu hands the edit area's text to an Output object for HTML or XHTML export, and the
 * Format menu changes the font and colour through a dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Magcup {
    /// <summary>
    /// アプリケーションのメインウィンドウ
    /// </summary>
    public class Mugcup : Form {
        // ---------------------------------------------------------
        // フィールドの宣言
        // ---------------------------------------------------------
        /// <summary>編集領域</summary>
        private TextBox editArea;
        /// <summary>設定情報</summary>
        private Settings settings;

        // ---------------------------------------------------------
        // メソッドの宣言
        // ---------------------------------------------------------
        /// <summary>
        /// アプリケーションのエントリポイント
        /// </summary>
        [STAThread]
        static void Main() {
            // Application.Run blocks in the message loop until the form closes, so FormClosing,
            // and with it the settings save, runs before this returns.
            Application.Run(new Mugcup());
        }

        /// <summary>
        /// メインウィンドウを作成する
        /// </summary>
        public Mugcup() {
            // Must come before the settings block below, because editArea stays null until this
            // creates it.
            InitializeComponent();

            // 設定情報を読み出してウィンドウと編集領域に反映する
            settings = Settings.Deserialize(Settings.SettingsFileName);
            // An empty point counts as no saved location, so the default placement is kept; Manual
            // is needed or the form's default start position would override Location when it is
            // shown.
            if (settings.WindowLocation != Point.Empty) {
                this.StartPosition = FormStartPosition.Manual;
                this.Location = settings.WindowLocation;
            }
            // An empty size means none was saved, and the form keeps its default size.
            if (settings.WindowSize != Size.Empty)
                this.Size = settings.WindowSize;
            // Set after Location and Size, so those become the bounds the window returns to when
            // un-maximized.
            if (settings.IsMaximized)
                this.WindowState = FormWindowState.Maximized;
            // The font is rebuilt from the three parts FormClosing saved separately.
            editArea.Font = new Font(
                settings.EditFontName, settings.EditFontSize, settings.EditFontStyle);
            // The colour is stored as the packed ARGB integer from ToArgb at close, so alpha
            // round-trips too.
            editArea.ForeColor = Color.FromArgb(settings.EditFontColor);
        }

        /// <summary>
        /// コントロールを作成して配置する
        /// </summary>
        private void InitializeComponent() {
            //-- ローカル変数の宣言 --
            MenuStrip menu = new MenuStrip();   //メニューバー
            ToolStripMenuItem fileMenu = new ToolStripMenuItem("ファイル(&F)");
            ToolStripMenuItem formatMenu = new ToolStripMenuItem("書式(&O)");

            //-- メソッド本体 --
            // 編集領域
            editArea = new TextBox();
            editArea.Multiline = true;
            editArea.ScrollBars = ScrollBars.Both;
            editArea.WordWrap = false;
            editArea.Dock = DockStyle.Fill;
            // メニュー
            fileMenu.DropDownItems.Add(
                new ToolStripMenuItem("HTML 形式で出力(&H)...", null, new EventHandler(HtmlMenuItem_Click)));
            fileMenu.DropDownItems.Add(
                new ToolStripMenuItem("XHTML 形式で出力(&T)...", null, new EventHandler(XhtmlMenuItem_Click)));
            fileMenu.DropDownItems.Add(
                new ToolStripMenuItem("終了(&X)", null, new EventHandler(ExitMenuItem_Click)));
            formatMenu.DropDownItems.Add(
                new ToolStripMenuItem("フォント(&F)...", null, new EventHandler(FontMenuItem_Click)));
            menu.Items.Add(fileMenu);
            menu.Items.Add(formatMenu);
            // ウィンドウ
            this.Text = Settings.ApplicationTitle;
            this.Controls.Add(editArea);
            this.Controls.Add(menu);
            this.MainMenuStrip = menu;
            this.FormClosing += new FormClosingEventHandler(Mugcup_FormClosing);
        }

        /// <summary>
        /// ウィンドウを閉じる時に、ウィンドウと編集領域の状態を設定ファイルに保存する
        /// </summary>
        private void Mugcup_FormClosing(object sender, FormClosingEventArgs e) {
            // 最大化されている時は、最後の通常の位置とサイズを残す
            if (this.WindowState == FormWindowState.Normal) {
                // A minimized window also skips this, so the previous normal bounds stay in the
                // settings.
                settings.WindowLocation = this.Location;
                settings.WindowSize = this.Size;
            }
            // Saved in every state, so closing while minimized stores false.
            settings.IsMaximized = (this.WindowState == FormWindowState.Maximized);
            settings.EditFontName = editArea.Font.Name;
            settings.EditFontSize = editArea.Font.Size;
            settings.EditFontStyle = editArea.Font.Style;
            settings.EditFontColor = editArea.ForeColor.ToArgb();
            // The same object that was loaded is written back, so every value copied above
            // replaces the one that was read.
            Settings.Serialize(Settings.SettingsFileName, settings);
        }

        /// <summary>
        /// [フォント] メニュー: 編集領域のフォントと色をダイアログボックスで選ぶ
        /// </summary>
        private void FontMenuItem_Click(object sender, EventArgs e) {
            FontDialog dlg = new FontDialog();
            // The dialog is seeded with the current font and colour, so OK without changes keeps
            // them as they are.
            dlg.ShowColor = true;
            dlg.Font = editArea.Font;
            dlg.Color = editArea.ForeColor;
            if (dlg.ShowDialog() == DialogResult.OK) {
                editArea.Font = dlg.Font;
                editArea.ForeColor = dlg.Color;
                // Mono はフォントの変更で編集領域の高さを変えるので、配置をやり直す
                this.PerformLayout();
            }
        }

        /// <summary>
        /// [HTML 形式で出力] メニュー: 編集領域の本文を HTML で出力する
        /// </summary>
        private void HtmlMenuItem_Click(object sender, EventArgs e) {
            // A new Output is made on each click, and the text is passed through its body field
            // before the export call.
            Output output = new Output();
            output.body = editArea.Text;
            output.Html();
        }

        /// <summary>
        /// [XHTML 形式で出力] メニュー: 編集領域の本文を XHTML で出力する
        /// </summary>
        private void XhtmlMenuItem_Click(object sender, EventArgs e) {
            Output output = new Output();
            output.body = editArea.Text;
            output.Xhtml();
        }

        /// <summary>
        /// [終了] メニュー: ウィンドウを閉じる
        /// </summary>
        private void ExitMenuItem_Click(object sender, EventArgs e) {
            // Close raises FormClosing, so quitting from the menu saves settings just as closing
            // the window does.
            this.Close();
        }
    }
}
