using System;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Magcup {
    /// <summary>
    /// メインウィンドウのテスト
    /// </summary>
    public class MugcupTests {
        /// <summary>
        /// プログラムが開くウィンドウにはタイトルと編集領域があり、[終了] で閉じる
        /// </summary>
        [Fact]
        public void MainWindowHasTitleAndEditArea() {
            using (Mugcup form = new Mugcup()) {
                form.Show();
                TextBox editArea = EditArea(form);
                editArea.Text = "入力";
                Assert.Equal("Mugcup", form.Text);
                Assert.True(editArea.Multiline);
                Assert.Equal(DockStyle.Fill, editArea.Dock);
                Assert.Equal("入力", editArea.Text);
                MenuItem(form, "終了(&X)").PerformClick();
                Assert.True(form.IsDisposed);
            }
        }

        /// <summary>ウィンドウの編集領域を返す</summary>
        private static TextBox EditArea(Form form) {
            foreach (Control c in form.Controls)
                if (c is TextBox) return (TextBox) c;
            return null;
        }

        /// <summary>ウィンドウのメニュー項目を返す</summary>
        private static ToolStripMenuItem MenuItem(Form form, string text) {
            foreach (ToolStripMenuItem menu in form.MainMenuStrip.Items)
                foreach (ToolStripItem item in menu.DropDownItems)
                    if (item.Text == text) return (ToolStripMenuItem) item;
            return null;
        }
    }
}
