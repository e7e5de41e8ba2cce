/*
 * Holds the program's shared state as public static fields that any class can read or change, with
 * no locking. This includes one settings object per kind of layout object, the page header being
 * edited and the confirmed one, the object lists, and the language and printer names. It also
 * holds fixed lookup tables: date and time format names, barcode bar widths, QR cell sizes and the
 * printer commands for the document macro. MainForm stores its picture boxes and their Graphics in
 * MouseUI. When the form loads, it also fills HeaderInfo, SelectLang and EditInfo's print options.
 * The reverse_bit table is built once, while the static fields are initialized.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace LayoutDesigner2_SDK
{
    /// <summary>
    /// 共有データ
    /// </summary>
    public static class GlobalData
    {
        //======================================================================
        // 編集情報
        public class EDIT_INFO
        {
            /// <summary>
            /// MainForm_Load loads this file when arg is not null. It copies arg into file_name
            /// only if FileData.FileLoad does not return -1, so a failed load leaves file_name
            /// unchanged.
            /// </summary>
            public string arg;                  // 起動パラメータ（ファイル名）
            public string file_name = "";       // 読み込んだレイアウトファイル
            public string doc_macro = "";       // 帳票マクロのオブジェクト名
            public string select_item = "";     // 選択中のオブジェクト名
            public byte auto_save;              // Define.CheckBoxState
            /// <summary>
            /// Like auto_save, these hold a Define.CheckBoxState value cast to byte; form_load sets
            /// both to Checked and auto_save to Unchecked.
            /// </summary>
            public byte compress_print;
            public byte image_print;
            public Bitmap edit_bitmap;
            public Graphics edit_image;
            public Bitmap print_bitmap;
            public Graphics print_image;
            public Point offset;
            public Point screen;
            public Point zoom_screen;
        }

        // 画面情報
        public class MOUSE_UI
        {
            /// <summary>
            /// MainForm adds layout_picture to back_picture's own controls with a transparent
            /// background, so the page shows through the layout layer drawn over it.
            /// </summary>
            public PictureBox back_picture;
            public PictureBox layout_picture;
            public PictureBox rule_x_picture;
            public PictureBox rule_y_picture;
            public Graphics back_image;
            public Graphics layout_image;
            /// <summary>
            /// MainForm creates rule_x and rule_y from the Image bitmaps of the two ruler picture
            /// boxes, so drawing through them changes the bitmaps those boxes display.
            /// </summary>
            public Graphics rule_x;
            public Graphics rule_y;
            public int rule_x_scroll;
            public int rule_y_scroll;
            public Rectangle rect;
            public Point start_point;
            public Point end_point;
        }

        public class CONFIG_INFO
        {
            /// <summary>
            /// Grid spacing starts at 8; grid_view and magnet start false, as bool fields do when
            /// no initializer is given.
            /// </summary>
            public int grid = 8;
            public bool grid_view;
            public bool magnet;
        }

        // 通番設定（テキスト、バーコード共通）
        public class SERIAL_INFO
        {
            /// <summary>
            /// TEXT_INFO and BARCODE_INFO both inherit these fields, so adding or changing one here
            /// affects text and barcode objects alike.
            /// </summary>
            public string compo_name = "";
            public int compo_angle;
            public uint serial_number;
            public uint serial_number_type;
            public uint serial_incdec;
            public uint object_incdec;
            public uint counter;
            public string serial_format = "";
            public uint count_init;
            public uint count_max;
            public uint print_serial;
            public uint print_object;
        }

        public class TEXT_INFO : SERIAL_INFO
        {
            public string text = "";
            public string font_name = "";
            public uint font_point;
            public uint font_bold;
            public uint font_italic;
            public uint font_underline;
            public uint font_strikeout;
            public uint font_charset;
            public uint align;
            public uint auto_size;
            public uint date_time;
            public uint date_time_select;
            public uint date_time_type;
            public uint date_time_offset1;
            public uint date_time_offset2;
            public uint printer_font;
            public uint printer_font_type;
            public uint printer_font_width_zoom;
            public uint printer_font_height_zoom;
            public uint printer_font_bold;
            public uint printer_font_italic;
            public uint printer_font_underline;
            public uint printer_clock;
            public uint printer_clock_type;
        }

        public class BARCODE_INFO : SERIAL_INFO
        {
            public string barcode_data = "";
            public int barcode_type;
            public int bar_width;
            public int hri_locate;
            public int hri_size;
            public int cell_size;
            public int ecc_level;
            public int symbol_size;
            public int columns_num;
        }

        public class LINE_INFO
        {
            public string compo_name = "";
            public int compo_angle;
            public uint line_width;
            public uint line_type;
        }

        public class FILL_INFO
        {
            public string compo_name = "";
            public int compo_angle;
            public uint color;
        }

        public class IMAGE_INFO
        {
            public string compo_name = "";
            public int compo_angle;
            public uint aspect;
            public int original_width;
            public int original_height;
            public int original_line_size;
            public int original_total_size;
            public byte[] original_data;
        }

        public class COMMAND_INFO
        {
            public string compo_name = "";
            public int compo_angle;
            /// <summary>
            /// ArrayList stores plain object, so each entry is cast back to StructData.DocMacro
            /// when read and a wrong type fails only then. The size fields beside each list are
            /// separate ints that the list does not update.
            /// </summary>
            public ArrayList command_start = new ArrayList();   // StructData.DocMacro
            public int command_start_size;
            public ArrayList command_end = new ArrayList();     // StructData.DocMacro
            public int command_end_size;
        }

        //======================================================================
        public static StructData.SOP_HEADER HeaderInfo;     // 編集中の用紙設定
        public static StructData.SOP_HEADER SopHeader;      // 確定した用紙設定
        /// <summary>
        /// Each settings object is created by a field initializer when GlobalData is first used;
        /// every caller shares that one instance unless a field is reassigned.
        /// </summary>
        public static EDIT_INFO EditInfo = new EDIT_INFO();
        public static MOUSE_UI MouseUI = new MOUSE_UI();
        public static CONFIG_INFO ConfigInfo = new CONFIG_INFO();
        public static TEXT_INFO TextInfo = new TEXT_INFO();
        public static BARCODE_INFO BarcodeInfo = new BARCODE_INFO();
        public static LINE_INFO LineInfo = new LINE_INFO();
        /// <summary>
        /// Rectangles reuse LINE_INFO, so they carry a line width and type, but in their own
        /// instance separate from LineInfo.
        /// </summary>
        public static LINE_INFO RectInfo = new LINE_INFO();
        public static FILL_INFO FillInfo = new FILL_INFO();
        public static IMAGE_INFO ImageInfo = new IMAGE_INFO();
        public static COMMAND_INFO CommandInfo = new COMMAND_INFO();

        /// <summary>
        /// Both lists are untyped ArrayLists, so readers cast each entry; ObjectViewList is a
        /// separate list object from ObjectAllList.
        /// </summary>
        public static ArrayList ObjectAllList = new ArrayList();   // StructData.StorageObjectItem
        public static ArrayList ObjectViewList = new ArrayList();  // 表示するオブジェクト

        /// <summary>
        /// form_load sets this to en-US when Debug_Language is ENGLISH and to ja-JP when it is
        /// JAPANESE. Otherwise it uses the current UI culture's name, for example fr-FR.
        /// </summary>
        public static string SelectLang = "";
        public static string Debug_Language = "";
        public static string UsePrinterName = "";
        public static string DocMacroObjectName = "";

        //======================================================================
        // ビット反転テーブル
        public static byte[] reverse_bit = MakeReverseBit();

        /// <summary>
        /// Fills the table once during static initialization with PrintData.reverse_bit for each of
        /// the 256 byte values. reverse_bit[b] then gives the same result as calling
        /// PrintData.reverse_bit(b); for example, entry 1 holds the result for 1.
        /// </summary>
        private static byte[] MakeReverseBit()
        {
            byte[] table = new byte[256];
            for (int i = 0; i < table.Length; i++)
            {
                table[i] = PrintData.reverse_bit((byte)i);
            }
            return table;
        }

        // 日付フォーマット名（英語）: 日本語表記のフォーマットは空
        public static string[] DateStyleComment_eng = {
            "20071201", "2007/12/01", "", "2007 12 01", "2007.12.01",
            "2007 DEC 01", "2007 DECEMBER 01", "12-01-2007", "12/01/2007", "12-01-2007",
            "DEC-01-2007", "DEC/01/2007", "DEC-01-2007", "01-12-2007", "01/12/2007",
            "01-12-2007", "01-DEC-2007", "01/DEC/2007", "01-DEC-2007", "2007-12-01 (Tue)",
            "FRI DEC 01 2007", "WED DEC 01 2007 (WED)", "DEC 01 2007 (SAT)", "JAN-04-2008", "20080104"
        };
        // 時刻フォーマット名（英語）
        public static string[] TimeStyleComment_eng = {
            "12:20", "12:20:30", "AM 12:20", "AM 12:20:30", "12.20",
            "12.20.30", "AM 12.20", "AM 12.20.30", "12/20", "12/20/30",
            "AM 12/20", "AM 12/20/30", "1220", "122030", "AM 1220",
            "AM 122030", "12 AM", "2008.01.03", "03-Jan-2008", "01/03/2008"
        };
        // フォーマット番号 → 保存するフォーマットタイプ
        public static int[] DateStyleConv = {
            0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24
        };
        /// <summary>
        /// Both Conv tables match the name lists above by index: 25 date entries and 20 time
        /// entries. Each entry equals its index, so format number 7 is saved as type 7. A name
        /// added to a list needs a matching entry here at the same position.
        /// </summary>
        public static int[] TimeStyleConv = {
            0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19
        };

        // バーコードのバー幅（SANEI: 1～4ドット、SYBEDOR: 2～5ドット）
        public static string[] BarcodeWidthName2_sanei = { "1ドット", "2ドット", "3ドット", "4ドット" };
        /// <summary>
        /// Each of the four lists has four entries, but the same index means different dots. Index
        /// 0 is 1 dot in the SANEI lists and 2 dots in the SYBEDOR lists, so an index has a dot
        /// width only together with the list it was chosen from.
        /// </summary>
        public static string[] BarcodeWidthName2_sanei_eng = { "1 dot", "2 dots", "3 dots", "4 dots" };
        public static string[] BarcodeWidthName2_sybedor = { "2ドット", "3ドット", "4ドット", "5ドット" };
        public static string[] BarcodeWidthName2_sybedor_eng = { "2 dots", "3 dots", "4 dots", "5 dots" };

        // QRコードのセルサイズ
        public static string[] QRCodeCellSizeName = { "1", "2", "3", "4", "5", "6", "7", "8" };

        // 帳票マクロのコマンド表（LibApi.MACRO_CMD の順、num は LibApi.MACRO_PARA）
        public static StructData.DocMacroCode[] PageStart_SANEI = {
            new StructData.DocMacroCode("1B4A", 1),     // FEED             ESC J n
            new StructData.DocMacroCode("1B4B", 1),     // BACK_FEED        ESC K n
            new StructData.DocMacroCode("1B69", 0),     // FULL_CUT         ESC i
            new StructData.DocMacroCode("1B6D", 0),     // PARTIAL_CUT      ESC m
            new StructData.DocMacroCode("1B40", 0),     // PRT_INIT         ESC @
            new StructData.DocMacroCode("1D45", 1),     // PRT_DENSITY      GS E n
            new StructData.DocMacroCode("1D0C", 0),     // MARK_DETECTION   GS FF
            new StructData.DocMacroCode("1D3C", 0),     // RE-MARK_DETECTION GS <
            new StructData.DocMacroCode("1C7B", 1),     // REG BEGINNING    FS { n
            new StructData.DocMacroCode("1C7D", 1)      // REG END          FS } n
        };
        /// <summary>
        /// PageEnd_SANEI refers to the same array object as PageStart_SANEI, not a copy, so
        /// replacing an element through either name changes both.
        /// </summary>
        public static StructData.DocMacroCode[] PageEnd_SANEI = PageStart_SANEI;
        /// <summary>
        /// This table has the same order and parameter counts as the SANEI one; only the FULL_CUT
        /// and PARTIAL_CUT codes differ, and both still take no parameter.
        /// </summary>
        public static StructData.DocMacroCode[] PageStart_SYBEDOR = {
            new StructData.DocMacroCode("1B4A", 1),     // FEED             ESC J n
            new StructData.DocMacroCode("1B4B", 1),     // BACK_FEED        ESC K n
            new StructData.DocMacroCode("1D5600", 0),   // FULL_CUT         GS V 0
            new StructData.DocMacroCode("1D5601", 0),   // PARTIAL_CUT      GS V 1
            new StructData.DocMacroCode("1B40", 0),     // PRT_INIT         ESC @
            new StructData.DocMacroCode("1D45", 1),     // PRT_DENSITY      GS E n
            new StructData.DocMacroCode("1D0C", 0),     // MARK_DETECTION   GS FF
            new StructData.DocMacroCode("1D3C", 0),     // RE-MARK_DETECTION GS <
            new StructData.DocMacroCode("1C7B", 1),     // REG BEGINNING    FS { n
            new StructData.DocMacroCode("1C7D", 1)      // REG END          FS } n
        };
        /// <summary>
        /// As with SANEI, this is the same array object as the start table.
        /// </summary>
        public static StructData.DocMacroCode[] PageEnd_SYBEDOR = PageStart_SYBEDOR;
    }
}
