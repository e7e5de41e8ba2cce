/*
 * Defines the layout data model. StorageObjectItem pairs a type code with header_data and
 * variable_data, which are typed object, so readers must cast them according to type. Serial
 * numbering comes through inheritance: SOP_OBJECT_SERIAL is the base of the date-text and both
 * barcode classes, and both text classes derive from SOP_OBJECT_DATE_TEXT. A check for
 * SOP_OBJECT_SERIAL therefore matches every object that can carry a serial. Apart from two
 * constructors the types only hold data, and their string fields start as "" rather than null.
 */
using System.Collections;

namespace LayoutDesigner2_SDK
{
    /// <summary>
    /// レイアウトデータの構造体定義
    /// </summary>
    public static class StructData
    {
        // オブジェクトタイプ（StorageObjectItem.type）
        // 1 text, 2 printer text, 3 rectangle, 4 fill, 5 line, 6 image, 7 1D barcode,
        // 8 2D barcode, 9 page macro. 0 is no user object.
        public const uint TYPE_MACRO = 9;

        /// <summary>
        /// ページヘッダー (GlobalData.HeaderInfo / GlobalData.SopHeader)
        /// </summary>
        public struct SOP_HEADER
        {
            /// <summary>
            /// This is a struct, so assigning it copies every field. A change to a copy does not
            /// reach the stored header.
            /// </summary>
            public uint Printer;
            public uint PageWidth;
            public uint PageHeight;
            public uint MarginTop;
            public uint MarginBottom;
            public uint MarginLeft;
            public uint MarginRight;
            public uint Zoom;
        }

        /// <summary>
        /// オブジェクト共通ヘッダー
        /// </summary>
        public class SOP_OBJECT_HEADER
        {
            public string ObjectName = "";
            /// <summary>
            /// Start/End and Width/Height are separate fields. Nothing in this class keeps them
            /// consistent with each other.
            /// </summary>
            public int ObjectStartX;
            public int ObjectStartY;
            public int ObjectEndX;
            public int ObjectEndY;
            public int ObjectWidth;
            public int ObjectHeight;
            public uint ObjectAngle;
        }

        public class SOP_OBJECT_LINE
        {
            /// <summary>
            /// Line and rectangle have the same two fields but are separate classes, so neither can
            /// stand in for the other.
            /// </summary>
            public uint LinwWidth;
            public uint LineType;
        }

        public class SOP_OBJECT_RECTANGLE
        {
            public uint LinwWidth;
            public uint LineType;
        }

        public class SOP_OBJECT_FILL
        {
            public uint FillColor;
        }

        public class SOP_OBJECT_IMAGE
        {
            public uint Aspect;
            public int OriginalWidth;
            public int OriginalHeight;
            public int OriginalLineSize;
            public int OriginalTotalSize;
            /// <summary>
            /// Unlike the string fields, this starts as null until image data is assigned.
            /// </summary>
            public byte[] OriginalData;
        }

        /// <summary>
        /// 通番情報（テキスト、プリンタテキスト、バーコード共通）
        /// </summary>
        public class SOP_OBJECT_SERIAL
        {
            /// <summary>
            /// A value-1 flag. The counting fields below sit beside it whether or not it is set.
            /// </summary>
            public uint SerialNumber;       // 1: 通番
            public uint SerialNumberType;
            public uint SerialIncDec;       // LibApi.SERIAL_NUMBER_INC / DEC
            public uint ObjectIncDec;
            public uint Counter;            // 増減値
            public string SerialFormat = "";
            public uint CountInit;
            public uint CountMax;
            public uint PrintSerial;        // 現在の通番
            public uint PrintObject;        // 印刷枚数
        }

        /// <summary>
        /// 日時情報を持つテキスト共通
        /// </summary>
        public class SOP_OBJECT_DATE_TEXT : SOP_OBJECT_SERIAL
        {
            /// <summary>
            /// Text is declared here and not in SOP_OBJECT_SERIAL, so barcodes keep their content
            /// in BarcodeData instead.
            /// </summary>
            public string Text = "";
            public uint DateTime;           // 1: 日時
            public uint DateTimeSelect;     // 0: 日付 1: 時刻
            public uint DateTimeType;
            public uint DateTimeOffset1;
            public uint DateTimeOffset2;
            public uint FontBold;
            public uint FontItalic;
            public uint FontUnderline;
        }

