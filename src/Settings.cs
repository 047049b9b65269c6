/*
 * Holds window placement and editor font settings and saves them as XML next to the executable.
 * Serialize writes every public instance field through XmlSerializer. Deserialize reads them back,
 * or returns a new instance with default values when the file does not exist. The static file
 * paths are built from Application.StartupPath when the class is first used.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Drawing;
using System.Windows.Forms;

namespace Magcup {
    /// <summary>
    /// アプリケーションの設定情報。実行ファイルとともにアプリケーションに保存される。
    /// </summary>
    public class Settings {
        /// <summary>アプリケーションのタイトル</summary>
        public static readonly string ApplicationTitle = "Mugcup";
        /// <summary>設定ファイル</summary>
        public static readonly string SettingsFileName =
            Path.Combine(Application.StartupPath, "Magcup.xml");
        /// <summary>指示線の設定ファイル</summary>
        public static readonly string LineFileName =
            Path.Combine(Application.StartupPath, "Line.txt");
        /// <summary>作成日の設定ファイル</summary>
        public static readonly string DateFileName =
            Path.Combine(Application.StartupPath, "Date.txt");

        // ---------------------------------------------------------
        // フィールドの宣言
        // ---------------------------------------------------------
        /// <summary>ウィンドウの Location</summary>
        public Point WindowLocation = Point.Empty;
        /// <summary>ウィンドウの Size</summary>
        public Size WindowSize = Size.Empty;
        /// <summary>
        /// ウィンドウの WindowState。
        /// Normal の時は false で Maximized の時は true が格納される。
        /// Minimized は使われない。
        /// </summary>
        [XmlElement("Maximized")]
        public bool IsMaximized = false;

        /// <summary>編集領域の表示フォントの名前</summary>
        public string EditFontName = Control.DefaultFont.Name;
        /// <summary>編集領域の表示フォントのサイズ</summary>
        public float EditFontSize = Control.DefaultFont.Size;
        /// <summary>編集領域の表示フォントのスタイル</summary>
        public FontStyle EditFontStyle = FontStyle.Regular;
        /// <summary>編集領域の表示フォントの色</summary>
        public int EditFontColor = SystemColors.WindowText.ToArgb();

        // ---------------------------------------------------------
        // メソッドの宣言
        // ---------------------------------------------------------
        /// <summary>
        /// 設定情報を設定ファイルに保存する
        /// </summary>
        /// <param name="fileName">設定ファイル名</param>
        public static void Serialize(string fileName, Settings obj) {
            // 引数のチェック
            if (fileName == null)
                throw new ArgumentNullException("fileName");

            // 設定ファイルに保存する
            using (FileStream fs = new FileStream(
                    fileName, FileMode.Create))
            {
                // XmlSerializer writes public fields, so window location, size, state, font name,
                // size, style and ARGB color all land in the file; IsMaximized is written under
                // the element name Maximized. FileMode.Create truncates an existing file first.
                XmlSerializer s = new XmlSerializer(typeof(Settings));
                s.Serialize(fs, obj);
            }
        }

        /// <summary>
        /// 設定情報を設定ファイルから読み出す
        /// </summary>
        /// <param name="fileName">設定ファイル名</param>
        public static Settings Deserialize(string fileName) {
            // 引数のチェック
            if (fileName == null)
                throw new ArgumentNullException("fileName");

            // ローカル変数の宣言
            Settings settings = null;   // 設定情報

            // A missing file is not an error: the first run gets defaults from the field
            // initializers, such as the control default font and the system window text color.
            if (File.Exists(fileName)) {
                // 設定ファイルを読み出す
                using (FileStream fs = new FileStream(
                        fileName, FileMode.Open, FileAccess.Read))
                {
                    XmlSerializer ser
                        = new XmlSerializer(typeof(Settings));
                    // Elements absent from the file leave their field at its initializer value,
                    // because the serializer constructs the object first and then sets only what
                    // it reads. A malformed file makes Deserialize throw InvalidOperationException
                    // rather than fall back to defaults.
                    settings = (Settings) ser.Deserialize(fs);
                }
            } else {
                // 新規作成
                settings = new Settings();
            }

            return settings;
        }
    }
}
