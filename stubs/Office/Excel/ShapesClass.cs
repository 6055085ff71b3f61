// Microsoft Excel (Shapes / Shape) の代わり: シートの図形。
// .xlsx の描画 (テキスト ボックス、図形、グループ、画像) を読み、テキストはメモリ上で書き換える。
// 貼り付けた画像はメモリ上の図形として加わる (ファイルには書かない)。
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Microsoft.Office.Core;
using A = DocumentFormat.OpenXml.Drawing;
using Xdr = DocumentFormat.OpenXml.Drawing.Spreadsheet;

namespace Microsoft.Office.Interop.Excel
{
    public class ShapesClass : Shapes, GroupShapes
    {
        private const double EMU = 12700;   // 1 ポイントの EMU

        private readonly List<ShapeClass> list = new List<ShapeClass>();

        private ShapesClass()
        {
        }

        internal ShapesClass(WorksheetClass sheet, DrawingsPart drawings)
        {
            if (drawings?.WorksheetDrawing == null)
            {
                return;
            }
            foreach (OpenXmlElement anchor in drawings.WorksheetDrawing.ChildElements)
            {
                OpenXmlElement element = anchor.ChildElements.FirstOrDefault(e => e is Xdr.Shape || e is Xdr.GroupShape || e is Xdr.Picture);
                if (element == null)
                {
                    continue;
                }
                float top = 0, left = 0, width = 0, height = 0;
                Xdr.FromMarker from = anchor.GetFirstChild<Xdr.FromMarker>();
                Xdr.ToMarker to = anchor.GetFirstChild<Xdr.ToMarker>();
                Xdr.Extent ext = anchor.GetFirstChild<Xdr.Extent>();
                // An absolute anchor has no from marker, so its shape keeps top and left at 0
                // here, while Excel reports its position on the sheet.
                if (from != null)
                {
                    left = MarkerX(sheet, from.ColumnId.Text, from.ColumnOffset.Text);
                    top = MarkerY(sheet, from.RowId.Text, from.RowOffset.Text);
                }
                if (to != null)
                {
                    width = MarkerX(sheet, to.ColumnId.Text, to.ColumnOffset.Text) - left;
                    height = MarkerY(sheet, to.RowId.Text, to.RowOffset.Text) - top;
                }
                else if (ext != null)
                {
                    width = (float)(ext.Cx / EMU);
                    height = (float)(ext.Cy / EMU);
                }
                list.Add(new ShapeClass(element, top, left, width, height));
            }
        }

        private static float MarkerX(WorksheetClass sheet, string strCol, string strOffset) => (float)(sheet.ColumnLeft(int.Parse(strCol) + 1) + long.Parse(strOffset) / EMU);

        private static float MarkerY(WorksheetClass sheet, string strRow, string strOffset) => (float)(sheet.RowTop(int.Parse(strRow) + 1) + long.Parse(strOffset) / EMU);

        /// <summary>
        /// グループの中の図形 (位置はグループ内の座標)
        /// </summary>
        internal static ShapesClass GroupItems(Xdr.GroupShape group)
        {
            ShapesClass items = new ShapesClass();
            // Excel gives group items Top and Left measured on the worksheet, but here they come
            // from the group's own transform coordinates.
            foreach (OpenXmlElement element in group.ChildElements.Where(e => e is Xdr.Shape || e is Xdr.GroupShape || e is Xdr.Picture))
            {
                A.Offset off;
                A.Extents ext;
                if (element is Xdr.GroupShape g)
                {
                    off = g.GroupShapeProperties?.TransformGroup?.Offset;
                    ext = g.GroupShapeProperties?.TransformGroup?.Extents;
                }
                else
                {
                    A.Transform2D xfrm = element.Descendants<A.Transform2D>().FirstOrDefault();
                    off = xfrm?.Offset;
                    ext = xfrm?.Extents;
                }
                items.list.Add(new ShapeClass(element,
                    (float)((off?.Y ?? 0) / EMU), (float)((off?.X ?? 0) / EMU),
                    (float)((ext?.Cx ?? 0) / EMU), (float)((ext?.Cy ?? 0) / EMU)));
            }
            return items;
        }

