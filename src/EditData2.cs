/*
 * Keeps the layout being edited in GlobalData.ObjectAllList and changes it: starting a new layout,
 * adding, replacing and deleting named objects, issuing free names, rotating rectangles and lines,
 * formatting dates and times, and stepping serial numbers. ItemMake builds each object from the
 * rectangle or points in GlobalData.MouseUI and the per-type settings in GlobalData, so those are
 * set before ItemAdd or ItemChg runs. Objects are found by name through ObjectNameCheck, which
 * searches from index 1, past the page entry. Serial-numbered objects rewrite their own text or
 * barcode data whenever their count is reset or stepped.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;

namespace LayoutDesigner2_SDK
{
    /// <summary>
    /// レイアウト編集データの管理
    /// GlobalData.ObjectAllList holds the layout: index 0 is the page itself (type 0), never a
    /// user object, and every other entry is one live object. ObjectViewList is rebuilt after
    /// each add, change and delete.
    /// </summary>
    public static class EditData2
    {
        // 選択テーブル、非表示テーブル（オブジェクト名）
        private static ArrayList ObjectSelectTable = new ArrayList();
        /// <summary>
        /// Both tables hold object names, not indexes, so entries stay correct when deletions shift
        /// positions in ObjectAllList; ItemDel drops a deleted name from both.
        /// </summary>
        private static ArrayList ViewMaskTable = new ArrayList();

        // 日付フォーマット（LibApi.DATE_FORMAT_TYPE の順）
        private static string[] DateStyleFormat = {
            "yyyyMMdd", "yyyy/MM/dd", "yyyy年MM月dd日", "yyyy MM dd", "yyyy.MM.dd",
            "yyyy MMM dd", "yyyy MMMM dd", "MM-dd-yyyy", "MM/dd/yyyy", "MM-dd-yyyy",
            "MMM-dd-yyyy", "MMM/dd/yyyy", "MMM-dd-yyyy", "dd-MM-yyyy", "dd/MM/yyyy",
            "dd-MM-yyyy", "dd-MMM-yyyy", "dd/MMM/yyyy", "dd-MMM-yyyy", "yyyy-MM-dd (ddd)",
            "ddd MMM dd yyyy", "ddd MMM dd yyyy (ddd)", "MMM dd yyyy (ddd)", "MMM-dd-yyyy", "yyyyMMdd"
        };
        // 時刻フォーマット（LibApi.TIME_FORMAT_TYPE の順）
        private static string[] TimeStyleFormat = {
            "HH:mm", "HH:mm:ss", "tt hh:mm", "tt hh:mm:ss", "HH.mm",
            "HH.mm.ss", "tt hh.mm", "tt hh.mm.ss", "HH/mm", "HH/mm/ss",
            "tt hh/mm", "tt hh/mm/ss", "HHmm", "HHmmss", "tt hhmm",
            "tt hhmmss", "hh tt", "yyyy.MM.dd", "dd-MMM-yyyy", "MM/dd/yyyy"
        };

        //======================================================================
        /// <summary>
        /// 新規レイアウト
        /// </summary>
        public static void NewEdit()
        {
            // The page entry carries only an empty header and no type, so it is never matched by
            // name.
            StructData.StorageObjectItem page = new StructData.StorageObjectItem();

            // All four lists are cleared before the page entry is re-added, which restores the
            // rule that index 0 is the page.
            GlobalData.ObjectAllList.Clear();
            GlobalData.ObjectViewList.Clear();
            ObjectSelectTable.Clear();
            ViewMaskTable.Clear();

            page.header_data = new StructData.SOP_OBJECT_HEADER();
            // Added first, so user objects start at index 1, where every loop in this class
            // begins.
            GlobalData.ObjectAllList.Add(page);

            // Both the layout's macro name and the selection are reset, since no objects remain.
            GlobalData.EditInfo.doc_macro = "";
            GlobalData.EditInfo.select_item = "";
        }

        /// <summary>
        /// 用紙設定の確定
        /// </summary>
        public static void HeaderSet()
        {
            // FileSave writes SopHeader, not HeaderInfo, so paper settings changed in HeaderInfo
            // reach the file only after this call.
            GlobalData.SopHeader = GlobalData.HeaderInfo;
        }

        //======================================================================
        // オブジェクトの追加、変更、削除

        /// <summary>
        /// Adds an object of the type built from MouseUI and the type's GlobalData.*Info. An empty
        /// name gets the type's next name. Returns its index in ObjectAllList.
        /// </summary>
        public static int ItemAdd(uint type, string name)
        {
            // A non-empty name is used as given; only an empty one is replaced by the lowest free
            // name of the type's prefix.
            if (name == "")
            {
                NameIssu(type, ref name);
            }
            GlobalData.ObjectAllList.Add(ItemMake(type, name));
            // The view list is derived from ObjectAllList, so it is rebuilt after every change to
            // the list.
            ViewData.ViewListMake();
            // The new object is appended, so its index is Count - 1; with the page entry and two
            // objects, the third object added gets index 3.
            return GlobalData.ObjectAllList.Count - 1;
        }

        /// <summary>
        /// Replaces the named object the same way ItemAdd builds one. False when no such object.
        /// </summary>
        public static bool ItemChg(uint type, string name)
        {
            // The object keeps its position in the list; the type passed in decides what is built,
            // so the replacement may be of a different type.
            int index = ObjectNameCheck(name);
            if (index == -1)
            {
                return false;
            }
            GlobalData.ObjectAllList[index] = ItemMake(type, name);
            ViewData.ViewListMake();
            return true;
        }

        /// <summary>
        /// Removes the named object if it exists and clears the name from the selection and mask
        /// tables in any case; ArrayList.Remove does nothing for a name that is not present.
        /// </summary>
        public static void ItemDel(string name)
        {
            int index = ObjectNameCheck(name);
            if (index != -1)
            {
                GlobalData.ObjectAllList.RemoveAt(index);
            }
            ObjectSelectTable.Remove(name);
            ViewMaskTable.Remove(name);
            ViewData.ViewListMake();
        }

        /// <summary>
        /// Returns the stored item, or null when no live object has that name.
        /// </summary>
        public static object ItemGet(string name)
        {
            int index = ObjectNameCheck(name);
            if (index == -1)
            {
                return null;
            }
            return GlobalData.ObjectAllList[index];
        }

        /// <summary>
        /// On failure o is left untouched and false is returned.
        /// </summary>
        public static bool get_item_object(string name, ref object o)
        {
            object item = ItemGet(name);
            if (item == null)
            {
                return false;
            }
            o = item;
            return true;
        }

        public static bool get_item_name(int index, ref string name)
        {
            // Index 0 is the page, so only 1 to Count - 1 name an object.
            if (index < 1 || index >= GlobalData.ObjectAllList.Count)
            {
                return false;
            }
            name = ((StructData.StorageObjectItem)GlobalData.ObjectAllList[index]).name;
            return true;
        }

        /// <summary>
        /// The live object's index in ObjectAllList, or -1.
        /// </summary>
        public static int ObjectNameCheck(string name)
        {
            // Starts at 1 to skip the page, skips entries of type 0, and returns the first match,
            // so with duplicate names only the earliest one is found.
            for (int i = 1; i < GlobalData.ObjectAllList.Count; i++)
            {
                StructData.StorageObjectItem item = (StructData.StorageObjectItem)GlobalData.ObjectAllList[i];
                if (item.type != 0 && item.name == name)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// 帳票マクロのオブジェクト名（無ければ ""）
        /// </summary>
        public static string MacroNameGet()
        {
            // Returns the first macro object, so a layout with several macros reports only the
            // earliest.
            for (int i = 1; i < GlobalData.ObjectAllList.Count; i++)
            {
                StructData.StorageObjectItem item = (StructData.StorageObjectItem)GlobalData.ObjectAllList[i];
                if (item.type == StructData.TYPE_MACRO)
                {
                    return item.name;
                }
            }
            return "";
        }

        /// <summary>
        /// Position of the name in the selection table, -1 when it is not selected.
        /// </summary>
        public static int CheckObjectSelectTable(string name)
        {
            return ObjectSelectTable.IndexOf(name);
        }

        /// <summary>
        /// Position of the name in the mask table, -1 when it is not masked.
        /// </summary>
        public static int CheckViewMaskTable(string name)
        {
            return ViewMaskTable.IndexOf(name);
        }

        /// <summary>
        /// Builds the stored object of the type from MouseUI and the type's GlobalData.*Info.
        /// </summary>
        private static StructData.StorageObjectItem ItemMake(uint type, string name)
        {
            // The header takes its corners and size from the mouse rectangle, where Right is X +
            // Width and Bottom is Y + Height; for example (16, 80, 0, 80) gives start (16, 80),
            // end (16, 160), width 0, height 80.
            StructData.StorageObjectItem item = new StructData.StorageObjectItem();
            StructData.SOP_OBJECT_HEADER header = new StructData.SOP_OBJECT_HEADER();
            Rectangle rect = GlobalData.MouseUI.rect;
            // A type with no case below leaves variable_data unset and the angle 0.
            int angle = 0;

            header.ObjectName = name;
            header.ObjectStartX = rect.X;
            header.ObjectStartY = rect.Y;
            header.ObjectEndX = rect.Right;
            header.ObjectEndY = rect.Bottom;
            header.ObjectWidth = rect.Width;
            header.ObjectHeight = rect.Height;

            switch (type)
            {
                case 1:     // テキスト
                    {
                        GlobalData.TEXT_INFO info = GlobalData.TextInfo;
                        StructData.SOP_OBJECT_TEXT text = new StructData.SOP_OBJECT_TEXT();
                        // TextSet fills the serial and date fields shared with printer text; only
                        // the font fields differ between the two text types.
                        TextSet(text, info);
                        text.FontName = info.font_name;
                        text.FontSize = info.font_point;
                        text.FontBold = info.font_bold;
                        text.FontItalic = info.font_italic;
                        text.FontUnderline = info.font_underline;
                        text.FontStrikeout = info.font_strikeout;
                        text.CharSet = info.font_charset;
                        text.Align = info.align;
                        text.AutoSize = info.auto_size;
                        item.variable_data = text;
                        angle = info.compo_angle;
                    }
                    break;
                case 2:     // プリンタテキスト
                    {
                        GlobalData.TEXT_INFO info = GlobalData.TextInfo;
                        // Printer text stores a printer-font selection and zoom factors in place
                        // of a font name and point size.
                        StructData.SOP_OBJECT_TEXT_PRINTER text = new StructData.SOP_OBJECT_TEXT_PRINTER();
                        TextSet(text, info);
                        text.PrinterFont = info.printer_font;
                        text.FontBold = info.printer_font_bold;
                        text.FontItalic = info.printer_font_italic;
                        text.FontUnderline = info.printer_font_underline;
                        text.WidthZoom = info.printer_font_width_zoom;
                        text.HeightZoom = info.printer_font_height_zoom;
                        item.variable_data = text;
                        angle = info.compo_angle;
                    }
                    break;
                case 3:     // 矩形
                    {
                        StructData.SOP_OBJECT_RECTANGLE rectangle = new StructData.SOP_OBJECT_RECTANGLE();
                        rectangle.LinwWidth = GlobalData.RectInfo.line_width;
                        rectangle.LineType = GlobalData.RectInfo.line_type;
                        item.variable_data = rectangle;
                        angle = GlobalData.RectInfo.compo_angle;
                    }
                    break;
                case 4:     // 塗り潰し
                    {
                        StructData.SOP_OBJECT_FILL fill = new StructData.SOP_OBJECT_FILL();
                        fill.FillColor = GlobalData.FillInfo.color;
                        item.variable_data = fill;
                        angle = GlobalData.FillInfo.compo_angle;
                    }
                    break;
                case 5:     // 線
                    {
                        StructData.SOP_OBJECT_LINE line = new StructData.SOP_OBJECT_LINE();
                        // A line takes its start and end points instead of the rectangle, so its
                        // end may lie left of or above its start; width and height are taken as
                        // absolute values, so (10, 50) to (4, 20) gives width 6 and height 30.
                        Point st = GlobalData.MouseUI.start_point;
                        Point ed = GlobalData.MouseUI.end_point;
                        header.ObjectStartX = st.X;
                        header.ObjectStartY = st.Y;
                        header.ObjectEndX = ed.X;
                        header.ObjectEndY = ed.Y;
                        header.ObjectWidth = Math.Abs(ed.X - st.X);
                        header.ObjectHeight = Math.Abs(ed.Y - st.Y);
                        line.LinwWidth = GlobalData.LineInfo.line_width;
                        line.LineType = GlobalData.LineInfo.line_type;
                        item.variable_data = line;
                        angle = GlobalData.LineInfo.compo_angle;
                    }
                    break;
                case 6:     // イメージ
                    {
                        StructData.SOP_OBJECT_IMAGE image = new StructData.SOP_OBJECT_IMAGE();
                        image.Aspect = GlobalData.ImageInfo.aspect;
                        image.OriginalWidth = GlobalData.ImageInfo.original_width;
                        image.OriginalHeight = GlobalData.ImageInfo.original_height;
                        image.OriginalLineSize = GlobalData.ImageInfo.original_line_size;
                        image.OriginalTotalSize = GlobalData.ImageInfo.original_total_size;
                        image.OriginalData = GlobalData.ImageInfo.original_data;
                        item.variable_data = image;
                        angle = GlobalData.ImageInfo.compo_angle;
                    }
                    break;
                case 7:     // バーコード1D
                    {
                        GlobalData.BARCODE_INFO info = GlobalData.BarcodeInfo;
                        StructData.SOP_OBJECT_BARCODE_1D barcode = new StructData.SOP_OBJECT_BARCODE_1D();
                        SerialSet(barcode, info);
                        barcode.BarcodeType = info.barcode_type;
                        barcode.BarWidth = info.bar_width;
                        barcode.HriLocate = info.hri_locate;
                        barcode.BarcodeData = info.barcode_data;
                        item.variable_data = barcode;
                        angle = info.compo_angle;
                    }
                    break;
                case 8:     // バーコード2D
                    {
                        GlobalData.BARCODE_INFO info = GlobalData.BarcodeInfo;
                        StructData.SOP_OBJECT_BARCODE_2D barcode = new StructData.SOP_OBJECT_BARCODE_2D();
                        SerialSet(barcode, info);
                        barcode.BarcodeType = info.barcode_type;
                        // セルサイズは 0 始まりで保存、microPDF417 は列数を SymbolSize に保存
                        barcode.CellSize = info.cell_size - 1;
                        barcode.EccLevel = info.ecc_level;
                        if (info.barcode_type == LibApi.BARCODE2D_TYPE_MICRO_PDF417)
                        {
                            barcode.SymbolSize = info.columns_num;
                        }
                        else
                        {
                            barcode.SymbolSize = info.symbol_size;
                        }
                        barcode.BarcodeData = info.barcode_data;
                        item.variable_data = barcode;
                        angle = info.compo_angle;
                    }
                    break;
                case StructData.TYPE_MACRO:     // 帳票マクロ
                    {
                        StructData.SOP_OBJECT_MACRO macro = new StructData.SOP_OBJECT_MACRO();
                        // ArrayList(ICollection) copies the command entries into a new list, so
                        // later edits to CommandInfo do not change the stored macro; each count is
                        // taken from its own list.
                        macro.StartCommand = new ArrayList(GlobalData.CommandInfo.command_start);
                        macro.StartCommandNumber = (uint)GlobalData.CommandInfo.command_start.Count;
                        macro.EndCommand = new ArrayList(GlobalData.CommandInfo.command_end);
                        macro.EndCommandNumber = (uint)GlobalData.CommandInfo.command_end.Count;
                        item.variable_data = macro;
                        angle = GlobalData.CommandInfo.compo_angle;
                    }
                    break;
            }

            // Each case sets the angle from its own settings, so the angle is written to the
            // header only after the switch.
            header.ObjectAngle = (uint)angle;
            item.name = name;
            item.type = type;
            item.header_data = header;
            return item;
        }

        /// <summary>
        /// Copies the serial-number settings shared by text and both barcode types from their
        /// common base.
        /// </summary>
        private static void SerialSet(StructData.SOP_OBJECT_SERIAL obj, GlobalData.SERIAL_INFO info)
        {
            obj.SerialNumber = info.serial_number;
            obj.SerialNumberType = info.serial_number_type;
            obj.SerialIncDec = info.serial_incdec;
            obj.ObjectIncDec = info.object_incdec;
            obj.Counter = info.counter;
            obj.SerialFormat = info.serial_format;
            obj.CountInit = info.count_init;
            obj.CountMax = info.count_max;
            obj.PrintSerial = info.print_serial;
            obj.PrintObject = info.print_object;
        }

        /// <summary>
        /// Called with both text classes, so they share SOP_OBJECT_DATE_TEXT, which in turn derives
        /// from the serial base that SerialSet accepts.
        /// </summary>
        private static void TextSet(StructData.SOP_OBJECT_DATE_TEXT text, GlobalData.TEXT_INFO info)
        {
            SerialSet(text, info);
            text.Text = info.text;
            text.DateTime = info.date_time;
            text.DateTimeSelect = info.date_time_select;
            text.DateTimeType = info.date_time_type;
            text.DateTimeOffset1 = info.date_time_offset1;
            text.DateTimeOffset2 = info.date_time_offset2;
        }

        //======================================================================
        // オブジェクト名の発行

        private static void NameIssu(uint type, ref string name)
        {
            // type indexes this table of ten prefixes, and slot 0 belongs to the page. The loop
            // takes the smallest number whose name is not yet taken, so with Text1 and Text3
            // present the next text is Text2.
            string[] prefix = { "", "Text", "PText", "Rect", "Fill", "Line", "Image", "Barcode1D", "Barcode2D", "Macro" };
            int i = 1;

            while (ObjectNameCheck(prefix[type] + i.ToString()) != -1)
            {
                i++;
            }
            name = prefix[type] + i.ToString();
        }

        /// <summary>
        /// Each helper fixes the type, so a caller can get a free name before creating the object.
        /// </summary>
        public static void TextNameIssu(ref string name) { NameIssu(1, ref name); }
        public static void PTextNameIssu(ref string name) { NameIssu(2, ref name); }
        public static void RectNameIssu(ref string name) { NameIssu(3, ref name); }
        public static void FillNameIssu(ref string name) { NameIssu(4, ref name); }
        public static void LineNameIssu(ref string name) { NameIssu(5, ref name); }
        public static void ImageNameIssu(ref string name) { NameIssu(6, ref name); }
        public static void Bar1NameIssu(ref string name) { NameIssu(7, ref name); }
        public static void Bar2NameIssu(ref string name) { NameIssu(8, ref name); }
        public static void MacroNameIssu(ref string name) { NameIssu(StructData.TYPE_MACRO, ref name); }

        //======================================================================
        // 回転

        /// <summary>
        /// An odd number of quarter turns swaps width and height about the rectangle's centre; an
        /// even number leaves it.
        /// </summary>
        public static void RectRotate(ref Rectangle rect, int turns)
        {
            // The bit test catches every odd count, including negative ones. For example, (10, 20,
            // 40, 10) becomes (25, 5, 10, 40), keeping the centre at (30, 25); with odd sizes,
            // integer halving can shift the result by one.
            if ((turns & 1) != 0)
            {
                int x = rect.X + (rect.Width / 2) - (rect.Height / 2);
                int y = rect.Y + (rect.Height / 2) - (rect.Width / 2);
                rect = new Rectangle(x, y, rect.Height, rect.Width);
            }
        }

        public static void RectRotateCheck(ref Rectangle rect, int from, int to)
        {
            // For angles 0 to 3, adding 4 keeps the difference non-negative before the modulo;
            // going from 3 to 0 gives (0 - 3 + 4) % 4 = 1 turn.
            RectRotate(ref rect, (to - from + 4) % 4);
        }

        /// <summary>
        /// Turns the endpoints clockwise about their midpoint, a quarter turn for each step from
        /// one angle to the other.
        /// </summary>
        public static void LineRotateCheck(ref Point st, ref Point ed, int from, int to)
        {
            // The midpoint is taken once and stays fixed, because each turn maps it to itself.
            int turns = (to - from + 4) % 4;
            int cx = (st.X + ed.X) / 2;
            int cy = (st.Y + ed.Y) / 2;

            for (int i = 0; i < turns; i++)
            {
                // Each turn maps (x, y) to (cx - (y - cy), cy + (x - cx)). For example, st (0, 0)
                // and ed (10, 0) have midpoint (5, 0) and become (5, -5) and (5, 5), so a
                // horizontal line turns vertical.
                st = new Point(cx - (st.Y - cy), cy + (st.X - cx));
                ed = new Point(cx - (ed.Y - cy), cy + (ed.X - cx));
            }
        }

        //======================================================================
        // 日付、時刻

        /// <summary>
        /// Moves the date by amount days, months or years (LibApi.OFFSET_TYPE_*).
        /// </summary>
        private static DateTime DateOffset(DateTime date, int amount, int unit)
        {
            // Any unit other than month or year counts as days. AddMonths keeps the day within the
            // target month, so 31 January plus one month gives the last day of February.
            if (unit == LibApi.OFFSET_TYPE_MONTH)
            {
                return date.AddMonths(amount);
            }
            if (unit == LibApi.OFFSET_TYPE_YEAR)
            {
                return date.AddYears(amount);
            }
            return date.AddDays(amount);
        }

        /// <summary>
        /// Today moved by amount in unit, in the DATE_FORMAT_TYPE format. Month and day names are
        /// upper case except in format 20.
        /// </summary>
        public static string DateString(int type, int amount, int unit)
        {
            // Uses local time. type indexes the 25 date formats, and the invariant culture gives
            // English month and day names and keeps literal characters as written.
            DateTime date = DateOffset(DateTime.Now, amount, unit);
            string str = date.ToString(DateStyleFormat[type], CultureInfo.InvariantCulture);

            if (type != LibApi.DATE_FORMAT_TYPE20)
            {
                // For example, "Mar 05 2024" becomes "MAR 05 2024".
                str = str.ToUpper(CultureInfo.InvariantCulture);
            }
            return str;
        }

        /// <summary>
        /// The current time in the TIME_FORMAT_TYPE format; offset1 is the unit and offset2 the
        /// amount, as SetDateTime stores them for times.
        /// </summary>
        public static string TimeString(int type, int offset1, int offset2)
        {
            // The arguments reach DateOffset in swapped order. Under the invariant culture "tt"
            // prints AM or PM, so 14:05 in format "tt hh:mm" gives "PM 02:05".
            DateTime date = DateOffset(DateTime.Now, offset2, offset1);
            return date.ToString(TimeStyleFormat[type], CultureInfo.InvariantCulture);
        }

        //======================================================================
        // 通番

        /// <summary>
        /// Every serial-numbered object restarts from its initial count.
        /// </summary>
        public static void TextSerialInit()
        {
            // Only objects with SerialNumber 1 take part; each restarts at CountInit with its copy
            // count at 0, and its text is rewritten at once so the first copy carries the initial
            // count.
            for (int i = 1; i < GlobalData.ObjectAllList.Count; i++)
            {
                // The "as" cast gives null for the page entry and for every object without serial
                // settings, such as lines, rectangles and images.
                StructData.SOP_OBJECT_SERIAL obj = ((StructData.StorageObjectItem)GlobalData.ObjectAllList[i]).variable_data as StructData.SOP_OBJECT_SERIAL;
                if (obj != null && obj.SerialNumber == 1)
                {
                    obj.PrintSerial = obj.CountInit;
                    obj.PrintObject = 0;
                    SerialTextSet(obj);
                }
            }
        }

        /// <summary>
        /// After each printed copy every serial-numbered object moves by its step, up or down, and
        /// wraps between its initial and maximum count.
        /// </summary>
        public static void TextSerialUpdate()
        {
            for (int i = 1; i < GlobalData.ObjectAllList.Count; i++)
            {
                StructData.SOP_OBJECT_SERIAL obj = ((StructData.StorageObjectItem)GlobalData.ObjectAllList[i]).variable_data as StructData.SOP_OBJECT_SERIAL;
                if (obj != null && obj.SerialNumber == 1)
                {
                    // Widened to long so that stepping below zero or above the uint range still
                    // compares correctly against the limits before the value is stored back.
                    long serial = obj.PrintSerial;
                    if (obj.SerialIncDec == LibApi.SERIAL_NUMBER_DEC)
                    {
                        // Counting down past the initial count jumps to the maximum rather than
                        // wrapping by the remainder; with init 1, max 5 and step 2, the count 2
                        // becomes 0 and is set to 5.
                        serial -= obj.Counter;
                        if (serial < obj.CountInit)
                        {
                            serial = obj.CountMax;
                        }
                    }
                    else
                    {
                        // Counting up past the maximum jumps back to the initial count; with init
                        // 1, max 5 and step 2, the count 5 becomes 7 and is set to 1.
                        serial += obj.Counter;
                        if (serial > obj.CountMax)
                        {
                            serial = obj.CountInit;
                        }
                    }
                    obj.PrintSerial = (uint)serial;
                    // Counts copies since the last TextSerialInit.
                    obj.PrintObject++;
                    SerialTextSet(obj);
                }
            }
        }

        /// <summary>
        /// The object's text or barcode data written from its current serial number.
        /// </summary>
        private static void SerialTextSet(StructData.SOP_OBJECT_SERIAL obj)
        {
            // The formatted number replaces the whole text or barcode data. The
            // SOP_OBJECT_DATE_TEXT test matches both text classes, since both pass through
            // TextSet.
            string str = SerialNumber.SerialString((int)obj.PrintSerial, obj.SerialFormat);

            if (obj is StructData.SOP_OBJECT_DATE_TEXT)
            {
                ((StructData.SOP_OBJECT_DATE_TEXT)obj).Text = str;
            }
            else if (obj is StructData.SOP_OBJECT_BARCODE_1D)
            {
                ((StructData.SOP_OBJECT_BARCODE_1D)obj).BarcodeData = str;
            }
            else if (obj is StructData.SOP_OBJECT_BARCODE_2D)
            {
                ((StructData.SOP_OBJECT_BARCODE_2D)obj).BarcodeData = str;
            }
        }
    }
}
