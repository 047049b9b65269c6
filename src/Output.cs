/*
 * Writes the current title and body to a file chosen by the user, either as an HTML 4.01 page or
 * as an XHTML 1.1 page. Html and Xhtml each ask SelectFileName for a path through a save dialog
 * and stop when it comes back empty. Otherwise they fill a fixed template with Escape applied to
 * title and body, and write the result in Shift_JIS, overwriting any existing file. The body goes
 * inside a pre element, so its line breaks and spacing appear as typed. Callers set the public
 * title and body fields before calling either output method.
 */
using System;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace Magcup {
    /// <summary>
    /// Mugcup から情報を受け取り、指定されたファイル形式に変換して出力する
    /// </summary>
    public class Output {
        // SaveFileDialog コントロールのフィルタのインデックス
        private const int FILTER_HTML   = 1;    //HTMLドキュメント
        private const int FILTER_XHTML  = 1;    //XHTMLドキュメント

        /// <summary>タイトル</summary>
        public string title = "無題";
        /// <summary>本文</summary>
        public string body = String.Empty;

        /// <summary>
        /// 本文を HTML に変換して出力する。
        /// </summary>
        public void Html() {
            //-- ローカル変数の宣言 --
            string outputFileName;  //出力先のファイル名

            //-- メソッド本体 --
            // 出力先のファイル名を求める
            outputFileName = SelectFileName(FILTER_HTML);
            // 文書ファイルを出力する
            if (outputFileName != String.Empty) {
                //-- 文書イメージの作成 --
                string docImage = "" +
                    "<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01//EN\"\n" +
                    "        \"http://www.w3.org/TR/html4/strict.dtd\">\n" +
                    "<html>\n" +
                    "<head>\n" +
                    "<meta http-equiv=\"Content-Type\" content=\"text/html; " +
                    "charset=Shift_JIS\">\n" +
                    "<title>{0}</title>\n" +
                    "<meta name=\"generator\" content=\"Mugcup\">\n" +
                    "</head>\n" +
                    "<body>\n<pre>\n{1}\n</pre>\n</body>\n" +
                    "</html>";
                // Only the template is parsed for placeholders; braces inside title or body are
                // passed as arguments and kept literally. Both fields must be non-null, since
                // Escape calls Replace on them.
                docImage = String.Format(docImage, Escape(this.title), Escape(this.body));

                //-- ファイルの書き出し --
                using (StreamWriter sw = new StreamWriter(
                        outputFileName,
                        false, Encoding.GetEncoding("SHIFT-JIS")))
                {
                    // The file is opened with append set to false, so an existing file is
                    // replaced; the text is encoded as Shift_JIS to match the charset declared in
                    // the meta element.
                    sw.Write(docImage);
                    sw.Flush();
                }
            }
        }

        /// <summary>
        /// 本文を XHTML に変換して出力する。
        /// </summary>
        public void Xhtml() {
            //-- ローカル変数の宣言 --
            string outputFileName;  //出力先のファイル名

            //-- メソッド本体 --
            // 出力先のファイル名を求める
            outputFileName = SelectFileName(FILTER_XHTML);
            // 文書ファイルを出力する
            if (outputFileName != String.Empty) {
                //-- 文書イメージの作成 --
                string docImage = "" +
                    "<?xml version=\"1.0\" encoding=\"Shift_JIS\"?>\n"+
                    "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.1//EN\"\n" +
                    "    \"http://www.w3.org/TR/xhtml11/DTD/xhtml11.dtd\">\n" +
                    "<html xmlns=\"http://www.w3.org/1999/xhtml\" xml:lang=\"ja\">\n" +
                    "<head>\n" +
                    "<title>{0}</title>\n" +
                    "<meta name=\"generator\" content=\"Mugcup\" />\n" +
                    "</head>\n" +
                    "<body>\n<pre>\n{1}\n</pre>\n</body>\n" +
                    "</html>";
                // Same substitution as in Html: {0} receives the escaped title and {1} the escaped
                // body, and the XML declaration names Shift_JIS to match the writer below.
                docImage = String.Format(docImage, Escape(this.title), Escape(this.body));

                //-- ファイルの書き出し --
                using (StreamWriter sw = new StreamWriter(
                        outputFileName,
                        false, Encoding.GetEncoding("SHIFT-JIS")))
                {
                    sw.Write(docImage);
                    sw.Flush();
                }
            }
        }

        /// <summary>
        /// 出力先のファイル名をダイアログボックスで取得する
        /// </summary>
        /// <param name="index">ダイアログボックスのフィルタのインデックス</param>
        /// <returns>出力先のファイル名</returns>
        private string SelectFileName(int index) {
            //-- ローカル変数の宣言 --
            string fileName = String.Empty;     //ファイル名
            SaveFileDialog dlg = new SaveFileDialog();  //SaveFileDialog

            //-- メソッド本体 --
            // ダイアログボックスを設定する
            dlg.Filter =
                "HTML ドキュメント (*.htm;*.html)|*.htm;*.html|" +
                "テキスト ドキュメント (*.txt)|*.txt|すべてのファイル|*.*";
            // FilterIndex counts from 1, so a value of 1 preselects the HTML entry, 2 the text
            // entry and 3 all files.
            dlg.FilterIndex = index;
            dlg.Title = "出力";
            // ダイアログボックスを表示する
            if (dlg.ShowDialog() == DialogResult.OK)
                fileName = dlg.FileName;

            // An empty string means the dialog was cancelled or closed; Html and Xhtml skip
            // writing in that case.
            return fileName;
        }

        /// <summary>
        /// HTML と XHTML で特別な意味を持つ文字 (&amp;、&lt;、&gt;) を文字参照に置き換える
        /// </summary>
        /// <param name="text">置き換える文字列</param>
        /// <returns>置き換えた文字列</returns>
        private static string Escape(string text) {
            // The ampersand must be replaced first, or the ampersands just added in &lt; and &gt;
            // would be escaped again. Example: "a<b & c" becomes "a&lt;b &amp; c".
            return text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
        }
    }
}
