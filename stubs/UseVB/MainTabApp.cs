// UseVB.dll (メーカーの別製品、リポジトリにない) の代わり。
// ExcelControl.CreateBarcode が Tool.LoadClass(…"UseVB.dll", "UseVB.MainTabApp") で読み込み、
// CreateBarcodeToClipboard(MenuParam) を呼ぶ。バーコードは ZXing.Net で作る。
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;
using System.Windows.Forms;
using SysKobo.Controls.DataGridMenu;
using ZXing;

namespace UseVB
{
    public class MainTabApp
    {
        /// <summary>
        /// バーコード作成（strTitle: 値、bForced: QRコード、strOptions: 保存先 .jpg）
        /// 画像をファイルとクリップボードに出力する
        /// </summary>
        public void CreateBarcodeToClipboard(MenuParam mp)
        {
            BarcodeWriter writer = new BarcodeWriter
            {
                Format = mp.bForced ? BarcodeFormat.QR_CODE : BarcodeFormat.CODE_128,
                Options = { Width = mp.bForced ? 200 : 300, Height = mp.bForced ? 200 : 80, Margin = 2 }
            };
            writer.Options.Hints[EncodeHintType.CHARACTER_SET] = "UTF-8";

            // 画像はクリップボードが貼り付けの時に読む：破棄しない。保存先の '\' は Windows と同じくフォルダの区切り
            Bitmap bmp = writer.Write(mp.strTitle);
            bmp.Save(mp.strOptions.Replace('\\', Path.DirectorySeparatorChar), ImageFormat.Jpeg);
            // Windows のアプリと同じく "PNG" 形式も置く（Mono のクリップボードは Bitmap を運ばない）
            DataObject data = new DataObject(DataFormats.Bitmap, bmp);
            using (MemoryStream ms = new MemoryStream())
            {
                bmp.Save(ms, ImageFormat.Png);
                data.SetData("PNG", false, ms.ToArray());
            }
            Clipboard.SetDataObject(data, true);
        }
    }
}
