/*
 * Builds DataSet tables that describe the machine's printers and the instances of any WMI class.
 * GetPrinterInfoList first collects WMI Win32_Printer entries, each with a host address looked up
 * through its TCP/IP port. It then walks the printers installed for System.Drawing.Printing and
 * reads each one's page settings and its spooler PRINTER_INFO_2 structure. It merges the port,
 * driver and address of the WMI entry with the same name into one row. Getwin32Provider lists the
 * names of a WMI class's instances and, through its overload, appends every non-null property of
 * each matching instance as a name/value row. String values placed inside WQL quotes go through
 * EscapeWql first.
 */
using System;
using System.Collections;
using System.Data;
using System.Management;
using System.Runtime.InteropServices;
using System.Drawing.Printing;
using SysKobo;

namespace UseDBAccess
{
    public class PrinterInfo
    {
        /// <summary>
        /// Returns a DataSet with one untyped twelve-column table, one row per name in
        /// PrinterSettings.InstalledPrinters, in that enumeration's order.
        /// </summary>
        public DataSet GetPrinterInfoList()
        {
            string defPrinterName    = string.Empty;
            // Reset to empty before each printer's lookup, so a printer with no WMI match gets an
            // empty address instead of the previous printer's.
            string printeripaddress  = string.Empty;
            DataSet ds               = null;
            DataTable dt             = new DataTable();

            // テーブル生成
            dt.Columns.Add("プリンタ名称");
            dt.Columns.Add("通常使うプリンタ");
            dt.Columns.Add("用紙トレイ");
            dt.Columns.Add("用紙サイズ");
            dt.Columns.Add("原稿の向き");
            dt.Columns.Add("ドキュメント");
            dt.Columns.Add("共有");
            dt.Columns.Add("ポート");
            dt.Columns.Add("両面");
            dt.Columns.Add("モデル");
            dt.Columns.Add("printeripaddress");
            dt.Columns.Add("状態");


            try
            {
                // デバイス情報の取得
                System.Collections.ArrayList devInfos;
                // GetDeviceInfoTbl catches its own errors, so devInfos may be empty or partial;
                // printers without an entry keep the spooler's port and driver names.
                GetDeviceInfoTbl(out devInfos);

                // 既定のプリンタ名称の取得
                PrinterSettings settings = new PrinterSettings();
                // The default name must be read before the loop, because the loop reassigns
                // settings.PrinterName and the original value would be lost.
                defPrinterName = settings.PrinterName;

                // インストールされているプリンタでループ
                foreach (string printerName in PrinterSettings.InstalledPrinters)
                {
                    // Pointing the one PrinterSettings object at each printer in turn makes the
                    // PageSettings built from it, and CanDuplex, reflect that printer.
                    settings.PrinterName = printerName;
                    // ユーザー設定の値適用
                    PageSettings pageSettings = new PageSettings(settings);

                    string kamisyurui = pageSettings.PaperSource.SourceName;    // 用紙トレイ
                    string paperSize = pageSettings.PaperSize.PaperName;        // 用紙サイズ
                    bool isLandscape = pageSettings.Landscape;                  // true:横
                    bool isDuplex = settings.CanDuplex;                         // 両面

                    //PrinterInfo2の構造体取得
                    PRINTER_INFO_2 pInfo = GetPrinterInfo(printerName);
                    Console.WriteLine(printerName);

                    // When GetPrinterInfo fails it returns a default structure, so Status,
                    // Attributes, cJobs and the string fields are zero or null for that row.
                    PRINTER_STATUS status = (PRINTER_STATUS)pInfo.Status;                               // 状態（Status）
                    // The attribute word is ANDed with the fixed mask before the cast, so the bits
                    // it clears never appear in the status text.
                    PRINTER_ATTRIBUTE attributes = (PRINTER_ATTRIBUTE)(pInfo.Attributes & 0xFFFFE5BF);   // 属性

                    // デバイス情報から IPアドレス情報を取り出す
                    printeripaddress = string.Empty;
                    // Matches on exact equality between the installed printer name and the WMI
                    // Name.
                    foreach (PRINT_INFO devInfo in devInfos)
                    {
                        if (devInfo.Name == printerName)    // プリンタ名称が一致した場合
                        {
                            // IPアドレスは印刷ＤＢ登録時に使用
                            printeripaddress = devInfo.ipAddress;

                            // For a matched printer, the WMI port and driver names replace the
                            // spooler's values shown in the row.
                            pInfo.pPortName   = devInfo.PortName;
                            pInfo.pDriverName = devInfo.DriverName;

                            // Removing the match shortens the scan for later printers; the break
                            // right after is required because changing an ArrayList during foreach
                            // makes the next MoveNext throw.
                            devInfos.Remove(devInfo);
                            break;
                        }
                    }

                    // "○" marks the default printer and a duplex-capable one; orientation is 横
                    // when Landscape is true, else 縦. Status text: READY with NONE gives "", READY
                    // with attribute A gives "A", non-ready status S with NONE gives "S", and S
                    // with A gives "S, A".
                    dt.Rows.Add(
                                printerName                                                         // プリンタ名称
                              , (printerName == defPrinterName) ? "○" : string.Empty                // 通常使うプリンタ
                              , kamisyurui                                                          // 用紙トレイ
                              , paperSize                                                           // 用紙サイズ
                              , (isLandscape == true) ? "横" : "縦"                                 // 原稿の向き
                              , pInfo.cJobs                                                         // ドキュメント
                              , pInfo.pServerName                                                   // 共有
                              , pInfo.pPortName                                                     // ポート
                              , isDuplex ?  "○" : string.Empty                                     // 両面
                              , pInfo.pDriverName                                                   // モデル
                              , printeripaddress                                                    // IPアドレス
                              , ((status == PRINTER_STATUS.PRINTER_STATUS_READY) ? string.Empty : status.ToString())
                                 + ((attributes != PRINTER_ATTRIBUTE.PRINTER_ATTRIBUTE_NONE &&
                                    status != PRINTER_STATUS.PRINTER_STATUS_READY) ? ", " : string.Empty )
                                 + ((attributes == PRINTER_ATTRIBUTE.PRINTER_ATTRIBUTE_NONE) ? string.Empty : attributes.ToString())   // 状態
                                );
                }
            }
            finally
            {
                // データセットへの追加
                ds = new DataSet(); 
                // This runs even when the loop throws, but the exception then still propagates, so
                // a DataSet is returned only after the loop completes.
                ds.Tables.Add(dt);
            }

            return ds;
        }

