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

        // ---------------------------------------------------------
        // メソッドの宣言
        // ---------------------------------------------------------
        /// <summary>
        /// アプリケーションのエントリポイント
        /// </summary>
        [STAThread]
        static void Main() {
            Application.Run(new Mugcup());
        }

        /// <summary>
        /// メインウィンドウを作成する
        /// </summary>
        public Mugcup() {
            InitializeComponent();
        }

        /// <summary>
        /// コントロールを作成して配置する
        /// </summary>
        private void InitializeComponent() {
            //-- ローカル変数の宣言 --
            MenuStrip menu = new MenuStrip();   //メニューバー
            ToolStripMenuItem fileMenu = new ToolStripMenuItem("ファイル(&F)");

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
            menu.Items.Add(fileMenu);
            // ウィンドウ
            this.Text = Settings.ApplicationTitle;
            this.Controls.Add(editArea);
            this.Controls.Add(menu);
            this.MainMenuStrip = menu;
        }

        /// <summary>
        /// [HTML 形式で出力] メニュー: 編集領域の本文を HTML で出力する
        /// </summary>
        private void HtmlMenuItem_Click(object sender, EventArgs e) {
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
            this.Close();
        }
    }
}
