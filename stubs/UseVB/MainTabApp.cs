// UseVB.dll (メーカーの別製品、リポジトリにない) の代わり。
// ExcelControl.CreateBarcode が Tool.LoadClass(…"UseVB.dll", "UseVB.MainTabApp") で読み込み、
// CreateBarcodeToClipboard(MenuParam) を呼ぶ。バーコードは ZXing.Net で作る。
using System.Drawing;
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

            using (Bitmap bmp = writer.Write(mp.strTitle))
            {
                bmp.Save(mp.strOptions, ImageFormat.Jpeg);
                Clipboard.SetImage(bmp);
            }
        }
    }
}