        /// <summary>
        /// プリンタ情報の取得
        /// </summary>
        /// <param name="printerName"></param>
        /// <returns></returns>
        private SysKobo.PRINTER_INFO_2 GetPrinterInfo(string printerName)
        {
            // Opens a spooler handle and calls GetPrinter at level 2 twice, first for the size and
            // then to fill a buffer. It copies that buffer into the structure; any failure is
            // printed and the default structure is returned instead of throwing.
            IntPtr ptr = IntPtr.Zero;
            IntPtr pInfo = IntPtr.Zero;
            SysKobo.PRINTER_INFO_2 pi2 = new SysKobo.PRINTER_INFO_2();

            try
            {
                // プリンターハンドルのオープン
                if (SysKobo.Win32Api.OpenPrinter(printerName, out ptr, IntPtr.Zero) == false)
                {
                    throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
                }

                // ※Level = 2のとき、pInfoのNULLポインタを渡したとき Errorが返される
                // GetPrinter関数を実行してpcbNeededのサイズを取得
                int iLen;
                // With a null buffer and size 0 this call fails by design and only reports the
                // needed byte count in iLen, so its boolean result is ignored.
                SysKobo.Win32Api.GetPrinter(ptr, 2, IntPtr.Zero, 0, out iLen);

                // A non-positive size leaves nothing to read; the exception thrown here is caught
                // by the catch below.
                if (iLen <= 0)
                {
                    // ERROR;
                    throw new Exception("失敗しました。");
                }

                // The buffer must stay allocated until PtrToStructure has copied from it; the
                // finally frees it only after that.
                pInfo = Marshal.AllocHGlobal(iLen);//pInfoのポインタ

                if (SysKobo.Win32Api.GetPrinter(ptr, 2, pInfo, iLen, out iLen) == false)
                {
                    // ERROR;
                    throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
                }

                //PrinterInfo2の構造体取得
                pi2 = (SysKobo.PRINTER_INFO_2)Marshal.PtrToStructure(pInfo, typeof(SysKobo.PRINTER_INFO_2));
                // Returning inside try still runs the finally, so the handle is closed and the
                // buffer freed before the caller gets the structure.
                return pi2;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                // Runs on every path; FreeHGlobal does nothing when pInfo is still IntPtr.Zero, as
                // it is when a failure happens before allocation.
                SysKobo.Win32Api.ClosePrinter(ptr);
                // pInfoの領域開放
                Marshal.FreeHGlobal(pInfo);
            }
            // Reached only after a caught failure, returning the empty structure created at the
            // start.
            return pi2;
        }