        /// <summary>
        /// Adds the fields for a font chosen by name and size. SOP_OBJECT_TEXT_PRINTER instead
        /// selects a built-in printer font and zoom factors.
        /// </summary>
        public class SOP_OBJECT_TEXT : SOP_OBJECT_DATE_TEXT
        {
            public string FontName = "";
            public uint FontSize;
            public uint FontStrikeout;
            public uint CharSet;
            public uint Align;
            public uint AutoSize;
        }

        public class SOP_OBJECT_TEXT_PRINTER : SOP_OBJECT_DATE_TEXT
        {
            public uint PrinterFont;
            public uint WidthZoom;
            public uint HeightZoom;
        }

        public class SOP_OBJECT_BARCODE_1D : SOP_OBJECT_SERIAL
        {
            public int BarcodeType;
            public int BarWidth;
            public int HriLocate;
            public string BarcodeData = "";
        }

        public class SOP_OBJECT_BARCODE_2D : SOP_OBJECT_SERIAL
        {
            public int BarcodeType;
            public int CellSize;            // 0 始まり
            public int EccLevel;
            public int SymbolSize;          // microPDF417 は列数
            public string BarcodeData = "";
        }

        public class SOP_OBJECT_MACRO
        {
            /// <summary>
            /// The list holds DocMacro structs boxed as object. Reading an element gives a copy, so
            /// to change a command the element must be replaced.
            /// </summary>
            public ArrayList StartCommand = new ArrayList();    // DocMacro
            /// <summary>
            /// This is a separate count. Adding to StartCommand does not update it.
            /// </summary>
            public uint StartCommandNumber;
            public ArrayList EndCommand = new ArrayList();      // DocMacro
            /// <summary>
            /// A separate count as well; adding to EndCommand does not update it.
            /// </summary>
            public uint EndCommandNumber;
        }

        /// <summary>
        /// 帳票マクロの1コマンド。値型なので、リストの各要素は別のコマンドを保持する。
        /// </summary>
        public struct DocMacro
        {
            public uint CommandId;      // LibApi.MACRO_CMD のインデックス
            public string Command;      // プリンタコマンドの16進文字列
            public int CommandSize;     // Command の文字数
        }

        /// <summary>
        /// 帳票マクロのコマンド表（GlobalData.PageStart_* / PageEnd_*）
        /// </summary>
        public class DocMacroCode
        {
            public string code;         // 16進文字列 (例 ESC J = "1B4A")
            public int num;             // パラメータ数

            /// <summary>
            /// Stores the two values as given, without checking that num matches the command.
            /// </summary>
            public DocMacroCode(string code, int num)
            {
                this.code = code;
                this.num = num;
            }
        }

        /// <summary>
        /// 帳票マクロのコマンド選択結果
        /// </summary>
        public class _DocMacroDestList
        {
            /// <summary>
            /// Index into the page-macro command table; num is how many of the six parameters
            /// apply.
            /// </summary>
            public int src;
            public int num;
            public int[] parameter = new int[6];

            /// <summary>
            /// Always fills all six parameter slots, including the ones num does not use.
            /// </summary>
            public _DocMacroDestList(int src, int num, int para1, int para2, int para3, int para4, int para5, int para6)
            {
                this.src = src;
                this.num = num;
                parameter[0] = para1;
                parameter[1] = para2;
                parameter[2] = para3;
                parameter[3] = para4;
                parameter[4] = para5;
                parameter[5] = para6;
            }
        }

        /// <summary>
        /// スタンドアロンマクロの1コマンド
        /// </summary>
        public class _StdDocMacroDestList
        {
            public int src;             // LibApi.STAND_MACRO_CMD のインデックス
            public int num;
            /// <summary>
            /// Fixed at six, which is why StandaloneModeMacro.edit_add copies exactly six values.
            /// </summary>
            public int[] parameter = new int[6];
            /// <summary>
            /// The repeat count applied to the whole command when the slot is turned into bytes.
            /// </summary>
            public int quant;
            /// <summary>
            /// Filled only for the QR code and string-set commands, and sent as Shift_JIS bytes.
            /// </summary>
            public string str = "";
        }

        /// <summary>
        /// レイアウトオブジェクト
        /// </summary>
        public class StorageObjectItem
        {
            public string name = "";
            /// <summary>
            /// Selects what header_data and variable_data hold; 9 is TYPE_MACRO.
            /// </summary>
            public uint type;
            public object header_data;
            public object variable_data;
        }
    }
}