        internal void AddPicture(System.Drawing.Image image, float top, float left)
        {
            list.Add(new ShapeClass(image, top, left, image.Width * 0.75f, image.Height * 0.75f));
        }

        public int Count => list.Count;

        public IEnumerator GetEnumerator() => list.GetEnumerator();
    }

    public class ShapeClass : Shape, TextFrame2, TextRange2
    {
        private readonly OpenXmlElement element;

        internal ShapeClass(OpenXmlElement element, float top, float left, float width, float height)
        {
            this.element = element;
            Top = top;
            Left = left;
            Width = width;
            Height = height;
        }

        internal ShapeClass(System.Drawing.Image image, float top, float left, float width, float height)
            : this((OpenXmlElement)null, top, left, width, height)
        {
            Image = image;
        }

        /// <summary>
        /// 貼り付けた画像
        /// </summary>
        public System.Drawing.Image Image { get; }

        /// <summary>
        /// Setting Top, Left, Width or Height only stores the number here. Excel moves or resizes
        /// the shape.
        /// </summary>
        public float Top { get; set; }

        public float Left { get; set; }

        public float Width { get; set; }

        public float Height { get; set; }

        public MsoShapeType Type
        {
            get
            {
                if (element is Xdr.GroupShape)
                {
                    return MsoShapeType.msoGroup;
                }
                if (element is Xdr.Shape sp)
                {
                    return sp.NonVisualShapeProperties?.NonVisualShapeDrawingProperties?.TextBox?.Value == true ? MsoShapeType.msoTextBox : MsoShapeType.msoAutoShape;
                }
                return MsoShapeType.msoPicture;
            }
        }

        public GroupShapes GroupItems => element is Xdr.GroupShape group ? ShapesClass.GroupItems(group) : throw new InvalidOperationException("グループではありません。");

        public TextFrame2 TextFrame2 => this;

        private Xdr.TextBody Body => (element as Xdr.Shape)?.TextBody;

        MsoTriState TextFrame2.HasText => string.IsNullOrEmpty(((TextRange2)this).Text) ? MsoTriState.msoFalse : MsoTriState.msoTrue;

        TextRange2 TextFrame2.TextRange => this;

        /// <summary>
        /// テキスト (段落は "\r" で区切る)。書き換えは段落の最初の文字列に入れ、残りの文字列を消す
        /// </summary>
        string TextRange2.Text
        {
            get => Body == null ? string.Empty : string.Join("\r", Body.Elements<A.Paragraph>().Select(p => string.Concat(p.Descendants<A.Text>().Select(t => t.Text))));
            set
            {
                if (Body == null)
                {
                    throw new InvalidOperationException("テキストを持たない図形です。");
                }
                List<A.Paragraph> paras = Body.Elements<A.Paragraph>().ToList();
                string[] lines = (value ?? string.Empty).Split('\r');
                for (int i = 0; i < Math.Max(paras.Count, lines.Length); i++)
                {
                    if (i >= paras.Count)
                    {
                        paras.Add(Body.AppendChild(new A.Paragraph()));
                    }
                    if (i >= lines.Length)
                    {
                        paras[i].Remove();
                        continue;
                    }
                    List<A.Text> texts = paras[i].Descendants<A.Text>().ToList();
                    if (texts.Count == 0)
                    {
                        texts.Add(paras[i].InsertBefore(new A.Run(new A.Text()), paras[i].GetFirstChild<A.EndParagraphRunProperties>()).GetFirstChild<A.Text>());
                    }
                    texts[0].Text = lines[i];
                    texts.Skip(1).ToList().ForEach(t => t.Text = string.Empty);
                }
            }
        }
    }
}