        /// <summary>
        /// プリンタの IPアドレスを取得
        /// </summary>
        /// <param name="bPort">ポート"TRUE" or プリンタ"FALSE"</param>
        /// <param name="pportName">ポート名orプリンタ名</param>
        /// <returns>ipアドレス</returns>
        private string GetPrinterIPAddress(bool bPort, string pportName)
        {
            // true queries TCP/IP printer ports and false queries printers. LIKE '%value' matches
            // any Name ending in the value, e.g. "Port1" matches "MyPort1". The first instance
            // returned is formatted as "HostAddress (Description) Name".
            string ipAddress = string.Empty;
            string strPath = string.Empty;

            if (bPort) {
                strPath = string.Format("SELECT * from Win32_TCPIPPrinterPort WHERE Name LIKE '%{0}'", EscapeWql(pportName));
            } else {
                strPath = string.Format("SELECT * from Win32_Printer WHERE Name LIKE '%{0}'", EscapeWql(pportName));
            }

            using (ManagementObjectSearcher mos = new ManagementObjectSearcher(strPath)) {
            using (ManagementObjectCollection moc = mos.Get()) {
                try {
                    foreach (ManagementObject entry in moc) {
                        ipAddress = string.Format("{0} ({1}) {2}", entry["HostAddress"].ToString(), entry["Description"].ToString(), entry["Name"].ToString());
                        break;
                    }
                } catch (Exception ex) {
                    // An exception while enumerating or reading a property is printed, and the
                    // method returns whatever ipAddress holds, empty unless already set.
                    System.Console.WriteLine(ex.Message);
                }
            }
            }

            return ipAddress;
        }

        public DataSet Getwin32Provider(string strClass)
        {
            // Selects only Name for every instance of strClass; each non-null value is handed to
            // the overload, which runs a full query for instances whose Name ends with it.
            DataSet ds = null;
            DataTable dt = new DataTable();

            // テーブル生成
            dt.Columns.Add("Name");
            dt.Columns.Add("Value");
            dt.Columns.Add("Class");
            dt.Columns.Add("CKey");

            string strPath = string.Empty;
            strPath = string.Format("SELECT Name from {0} ", strClass);
            using (ManagementObjectSearcher mos = new ManagementObjectSearcher(strPath)) {
            using (ManagementObjectCollection moc = mos.Get()) {
                try {
                    foreach (ManagementObject entry in moc) {
                        foreach (var property in entry.Properties) {
                            Console.WriteLine(string.Format("{0}: {1}", property.Name, property.Value));
                            if (property.Value != null) {
                                // Because the overload matches by suffix, a name such as "Fax"
                                // also pulls in an instance named "MyFax", so the same instance's
                                // rows can appear more than once.
                                Getwin32Provider(dt, strClass, property.Value.ToString());
                            }
                        }
                    }
                } catch (Exception ex) {
                    // Errors go to SysKobo.Stdlib.errinfo.MsgShow and the console; the finally
                    // below still builds the DataSet.
                    SysKobo.Stdlib.errinfo.MsgShow(null, ex);
                    System.Console.WriteLine(ex.Message);
                } finally {
                    // データセットへの追加
                    ds = new DataSet();
                    // The table's Namespace records the queried class name; because this is in
                    // finally after a catch, the caller gets whatever rows were gathered before an
                    // error.
                    dt.Namespace = strClass;
                    ds.Tables.Add(dt);
                }
            }
            }

            return ds;
        }

        /// <summary>
        /// Appends one row per non-null property: property name, raw value, class, and the searched
        /// name in CKey. It always returns true; only ManagementException is caught here, so other
        /// exceptions reach the caller.
        /// </summary>
        public bool Getwin32Provider(DataTable dt, string strClass, string strName)
        {
            string strPath = string.Empty;
            strPath = string.Format("SELECT * from {0} WHERE Name LIKE '%{1}'", strClass, EscapeWql(strName));
            using (ManagementObjectSearcher mos = new ManagementObjectSearcher(strPath)) {
            using (ManagementObjectCollection moc = mos.Get()) {
                try {
                    foreach (ManagementObject entry in moc) {
                        foreach (var property in entry.Properties) {
                            if (property.Value != null) {
                                dt.Rows.Add(new object[]{property.Name, property.Value, strClass, strName});
                            }
                        }
                    }
                } catch (ManagementException ex) {
                    System.Console.WriteLine(ex.Message);
                }
            }
            }

            return true;
        }

