/*
 * Checks the rules of Settings.Deserialize and Serialize against a throwaway temporary file:
 * defaults when no file exists, ArgumentNullException for a null path, the maximized flag read
 * from a Maximized element, reading while another stream holds the file open for reading with
 * shared reads, and InvalidOperationException for malformed XML.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Magcup {
    /// <summary>
    /// 設定情報の読み書きの規則のテスト
    /// </summary>
    public class SettingsTests {
        /// <summary>
        /// ファイルが無ければ既定値、null の名前は例外、状態は Maximized 要素から読み、読み出し専用で開き、壊れたファイルは例外
        /// </summary>
        [Fact]
        public void DeserializeRules() {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            // The GUID-named path does not exist yet, so this exercises the missing-file defaults.
            Settings defaults = Settings.Deserialize(path);
            Assert.Equal(Point.Empty, defaults.WindowLocation);
            Assert.Equal(Size.Empty, defaults.WindowSize);
            Assert.False(defaults.IsMaximized);
            Assert.Equal(Control.DefaultFont.Name, defaults.EditFontName);

            Assert.Throws<ArgumentNullException>(delegate { Settings.Deserialize(null); });
            Assert.Throws<ArgumentNullException>(delegate { Settings.Serialize(null, defaults); });

            // The document has only Maximized, so the other elements may be absent.
            File.WriteAllText(path, "<Settings><Maximized>true</Maximized></Settings>");
            Assert.True(Settings.Deserialize(path).IsMaximized);
            // 設定ファイルは読み出し専用で開くので、他が読んでいる間も読める
            using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                Assert.True(Settings.Deserialize(path).IsMaximized);

            // The root element is never closed, so the document is malformed.
            File.WriteAllText(path, "<Settings>");
            Assert.Throws<InvalidOperationException>(delegate { Settings.Deserialize(path); });
            File.Delete(path);
        }
    }
}
