// Stands in for the "Cell" report component (CELLLib) that AxCELLLib.AxCell hosts: a sheet of
// cells with values, SUM formulas, column widths, joined areas and a copy area, drawn as a plain
// grid. Templates are a small UTF-8 text format read by DoOpenFile; .xls files are written with
// NPOI. Printing is a device this stand-in does not drive, and its licence call accepts no key.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace CELLLib
{
    public class Cell : ScrollableControl
    {
        /// <summary>One cell: its value, its formula (A1 style, no "="), and style letters
        /// b (bold), c (centred), g (ruled border).</summary>
        class Item
        {
            public object Value;
            public string Formula;
            public string Style = "";
            public Item Copy() { return (Item)MemberwiseClone(); }
        }

        const int RowHeight = 22, DefaultWidth = 72;
        static readonly Regex Sum = new Regex(@"^\s*SUM\(([A-Z]+)(\d+):([A-Z]+)(\d+)\)\s*$", RegexOptions.IgnoreCase);
        List<List<Item>> sheet = new List<List<Item>>();    // sheet[row][col]
        List<int> widths = new List<int>();                 // one per column, in pixels; 0 hides it
        List<Rectangle> joins = new List<Rectangle>();      // X/Y = first col/row, Right/Bottom one past the last
        Item[,] clip;
        List<Rectangle> clipJoins = new List<Rectangle>();
        Point sel = new Point(-1, -1);
        Font bold;
        /// <summary>Where the control reports its events (the host's multicaster).</summary>
        public _DCellEvents Sink;

        public Cell()
        {
            BackColor = Color.White;
            DoubleBuffered = true;
            AutoScroll = true;
            SetSize(10, 20);
        }

        public int Rows { get { return sheet.Count; } set { SetSize(Cols, value); } }
        public int Cols { get { return widths.Count; } set { SetSize(value, Rows); } }

        /// <summary>Licence registration: no key is accepted here, so it always answers 0 (refused).
        /// The sheet works on regardless.</summary>
        public int DoLogin(string user, int serial, string key) { return 0; }

        /// <summary>Loads a template. Lines: "size cols rows", "width w0 w1 ...",
        /// "row r v0|v1|..." (a value starting with "=" is a formula), "join c1 r1 c2 r2",
        /// "style c1 r1 c2 r2 letters"; "#" starts a comment.</summary>
        public void DoOpenFile(string path)
        {
            sheet.Clear(); widths.Clear(); joins.Clear();
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                string[] a = line.Trim().Split(' ');
                switch (a[0])
                {
                    case "size": SetSize(int.Parse(a[1]), int.Parse(a[2])); break;
                    case "width": for (int i = 1; i < a.Length && i <= Cols; i++) widths[i - 1] = int.Parse(a[i]); break;
                    case "join": joins.Add(Area(a)); break;
                    case "style":
                        Rectangle s = Area(a);
                        for (int r = s.Top; r < s.Bottom; r++) for (int c = s.Left; c < s.Right; c++) At(c, r).Style = a[5];
                        break;
                    case "row":
                        string[] v = line.Trim().Split(new char[] { ' ' }, 3);
                        string[] cells = v.Length > 2 ? v[2].Split('|') : new string[0];
                        for (int c = 0; c < cells.Length; c++)
                        {
                            if (cells[c].StartsWith("=")) At(c, int.Parse(v[1])).Formula = cells[c].Substring(1);
                            else if (cells[c] != "") At(c, int.Parse(v[1])).Value = cells[c];
                        }
                        break;
                }
            }
            DoCalculateAll();
            Changed();
        }

        public void DoSetCellData(int col, int row, object value)
        {
            Item it = At(col, row);
            it.Value = value;
            it.Formula = null;
            Invalidate();
        }

        public void DoSetFormula(int col, int row, string formula)
        {
            At(col, row).Formula = formula;
            Invalidate();
        }

        /// <summary>Works out every formula from the values now in the sheet.</summary>
        public void DoCalculateAll()
        {
            foreach (List<Item> line in sheet)
                foreach (Item it in line)
                {
                    if (it == null || it.Formula == null) continue;
                    Match m = Sum.Match(it.Formula);
                    it.Value = m.Success ? (object)SumOf(ColIndex(m.Groups[1].Value), int.Parse(m.Groups[2].Value) - 1,
                        ColIndex(m.Groups[3].Value), int.Parse(m.Groups[4].Value) - 1) : null;
                }
            Invalidate();
        }

        /// <summary>Inserts count empty rows before row; later rows move down.</summary>
        public void DoInsertRow(int row, int count)
        {
            if (count <= 0) return;
            if (row > Rows) Rows = row;
            for (int i = 0; i < count; i++) sheet.Insert(row, new List<Item>(new Item[Cols]));
            joins = joins.ConvertAll(j => Rectangle.FromLTRB(j.Left, j.Top >= row ? j.Top + count : j.Top, j.Right, j.Bottom > row ? j.Bottom + count : j.Bottom));
            Changed();
        }

        /// <summary>Inserts count empty columns before col; later columns move right.</summary>
        public void DoInsertCol(int col, int count)
        {
            if (count <= 0) return;
            if (col > Cols) Cols = col;
            foreach (List<Item> line in sheet) line.InsertRange(col, new Item[count]);
            for (int i = 0; i < count; i++) widths.Insert(col, DefaultWidth);
            joins = joins.ConvertAll(j => Rectangle.FromLTRB(j.Left >= col ? j.Left + count : j.Left, j.Top, j.Right > col ? j.Right + count : j.Right, j.Bottom));
            Changed();
        }

        /// <summary>Keeps a copy of the area (values, formulas, styles, joins inside it) for DoPaste.</summary>
        public void DoCopyArea(int col1, int row1, int col2, int row2)
        {
            Rectangle area = Rectangle.FromLTRB(col1, row1, col2 + 1, row2 + 1);
            clip = new Item[area.Width, area.Height];
            for (int x = 0; x < area.Width; x++)
                for (int y = 0; y < area.Height; y++)
                {
                    Item it = Get(col1 + x, row1 + y);
                    clip[x, y] = it == null ? null : it.Copy();
                }
            clipJoins = joins.FindAll(j => area.Contains(j)).ConvertAll(j => { j.Offset(-col1, -row1); return j; });
        }

        /// <summary>Puts the copied area with its top-left cell at (col, row); may be done any number of times.</summary>
        public void DoPaste(int col, int row, bool withFormat)
        {
            if (clip == null) return;
            Rectangle to = new Rectangle(col, row, clip.GetLength(0), clip.GetLength(1));
            for (int x = 0; x < to.Width; x++)
                for (int y = 0; y < to.Height; y++)
                {
                    At(col + x, row + y);
                    sheet[row + y][col + x] = clip[x, y] == null ? null : clip[x, y].Copy();
                }
            joins.RemoveAll(j => j.IntersectsWith(to));
            foreach (Rectangle j in clipJoins) joins.Add(new Rectangle(j.X + col, j.Y + row, j.Width, j.Height));
            Invalidate();
        }

        public void DoJoinCells(int col1, int row1, int col2, int row2)
        {
            Rectangle r = Rectangle.FromLTRB(col1, row1, col2 + 1, row2 + 1);
            joins.RemoveAll(j => j.IntersectsWith(r));
            joins.Add(r);
            Invalidate();
        }

        public void DoSetColWidth(int col, int width)
        {
            if (col < 0 || col >= Cols) return;
            widths[col] = width;
            Changed();
        }

        public void DoGetColWidth(int col, ref int width)
        {
            width = col >= 0 && col < Cols ? widths[col] : 0;
        }

        /// <summary>Width that fits the widest text of the column (text of areas joined across columns left out).</summary>
        public int DoGetColBestWidth(int col)
        {
            int best = 0;
            for (int row = 0; row < Rows; row++)
            {
                Item it = Get(col, row);
                if (it == null || joins.Exists(j => j.Width > 1 && j.Contains(col, row))) continue;
                best = Math.Max(best, TextRenderer.MeasureText(TextOf(it), FontOf(it)).Width);
            }
            return best + 8;
        }

        /// <summary>Text of a cell; the sheet has one page, so page is not used.</summary>
        public string DoGetPageCellString(int col, int row, int page)
        {
            return TextOf(Get(col, row));
        }

        public void DoClearSelection()
        {
            sel = new Point(-1, -1);
            Invalidate();
        }

        public void DoRedrawAll()
        {
            Changed();
        }

        /// <summary>Printing needs a print device this stand-in does not drive: nothing happens.</summary>
        public void DoPrint(bool showDialog) { }

        /// <summary>No print preview without the print device: nothing happens.</summary>
        public void DoPrintPreview(bool showDialog) { }

        /// <summary>Writes the whole sheet (values, formulas with their results, widths, joins, styles) to an .xls file.</summary>
        public void DoExportExcelFile(string path)
        {
            HSSFWorkbook book = new HSSFWorkbook();
            ISheet ws = book.CreateSheet("Sheet1");
            Dictionary<string, ICellStyle> styles = new Dictionary<string, ICellStyle>();
            for (int r = 0; r < Rows; r++)
            {
                IRow xr = ws.CreateRow(r);
                for (int c = 0; c < Cols; c++)
                {
                    Item it = sheet[r][c];
                    if (it == null) continue;
                    ICell xc = xr.CreateCell(c);
                    if (it.Formula != null) xc.SetCellFormula(it.Formula);
                    if (IsNumber(it.Value)) xc.SetCellValue(Convert.ToDouble(it.Value));
                    else if (it.Value != null) xc.SetCellValue(TextOf(it));
                    if (it.Style != "") xc.CellStyle = XlsStyle(book, styles, it.Style);
                }
            }
            for (int c = 0; c < Cols; c++) ws.SetColumnWidth(c, Math.Min(widths[c] * 256 / 7, 255 * 256));
            foreach (Rectangle j in joins)
                if (j.Width * j.Height > 1) ws.AddMergedRegion(new CellRangeAddress(j.Top, j.Bottom - 1, j.Left, j.Right - 1));
            using (FileStream fs = File.Create(path)) book.Write(fs);
        }

        static ICellStyle XlsStyle(HSSFWorkbook book, Dictionary<string, ICellStyle> styles, string letters)
        {
            ICellStyle st;
            if (styles.TryGetValue(letters, out st)) return st;
            st = book.CreateCellStyle();
            if (letters.Contains("g")) st.BorderTop = st.BorderBottom = st.BorderLeft = st.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
            if (letters.Contains("c")) st.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            if (letters.Contains("b"))
            {
                IFont f = book.CreateFont();
                f.IsBold = true;
                st.SetFont(f);
            }
            return styles[letters] = st;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);
            // Only the rows in view; pass 0 grey grid and selection, pass 1 ruled borders, pass 2 text.
            int first = Math.Max(0, (e.ClipRectangle.Top - AutoScrollPosition.Y) / RowHeight);
            int last = Math.Min(Rows, (e.ClipRectangle.Bottom - AutoScrollPosition.Y) / RowHeight + 1);
            for (int pass = 0; pass < 3; pass++)
                for (int r = first; r < last; r++)
                    for (int c = 0; c < Cols; c++)
                    {
                        Rectangle area = joins.Find(j => j.Contains(c, r));
                        if (area.IsEmpty) area = new Rectangle(c, r, 1, 1);
                        else if (area.Location != new Point(c, r)) continue;
                        Rectangle rc = Rectangle.FromLTRB(ColLeft(area.Left), area.Top * RowHeight, ColLeft(area.Right), area.Bottom * RowHeight);
                        Item it = sheet[r][c];
                        if (rc.Width == 0 || (pass > 0 && it == null)) continue;
                        if (pass == 0 && sel == new Point(c, r)) g.FillRectangle(SystemBrushes.Highlight, rc);
                        if (pass == 0 || (pass == 1 && it.Style.Contains("g"))) g.DrawRectangle(pass == 0 ? Pens.Gainsboro : Pens.Black, rc);
                        if (pass < 2) continue;
                        TextFormatFlags align = it.Style.Contains("c") ? TextFormatFlags.HorizontalCenter : IsNumber(it.Value) ? TextFormatFlags.Right : TextFormatFlags.Left;
                        // Left-aligned text runs on over the empty cells to its right.
                        int end = area.Right;
                        while (align == TextFormatFlags.Left && end < Cols && TextOf(sheet[r][end]) == "" && !joins.Exists(j => j.Contains(end, r))) end++;
                        rc = Rectangle.FromLTRB(rc.Left + 3, rc.Top, ColLeft(end) - 3, rc.Bottom);
                        TextRenderer.DrawText(g, TextOf(it), FontOf(it), rc, ForeColor, align | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix);
                    }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            int y = e.Y - AutoScrollPosition.Y, c = 0;
            while (c < Cols && ColLeft(c + 1) <= e.X - AutoScrollPosition.X) c++;
            sel = c < Cols && y / RowHeight < Rows ? new Point(c, y / RowHeight) : new Point(-1, -1);
            Invalidate();
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (Sink != null) Sink.Click();
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            if (Sink != null) Sink.DblClick();
        }

        int ColLeft(int col)
        {
            int x = 0;
            for (int c = 0; c < col; c++) x += widths[c];
            return x;
        }

        Font FontOf(Item it)
        {
            return it.Style.Contains("b") ? bold ?? (bold = new Font(Font, FontStyle.Bold)) : Font;
        }

        static string TextOf(Item it)
        {
            return it == null ? "" : Convert.ToString(it.Value);
        }

        static bool IsNumber(object v)
        {
            TypeCode t = v == null ? TypeCode.Empty : Type.GetTypeCode(v.GetType());
            return t >= TypeCode.SByte && t <= TypeCode.Decimal;
        }

        static int ColIndex(string letters)
        {
            int n = 0;
            foreach (char ch in letters.ToUpper()) n = n * 26 + ch - 'A' + 1;
            return n - 1;
        }

        /// <summary>Total of the numbers in the area (either corner first); text and empty cells count nothing.</summary>
        decimal SumOf(int col1, int row1, int col2, int row2)
        {
            decimal sum = 0;
            for (int r = Math.Min(row1, row2); r <= Math.Max(row1, row2); r++)
                for (int c = Math.Min(col1, col2); c <= Math.Max(col1, col2); c++)
                {
                    Item it = Get(c, r);
                    if (it != null && IsNumber(it.Value)) sum += Convert.ToDecimal(it.Value);
                }
            return sum;
        }

        static Rectangle Area(string[] a)
        {
            return Rectangle.FromLTRB(int.Parse(a[1]), int.Parse(a[2]), int.Parse(a[3]) + 1, int.Parse(a[4]) + 1);
        }

        Item Get(int col, int row)
        {
            return col >= 0 && row >= 0 && col < Cols && row < Rows ? sheet[row][col] : null;
        }

        /// <summary>The cell at (col, row), made if empty; the sheet grows to reach it.</summary>
        Item At(int col, int row)
        {
            if (col >= Cols || row >= Rows) SetSize(Math.Max(Cols, col + 1), Math.Max(Rows, row + 1));
            return sheet[row][col] ?? (sheet[row][col] = new Item());
        }

        /// <summary>Sets the size; cells, widths and joins outside it are dropped, new ones are empty.</summary>
        void SetSize(int cols, int rows)
        {
            cols = Math.Max(cols, 0);
            rows = Math.Max(rows, 0);
            while (sheet.Count > rows) sheet.RemoveAt(sheet.Count - 1);
            while (sheet.Count < rows) sheet.Add(new List<Item>());
            while (widths.Count > cols) widths.RemoveAt(widths.Count - 1);
            while (widths.Count < cols) widths.Add(DefaultWidth);
            foreach (List<Item> line in sheet)
            {
                if (line.Count > cols) line.RemoveRange(cols, line.Count - cols);
                while (line.Count < cols) line.Add(null);
            }
            Rectangle all = new Rectangle(0, 0, cols, rows);
            joins = joins.ConvertAll(j => Rectangle.Intersect(j, all)).FindAll(j => j.Width * j.Height > 1);
            Changed();
        }

        void Changed()
        {
            AutoScrollMinSize = new Size(ColLeft(Cols), Rows * RowHeight);
            Invalidate();
        }
    }
}
