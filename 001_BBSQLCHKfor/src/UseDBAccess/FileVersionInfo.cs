/*
 * Builds a table of version details for the files in a folder, either its top level or the whole
 * tree. Both public methods use GetVersionTable, which returns a table with the same eight text
 * columns on every path. The table is empty when the folder is blank or missing, and it holds only
 * the rows read so far if listing or reading fails part way.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SysKobo.Stdlib;

namespace UseDBAccess
{
    /// <summary>
    /// フォルダのファイルのバージョン一覧
    /// </summary>
    public static class FileVersionInfo
    {
        /// <summary>
        /// フォルダ直下のファイル
        /// </summary>
        public static DataTable GetViewVersion(Form owner, string folder)
        {
            return GetVersionTable(owner, folder, SearchOption.TopDirectoryOnly);
        }

        /// <summary>
        /// フォルダ配下（サブフォルダを含む）全部のファイル
        /// </summary>
        public static DataTable GetViewVersionAll(Form owner, string folder)
        {
            return GetVersionTable(owner, folder, SearchOption.AllDirectories);
        }

        private static DataTable GetVersionTable(Form owner, string folder, SearchOption option)
        {
            var dt = new DataTable("VersionList");
            foreach (string col in new[] { "フォルダ", "ファイル名", "ファイルバージョン", "製品バージョン", "製品名", "会社名", "サイズ", "更新日時" })
                dt.Columns.Add(col);
            // A blank folder gives the empty table with no message, unlike a missing folder.
            if (string.IsNullOrEmpty(folder))
                return dt;
            folder = Tool.PathReplace(folder);
            if (!Directory.Exists(folder))
            {
                errinfo.MsgShow(owner, "フォルダがありません。" + Environment.NewLine + folder);
                return dt;
            }
            try
            {
                // Files are sorted by full path, so entries from each subfolder stay together.
                foreach (string file in Directory.GetFiles(folder, "*", option).OrderBy(f => f))
                {
                    var fv = System.Diagnostics.FileVersionInfo.GetVersionInfo(file);
                    var fi = new FileInfo(file);
                    // Size gets thousands separators (1234567 bytes becomes "1,234,567") and the
                    // time uses a fixed format, so every value is stored as text.
                    dt.Rows.Add(fi.DirectoryName, fi.Name, fv.FileVersion, fv.ProductVersion, fv.ProductName, fv.CompanyName,
                                fi.Length.ToString("#,0"), fi.LastWriteTime.ToString("yyyy/MM/dd HH:mm:ss"));
                }
            }
            catch (Exception ex)
            {
                // Rows already added stay in the returned table.
                errinfo.MsgShow(owner, ex);
            }
            return dt;
        }
    }
}