        /// <summary>
        /// プリンタの IPアドレスを取得
        /// </summary>
        /// <param name="pportName">(in)ポート名</param>
        /// <param name="pipAddress">(out)ipアドレス</param>
        private void GetPrinterIPAddress(string pportName, out string pipAddress)
        {
            // Exact Name match on TCP/IP printer ports; yields the first instance's HostAddress,
            // or empty when none matches or an error occurs. The collection is disposed before the
            // searcher.
            string queryText = string.Empty;
            ManagementObjectSearcher mos = null;
            ManagementObjectCollection moc = null;
            pipAddress = string.Empty;

            try {
                queryText = string.Format("SELECT * FROM Win32_TCPIPPrinterPort WHERE Name = '{0}'", EscapeWql(pportName));
                mos = new ManagementObjectSearcher(queryText);
                moc = mos.Get();

                foreach (ManagementObject Mo in moc) {
                    pipAddress = Mo["HostAddress"].ToString();
                    break;
                }
            } catch (Exception ex) {
                Console.WriteLine(ex.ToString());
            } finally {
                if (moc != null)
                    moc.Dispose();

                if (mos != null)
                    mos.Dispose();
            }
        }

        /// <summary>
        /// Same query and result as the out overload, returned as the value instead.
        /// </summary>
        private string GetPrinterIPAddress(string pportName)
        {
            string queryText = string.Empty;
            ManagementObjectSearcher mos = null;
            ManagementObjectCollection moc = null;
            string ipAddress = string.Empty;

            try {
                queryText = string.Format("SELECT * FROM Win32_TCPIPPrinterPort WHERE Name = '{0}'", EscapeWql(pportName));
                mos = new ManagementObjectSearcher(queryText);
                moc = mos.Get();

                foreach (ManagementObject mo in moc) {
                    ipAddress = mo["HostAddress"].ToString();
                    break;
                }
            } catch (Exception ex) {
                Console.WriteLine(ex.ToString());
            } finally {
                if (moc != null)
                    moc.Dispose();

                if (mos != null)
                    mos.Dispose();
            }

            return(ipAddress);
        }

        /// <summary>
        /// WQL文字列リテラル用のエスケープ
        /// </summary>
        private static string EscapeWql(string value)
        {
            // Null or empty comes back unchanged; string.Format renders null as empty, so a LIKE
            // '%{0}' query then matches every instance.
            if (string.IsNullOrEmpty(value))
                return value;

            // Backslashes are doubled before quotes are escaped; the reverse order would double
            // the backslash just added for each quote. Example: it's\x becomes it\'s\\x.
            return value.Replace("\\", "\\\\").Replace("'", "\\'");
        }

        /// <summary>
        /// プリンタ情報の取得        
        /// </summary>
        /// <param name="pdeviceInfos"> プリンタ情報格納用 配列 </param>
        /// <remarks>
        /// 引数pdeviceInfos配下のSysKobo.PRINT_INFO構造体の内容
        /// Name                : プリンタ名
        /// Caption             : プリンタ名
        /// CreationClassName   : Win32_Printer
        /// DeviceID            : プリンタ名
        /// DriverName          : ドライバ名
        /// SystemName          : コンピュータ名 
        /// SystemCreationClassName : Win32_ComputerSystem
        /// Status              : 状態
        /// PortName            : ポート名
        /// ipAddress           : IPアドレス
        /// </remarks>
        private void GetDeviceInfoTbl(out System.Collections.ArrayList pdeviceInfos)
        {
            // Always hands back a new list, never null, even when the query fails.
            ManagementObjectSearcher mos = null;
            ManagementObjectCollection moc = null;

            pdeviceInfos = new System.Collections.ArrayList();

            try
            {

                mos = new ManagementObjectSearcher("SELECT * FROM Win32_Printer");
                moc = mos.Get();

                SysKobo.PRINT_INFO info;
                foreach (ManagementObject mo in moc)
                {
                    info = new SysKobo.PRINT_INFO();
                    // Name, CreationClassName, DeviceID, SystemName and SystemCreationClassName
                    // use ToString and throw on null, which ends the loop and keeps the entries
                    // already added. The fields read through Convert.ToString get an empty string
                    // for null.
                    info.Name = mo["Name"].ToString();
                    info.Caption = Convert.ToString(mo["Caption"]);
                    info.CreationClassName = mo["CreationClassName"].ToString();
                    info.DeviceID = mo["DeviceID"].ToString();
                    info.DriverName = Convert.ToString(mo["DriverName"]);
                    info.SystemName = mo["SystemName"].ToString();
                    info.SystemCreationClassName = mo["SystemCreationClassName"].ToString();
                    info.Status = Convert.ToString(mo["Status"]);
                    info.PortName = Convert.ToString(mo["PortName"]);
                    // A port that has no matching TCP/IP printer port entry leaves ipAddress
                    // empty.
                    GetPrinterIPAddress(info.PortName, out info.ipAddress);
                    pdeviceInfos.Add(info);
                }
            }
            catch (Exception ex)
            {
                // The error is only printed; the caller receives the entries gathered before it.
                Console.WriteLine(ex.ToString());
            }
            finally
            {
                if (moc != null)
                    moc.Dispose();

                if (mos != null)
                    mos.Dispose();
            }
        }
    }
}
