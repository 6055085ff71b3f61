using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using SysKobo.Stdlib;

namespace CryptographyConversion
{
    /// <summary>
    /// DES 鍵（des/md5）
    /// </summary>
    public static class DES
    {
        /// <summary>
        /// 取り込んだ DES 鍵
        /// </summary>
        public static byte[] Key { get; private set; }

        /// <summary>
        /// 利用者の鍵ファイル（個人用フォルダの DES.key）の合言葉から MD5 で DES 鍵を作って取り込む。
        /// 鍵ファイルがない・空・弱い鍵のときは false（接続先のパスワードを読ませない）
        /// </summary>
        public static bool KeyImport()
        {
            string strKeyFile = Path.Combine(Tool.GetPersonalPath(), "DES.key");
            try
            {
                // The phrase is trimmed, so a file holding only whitespace counts as empty.
                string strPhrase = File.ReadAllText(strKeyFile).Trim();
                if (strPhrase.Length == 0)
                    return false;
                using (MD5 md5 = MD5.Create())
                using (System.Security.Cryptography.DES des = System.Security.Cryptography.DES.Create())
                {
                    // DES keys are 8 bytes. MD5 yields 16 bytes, so only hash bytes 0 to 7 are
                    // kept.
                    byte[] key = new byte[8];
                    Array.Copy(md5.ComputeHash(Encoding.UTF8.GetBytes(strPhrase)), key, key.Length);
                    // The DES Key setter throws CryptographicException for weak and semi-weak
                    // keys. Assigning it first means Key is set only for a key that passed that
                    // check.
                    des.Key = key;
                    Key = key;
                }
                return true;
            }
            catch (IOException ex)
            {
                errinfo.WarningLog(null, ex, nameof(KeyImport));
            }
            catch (CryptographicException ex)
            {
                errinfo.WarningLog(null, ex, nameof(KeyImport));
            }
            return false;
        }
    }
}
