/*
 * Fills Excel templates by replacing "<<name>>" placeholders in cells, shapes and page headers and
 * footers. Placeholders whose name contains QR_CODE or BAR_CODE become a pasted picture, fitted
 * inside the found cell. The class also sets paper size, protects sheets, toggles the ribbon and
 * shuts Excel down. The settings it reads (owner window, paper size, bBlankPrinting) come from
 * _printInfo, which only the second constructor assigns. CreateBarcode and SearchReplace share the
 * Windows clipboard: the first clears it and asks a dynamically loaded class to fill it, and the
 * second pastes it into the sheet.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SysKobo.Stdlib;
using excel = Microsoft.Office.Interop.Excel;
using System.Data;

using SysKobo.Controls.DataGridMenu;
using System.Data.Common;

using System.Reflection;

using Microsoft.Office.Interop.Excel;


namespace OfficeWorker {
  public class ExcelControl : CommonControl {
    /// <summary>
    /// Leaves _printInfo unassigned here, so the methods that read it need the other constructor.
    /// </summary>
    public ExcelControl() {

    }
    public ExcelControl(ref PrintInfo printInfo) {

      this._printInfo = printInfo;
    }
    /// <summary>
    /// Case-insensitive substring test, so "a.xlsx", "b.XLTM" and even "c.xls.bak" all count; a
    /// null name throws on ToLower.
    /// </summary>
    public Boolean IsExcel(string strTemplateFile) {

      return ((strTemplateFile.ToLower().Contains(".xls"))
                       || (strTemplateFile.ToLower().Contains(".xlt")));
    }
    /// <summary>
    /// Only the text before the first comma of strPaperSize is used, parsed case-insensitively as
    /// an XlPaperSize name or number, e.g. "xlPaperA4,x" gives xlPaperA4. An unknown or empty first
    /// part throws inside the try, is printed, and leaves the paper size unchanged.
    /// </summary>
    public void SetPaperSizeUser(Microsoft.Office.Interop.Excel._Worksheet objSheet) {

      if (String.IsNullOrEmpty(this._printInfo.strPaperSize)) return;

      String[] strArr = this._printInfo.strPaperSize.Split(',');
      Microsoft.Office.Interop.Excel.PageSetup pgSetUp = objSheet.PageSetup;
      try{
        // This parsed value is only printed; the next line parses the same text again for the
        // assignment.
        var val = System.Enum.Parse(typeof(Microsoft.Office.Interop.Excel.XlPaperSize), strArr[0], true);
        Console.WriteLine(val);
        pgSetUp.PaperSize = (Microsoft.Office.Interop.Excel.XlPaperSize)System.Enum.Parse(typeof(Microsoft.Office.Interop.Excel.XlPaperSize), strArr[0], true);
      }catch(Exception e){
        Console.WriteLine(e.Message);
      }
    }
    /// <summary>
    /// Returns the shape count read before any replacement, not the number of replacements made.
    /// With oldValue "NAME" the text searched is "&lt;&lt;NAME&gt;&gt;", replaced in every shape
    /// (groups via the overload) and in all six header and footer sections.
    /// </summary>
    public int ShapeSearchReplace(ref Microsoft.Office.Interop.Excel._Worksheet objSheet , object oldValue , object newValue) {

      int i = objSheet.Shapes.Count;
      string strSearchText = String.Format("<<{0}>>", oldValue.ToString());


      foreach (Microsoft.Office.Interop.Excel.Shape shape in objSheet.Shapes) {
        ShapeSearchReplace(shape, oldValue, newValue);
      }

      objSheet.PageSetup.CenterHeader = objSheet.PageSetup.CenterHeader.Replace(strSearchText, newValue.ToString());
      objSheet.PageSetup.LeftHeader = objSheet.PageSetup.LeftHeader.Replace(strSearchText, newValue.ToString());
      objSheet.PageSetup.RightHeader = objSheet.PageSetup.RightHeader.Replace(strSearchText, newValue.ToString());

      objSheet.PageSetup.CenterFooter = objSheet.PageSetup.CenterFooter.Replace(strSearchText, newValue.ToString());
      objSheet.PageSetup.LeftFooter = objSheet.PageSetup.LeftFooter.Replace(strSearchText, newValue.ToString());
      objSheet.PageSetup.RightFooter = objSheet.PageSetup.RightFooter.Replace(strSearchText, newValue.ToString());
      return i;
    }
    /// <summary>
    /// Group shapes recurse into their items; any other shape with text gets a plain string replace
    /// of every occurrence of the placeholder.
    /// </summary>
    public void ShapeSearchReplace(Microsoft.Office.Interop.Excel.Shape shape , object oldValue , object newValue) {

      if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoGroup) {
        for (int i = 0; i <= (shape.GroupItems.Count - 1); i++) {
          foreach (Microsoft.Office.Interop.Excel.Shape subShape in shape.GroupItems) {
            ShapeSearchReplace(subShape, oldValue, newValue);
          }
        } //i
      }
      else {
        if (shape.TextFrame2.HasText == Microsoft.Office.Core.MsoTriState.msoTrue) {
          string strSearchText = String.Format("<<{0}>>", oldValue.ToString());
          Console.WriteLine("{0} {1} {2}", shape.TextFrame2.TextRange.Text , strSearchText , newValue.ToString());

          shape.TextFrame2.TextRange.Text = shape.TextFrame2.TextRange.Text.Replace(strSearchText , newValue.ToString());
        }
      }
    }
    /// <summary>
    /// Loops over Find until no cell in range holds the placeholder, so each pass must remove it
    /// from the found cell. A cell holding exactly the placeholder has its value set directly
    /// (cleared, barcode picture or new value); a cell holding it inside longer text goes through
    /// Range.Replace. Returns false after logging and showing any exception.
    /// </summary>
    public Boolean SearchReplace(ref Microsoft.Office.Interop.Excel.Range range , object loldValue , object lnewValue) {

      Object Missing = System.Reflection.Missing.Value;
      Object LookAt = Microsoft.Office.Interop.Excel.XlLookAt.xlPart;
      Object MatchCase = System.Reflection.Missing.Value;
      Object SearchFormat = true;
      Object Replacement = true;
      Object MatchByte = System.Reflection.Missing.Value; //' デフォルト "True" = 半角 "False" = 全角
      Object Wrap = System.Reflection.Missing.Value;
      Object MatchKana = System.Reflection.Missing.Value;
      Microsoft.Office.Interop.Excel.XlSearchDirection SearchDirection = Microsoft.Office.Interop.Excel.XlSearchDirection.xlPrevious;
      bool bRtn = true;
      String strRet = String.Empty;

      Object strTemp = string.Format("<<{0}>>", loldValue.ToString());

      bool bLoop = true;

      try {
        while (bLoop) {
          // By Find's positional order (What, After, LookIn, LookAt, SearchOrder, SearchDirection,
          // MatchCase, MatchByte, SearchFormat), this searches part of a cell backwards, with the
          // two true values landing in the MatchCase and MatchByte slots.
          Microsoft.Office.Interop.Excel.Range oFoundRange = range.Find(strTemp, Missing, MatchKana, LookAt, MatchCase, SearchDirection, SearchFormat, Replacement, MatchByte);
          // A null result is the loop's only exit besides an exception.
          if (oFoundRange == null) {
            #region  NotIN
            strRet = string.Format("NotFind {0}" , strTemp.ToString());
            System.Console.WriteLine(strRet);
            break;
            #endregion
          }

          string strFindText = oFoundRange.get_Value(Missing).ToString();
          // Equality means the cell contains nothing but the placeholder.
          if (strTemp.ToString() == strFindText) {

            // A value that Tool.IsNoEmpty rejects clears the cell, which also stops Find from
            // returning it again.
            if (!(Tool.IsNoEmpty(lnewValue))) {                    //'空白の場合
              oFoundRange.Value = "";                       //'文字を消す
            }
            else {

              strRet = string.Format("{0} {1} {2} {3}" , oFoundRange.Value,
                                            oFoundRange.Formula,
                                            loldValue.ToString(),
                                            lnewValue.ToString());
              Console.WriteLine(strRet);
              errinfo.SendSyslog(_printInfo.Owner , "SearchReplace 1" , strRet);
              errinfo.WarningLog(_printInfo.Owner , "SearchReplace 1" , strRet);

              // For barcode placeholders the value to encode is lnewValue and the placeholder name
              // becomes the image file name.
              if (loldValue.ToString().Contains("QR_CODE") ||
                  loldValue.ToString().Contains("BAR_CODE")) {
                string strImage = this.CreateBarcode(lnewValue.ToString() , loldValue.ToString(), loldValue.ToString().Contains("QR_CODE") ? true : false);
                // CreateBarcode returns an empty string when its class or method cannot be loaded;
                // clearing the cell keeps the loop from finding it again.
                if(String.IsNullOrEmpty(strImage)) {
                  oFoundRange.Value = "";                       //'文字を消す
                } else {
                  oFoundRange.Select();
                  // With no destination, Paste places the clipboard content at the selected cell;
                  // false asks for no link.
                  range.Worksheet.Paste( Missing , false );

                  foreach (Microsoft.Office.Interop.Excel.Shape objShape in range.Worksheet.Shapes) {
                    #region  "shape"

                    strRet = string.Format("{0} {1} {2} {3}", objShape.Top, oFoundRange.Top, objShape.Left, oFoundRange.Left);
                    Console.WriteLine(strRet);
                    errinfo.SendSyslog(_printInfo.Owner, "SearchReplace 2", strRet);
                    errinfo.WarningLog(_printInfo.Owner, "SearchReplace 2", strRet);

                    // The pasted picture is found as a shape whose rounded Top and Left equal the
                    // cell's, e.g. a shape at 120.4 matches a cell at 120.
                    if (System.Math.Round(objShape.Top) == System.Math.Round(oFoundRange.Top)) {

                      //shape.Left == Range.Left
                      if (System.Math.Round(objShape.Left) == System.Math.Round(oFoundRange.Left)) {
                        float fltLarge = 0;

                        if(oFoundRange.MergeCells) {
                          // Merged cells get a 4-point inset from the merge area, single cells 2
                          // points, e.g. a cell at Top 100, Left 50 puts the picture at 102, 52.
                          objShape.Top = float.Parse( oFoundRange.MergeArea.Top.ToString() ) + 4;
                          objShape.Left = float.Parse( oFoundRange.MergeArea.Left.ToString() ) + 4;
                          // The picture is made square from Tool.Min of the area's width and
                          // height minus the inset.
                          fltLarge = Tool.Min(float.Parse( oFoundRange.MergeArea.Width.ToString() ) , float.Parse( oFoundRange.MergeArea.Height.ToString() )) - 4;
                        } else {
                          objShape.Top = float.Parse( oFoundRange.Top.ToString() ) + 2;
                          objShape.Left = float.Parse( oFoundRange.Left.ToString() ) + 2;
                          fltLarge = Tool.Min(float.Parse( oFoundRange.Width.ToString() ) , float.Parse( oFoundRange.Height.ToString() )) - 2;
                        }

                        #region  高さ
                        objShape.Width = fltLarge;
                        objShape.Height = fltLarge;
                        #endregion
                        strRet = String.Format("{0} {1} {2} {3} {4}", oFoundRange.MergeCells , objShape.Top , objShape.Left , objShape.Height , objShape.Width);
                        Console.WriteLine(strRet);
                        errinfo.SendSyslog(_printInfo.Owner , "SearchReplace 3" , strRet);
                        errinfo.WarningLog(_printInfo.Owner , "SearchReplace 3" , strRet);
                        // Stops after the first matching shape, so only one picture is moved and
                        // resized per placeholder.
                        break;
                      }
                    }
                    #endregion
                  }
                  //データの削除
                  oFoundRange.Value = "";                       //'文字を消す
                }
              }
              else {

                // With bBlankPrinting the placeholder is only erased, so the template prints
                // without the data.
                if(this._printInfo.bBlankPrinting == true) {
                  oFoundRange.Value = "";                       //'文字を消す
                } else {
                  // The value is assigned as an object, so its own type, not its text, reaches the
                  // cell.
                  oFoundRange.Value = lnewValue;
                }
              }
            }
          }
          else {

            #region  Replace

            // Range.Replace acts on every matching cell of range at once, not only on the one
            // found.
            if (this._printInfo.bBlankPrinting == true) {
              bRtn = range.Replace(strTemp.ToString(), "", LookAt, MatchCase, SearchFormat, Replacement, MatchByte, Wrap);
            }
            else {
              bRtn = range.Replace(strTemp.ToString() , lnewValue , LookAt , MatchCase , SearchFormat , Replacement , MatchByte, Wrap);
            }

            // The found cell's formula text is also rewritten with a plain string replace, so it
            // no longer holds the placeholder when Find runs again.
            if (bRtn == true) {
              string strResult = oFoundRange.Formula.ToString();
              if (this._printInfo.bBlankPrinting == true) {
                oFoundRange.Formula = strResult.Replace(strTemp.ToString() , "");
              }
              else {
                oFoundRange.Formula = strResult.Replace(strTemp.ToString() , lnewValue.ToString());
              }
            }

            strRet = string.Format("{0} {1} {2} {3} {4} {5}"
              , this._printInfo.bBlankPrinting
              , bRtn.ToString()
              , oFoundRange.Value
              , oFoundRange.Formula
              , strTemp
              , lnewValue.ToString());
            Console.WriteLine(strRet);
            errinfo.SendSyslog(_printInfo.Owner, "SearchReplace 4", strRet);
            errinfo.WarningLog(_printInfo.Owner, "SearchReplace 4", strRet);
            #endregion
          }
        } //while
      } catch (Exception ex) {
        // Replacements made before the exception stay in the sheet.
        errinfo.WarningLog(_printInfo.Owner, ex, System.Reflection.MethodBase.GetCurrentMethod().Name);
        errinfo.MsgShow(_printInfo.Owner, ex);
        return false;
      }
      return true;
    }
    /// <summary>
    /// Clears the clipboard, then builds a MenuParam with strTitle as the text to encode and the QR
    /// flag. It sets strOptions to a jpg path in a QRCode folder under Tool.GetPersonalPath, e.g.
    /// strParam "QR_CODE1" gives ...\QRCode\QR_CODE1.jpg. It then calls CreateBarcodeToClipboard on
    /// UseVB.MainTabApp loaded from UseVB.dll. Clipboard access needs an STA thread.
    /// </summary>
    protected string CreateBarcode(string strTitle , string strParam , bool bQRCode) {

      System.Windows.Forms.Clipboard.Clear();

      MenuParam pty = new MenuParam(_printInfo.Owner, (SysKobo.DBService.DBparam)null, (System.Windows.Forms.ToolStripButton)null, strTitle , bQRCode , 0 , 0);

      //バーコードパス
      pty.strOptions = System.IO.Path.Combine( Tool.GetPersonalPath() , "QRCode");
      //ディレクトリが無い
      if (!System.IO.Directory.Exists(pty.strOptions)) {
        //フォルダを作る
        System.IO.Directory.CreateDirectory(pty.strOptions);
      }

      // Directory.CreateDirectory has run already, so only the file itself may be missing.
      pty.strOptions = String.Format("{0}\\{1}.jpg" , pty.strOptions , strParam);

      Type tp = Tool.LoadClass(pty.fOwner , "UseVB.dll" , "UseVB.MainTabApp");

      // A null type means the load failed; the empty return tells SearchReplace to clear the cell
      // instead of pasting.
      if(tp == null) {
        string strError1 = String.Format("クラスの読み込みに失敗しました。 CreateBarcode");
        errinfo.WarningLog(this , strError1, System.Reflection.MethodBase.GetCurrentMethod().Name);
        errinfo.MsgShow(pty.fOwner , strError1);

        return string.Empty;
      }

      // The loaded class must expose a public parameterless constructor.
      System.Reflection.ConstructorInfo CI = tp.GetConstructor(System.Type.EmptyTypes);
      Object o = CI.Invoke(new object[] { });

      //メソッド情報を返します
      MethodInfo minfo = tp.GetMethod("CreateBarcodeToClipboard");
      // A missing method is reported and returns empty, like a failed class load.
      if(minfo == null) {
        string strError1 = String.Format("メソッドの読み込みに失敗しました。 CreateBarcode");
        errinfo.WarningLog(this , strError1, System.Reflection.MethodBase.GetCurrentMethod().Name);
        errinfo.MsgShow(pty.fOwner , strError1);

        return string.Empty;
      }

      // Exceptions thrown inside the invoked method arrive wrapped in TargetInvocationException
      // and reach SearchReplace's catch.
      minfo.Invoke(o , new object[] { pty });

      // Returns strOptions as it stands after the call, so the invoked method may have changed it.
      return pty.strOptions;
    }
    /// <summary>
    /// Protects only when bProtect is true; false leaves the sheet as it is and does not unprotect
    /// it.
    /// </summary>
    public void ProtectSheet(Microsoft.Office.Interop.Excel._Worksheet objSheet , Boolean bProtect) {

      if (bProtect == true) {
        object oNoProtect = false;

        // No password is given; false for DrawingObjects and Scenarios leaves shapes and scenarios
        // editable, and every other option keeps Excel's default.
        objSheet.Protect(System.Reflection.Missing.Value ,
                           oNoProtect ,//DrawingObjects
                           System.Reflection.Missing.Value ,
                           oNoProtect ,//Scenarios      
                           System.Reflection.Missing.Value ,
                           System.Reflection.Missing.Value ,
                           System.Reflection.Missing.Value ,
                           System.Reflection.Missing.Value ,
                           System.Reflection.Missing.Value ,
                           System.Reflection.Missing.Value ,
                           System.Reflection.Missing.Value ,
                           System.Reflection.Missing.Value ,
                           System.Reflection.Missing.Value ,
                           System.Reflection.Missing.Value ,
                           System.Reflection.Missing.Value ,
                           System.Reflection.Missing.Value);
      }

    }
    /// <summary>
    /// DisplayAlerts is switched off first so Quit raises no save prompt. The workbook, the
    /// Workbooks collection and the application are then released. The collect, wait, collect
    /// sequence lets the runtime callable wrappers finalize, so the Excel process can end.
    /// </summary>
    public void ReleaseComObject(Microsoft.Office.Interop.Excel.Application objApp , Microsoft.Office.Interop.Excel._Workbook objBook , Microsoft.Office.Interop.Excel._Worksheet objSheet) {

      objApp.DisplayAlerts = false;

      objApp.Quit();

      if (objBook != null)
        Marshal.ReleaseComObject(objBook);
      if (objApp.Workbooks != null) {
        objApp.Workbooks.Close();
        Marshal.ReleaseComObject(objApp.Workbooks);
      }
      if (objApp != null)
        Marshal.ReleaseComObject(objApp);
      System.GC.Collect();
      System.GC.WaitForPendingFinalizers();
      System.GC.Collect();
    }
    //リボン非表示処理
    public void HideRibbon(excel.Application excelApp , Boolean bShow) {
      // Acts only when the HideRibbon app setting parses as true (default "False"). A value
      // bool.Parse rejects throws here, before the try. ExecuteMso toggles the minimized state, so
      // checking GetPressedMso first makes repeated calls leave it unchanged.
      bool bDef = bool.Parse(Tool.GetAppSettings("HideRibbon", "False", false));
      if ( !bDef ) return;

      try {

        if(bShow) {
          if (excelApp.CommandBars.GetPressedMso("MinimizeRibbon")) {
            excelApp.CommandBars.ExecuteMso("MinimizeRibbon");
          }
        } else {
          if (!excelApp.CommandBars.GetPressedMso("MinimizeRibbon")) {
            excelApp.CommandBars.ExecuteMso("MinimizeRibbon");
          }
        }
      } catch (Exception ex) {
        // Ribbon errors are printed and ignored, so the caller continues either way.
        Console.WriteLine("Error hiding ribbon: " + ex.Message);
      }
    }
  } //end of class
} //end of namespace
