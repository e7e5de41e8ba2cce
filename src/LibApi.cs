/*
 * Gives callers a bool-returning API for building, loading, saving, previewing and printing label
 * documents, and for reading and editing the objects in them, all on top of the editor's shared
 * static state. Most public methods first reset ResultErrorCode to ERROR_CODE_OK. They then check
 * their arguments against the constants declared here. When a check fails or an exception is
 * caught, they store one error code and return false. The object setters copy their arguments into
 * per-kind staging records in GlobalData and into GlobalData.MouseUI.rect, then call
 * EditData2.ItemAdd or ItemChg with only a type code and a name, so staging has to come before
 * that call. InitSdk creates the MainForm and resets the serial settings, and NewSopFile or
 * LoadSopFile sets up the document that the object calls work on. The standalone macro calls act
 * on the separate StandaloneModeMacro state, not on the document.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace LayoutDesigner2_SDK
{
    /// <summary>
    /// The only instance state is the last error code and the MainForm. Everything else is read
    /// from and written to static GlobalData, EditData2, ViewData and StandaloneModeMacro members,
    /// so separate LibApi instances all act on the same document and staging area.
    /// </summary>
    public class LibApi
    {
        //MACRO CMD SIZE
        public static string[] MACRO_CMD = {"FEED", "BACK_FEED",
            "FULL_CUT", "PARTIAL_CUT",
            "PRT_INIT", "PRT_DENSITY",
            "MARK_DETECTION", "RE-MARK_DETECTION",
            "REG BEGINNING", "REG END"};
        //MACRO CMD PARAMETER SIZE
        public static int[] MACRO_PARA = {1, 1,
            0, 0,
            0, 1,
            0, 0,
            1, 1};

        //standalone
        public static string[] STAND_MACRO_CMD = {
            "FEED", "BACK_FEED",
            "PRT_INIT", "PRT_DENSITY",
            "CR", "SPACE",
            "ALIGNMENT", "FONT_SIZE",
            "TIME_PRINT", "TIME_READ",
            "OFFSET_TIME_PRINT", "COUNTER_PRINT",
            "ZERO_SUPPRESS", "INCDEC_SETTING",
            "KANJI_SELECT", "QR_CODE",
            "FULL_CUT", "PARTIAL_CUT",
            "MARK_DETECTION", "BATCH_PRINT",
            "STRVAL_SET", "CELL_SET"
        };
        /// <summary>
        /// Parameter counts for STAND_MACRO_CMD, matched by index: both arrays hold 22 entries. For
        /// example, index 10 (OFFSET_TIME_PRINT) takes 3, index 13 (INCDEC_SETTING) takes 4 and
        /// index 15 (QR_CODE) takes 2. Reordering one array without the other breaks the pairing.
        /// </summary>
        public static int[] STAND_MACRO_PARA = {
            1, 1,
            0, 1,
            0, 0,
            1, 1,
            1, 0,
            3, 0,
            2, 4,
            1, 2,
            0, 0,
            0, 0,
            1, 1
        };

        //======================================================================
        //戻り値エラーコード
        public const int ERROR_CODE_OK = 0;
        /// <summary>
        /// Each failing method stores exactly one of these codes. A code names the operation that
        /// failed, not the cause, so in SetLineData a rejected width, an unknown name and a failed
        /// ItemChg all give ERROR_CODE_LINE_OBJECT_SET. Callers have to read ResultErrorCode right
        /// after the call, because the next call resets it.
        /// </summary>
        public const int ERROR_CODE_VER_GET = 1;
        public const int ERROR_CODE_SDK_INIT = 2;
        public const int ERROR_CODE_FILE_NEW = 3;
        public const int ERROR_CODE_PAPER_SETTING = 4;
        public const int ERROR_CODE_FILE_READ = 5;
        public const int ERROR_CODE_FILE_WRITE = 6;
        public const int ERROR_CODE_FILE_PRINT = 7;
        public const int ERROR_CODE_FILE_PREVIEW = 8;
        public const int ERROR_CODE_OBJECT_LIST_GET = 9;
        public const int ERROR_CODE_OBJECT_DATA_GET = 10;
        public const int ERROR_CODE_OBJECT_DATA_SET = 11;
        public const int ERROR_CODE_OBJECT_DATA_DEL = 12;
        public const int ERROR_CODE_SERIAL_INIT = 13;
        public const int ERROR_CODE_SERIAL_SET = 14;
        public const int ERROR_CODE_DATE_TIME_SET = 15;
        public const int ERROR_CODE_TEXT_OBJECT_GET = 16;
        public const int ERROR_CODE_TEXT_OBJECT_SET = 17;
        public const int ERROR_CODE_PTEXT_OBJECT_GET = 18;
        public const int ERROR_CODE_PTEXT_OBJECT_SET = 19;
        public const int ERROR_CODE_IMAGE_OBJECT_GET = 20;
        public const int ERROR_CODE_IMAGE_OBJECT_SET = 21;
        public const int ERROR_CODE_LINE_OBJECT_GET = 22;
        public const int ERROR_CODE_LINE_OBJECT_SET = 23;
        public const int ERROR_CODE_RECT_OBJECT_GET = 24;
        public const int ERROR_CODE_RECT_OBJECT_SET = 25;
        public const int ERROR_CODE_FILL_OBJECT_GET = 26;
        public const int ERROR_CODE_FILL_OBJECT_SET = 27;
        public const int ERROR_CODE_BARCODE_1D_OBJECT_GET = 28;
        public const int ERROR_CODE_BARCODE_1D_OBJECT_SET = 29;
        public const int ERROR_CODE_BARCODE_2D_OBJECT_GET = 30;
        public const int ERROR_CODE_BARCODE_2D_OBJECT_SET = 31;
        public const int ERROR_CODE_MACRO_OBJECT_GET = 32;
        public const int ERROR_CODE_MACRO_OBJECT_SET = 33;
        public const int ERROR_CODE_STANDALONE_MACRO_GET = 34;
        public const int ERROR_CODE_STANDALONE_MACRO_SET = 35;
        public const int ERROR_CODE_STANDALONE_MACRO_LOAD = 36;
        public const int ERROR_CODE_STANDALONE_MACRO_SAVE = 37;
        public const int ERROR_CODE_STANDALONE_MACRO_REGIST = 38;
        
        //プリンタ指定
        public const int PRINTER_SK1_21 = 1;		//SK1-211 SK1-212
        /// <summary>
        /// NewSopFile accepts only these fifteen values, 1 to 15, as its printer argument and
        /// stores the number unchanged in HeaderInfo.Printer.
        /// </summary>
        public const int PRINTER_SK1_31 = 2;		//SK1-311 SK1-312
        public const int PRINTER_SK1_41 = 3;		//SK1-411 SK1-412
        public const int PRINTER_SK4_21 = 4;		//SK4-211 SK4-212
        public const int PRINTER_SK4_31 = 5;		//SK4-311 SK4-312
        public const int PRINTER_BL2_58 = 6;		//BL2-58
        public const int PRINTER_SD3_21 = 7;		//SD3-211/SVP200
        public const int PRINTER_SD3_22 = 8;		//SD3-221/SVP200C
        public const int PRINTER_SM1_21 = 9;		//SM1-21
        public const int PRINTER_BLM_80 = 10;		//BLM-80
        public const int PRINTER_SM2_41 = 11;		//SM-2-41
        public const int PRINTER_SM3_21 = 12;		//SM-3-21
        public const int PRINTER_SM4_21 = 13;		//SM-4-21
        public const int PRINTER_SM4_31 = 14;		//SM-4-31
        public const int PRINTER_SK5_31 = 15;		//SK5-31

        //流し方向
        public const int OBJECT_ANGLE0 = 0;
        /// <summary>
        /// Quarter-turn rotation codes. Every object setter accepts only these four values. The 1D
        /// barcode, 2D barcode, text and printer-text setters also use the object's stored code to
        /// decide whether a measured width and height are swapped: codes 0 and 2 keep them, and
        /// codes 1 and 3 swap them.
        /// </summary>
        public const int OBJECT_ANGLE90 = 1;
        public const int OBJECT_ANGLE180 = 2;
        public const int OBJECT_ANGLE270 = 3;

        //テキストデータ
        public const int TEXT_SOURCE_TEXT = 0;
        /// <summary>
        /// Where a text object's content comes from. SetTextData and SetPTextData branch on this
        /// value, and the getters derive it back from the stored DateTime and SerialNumber flags,
        /// with date checked first.
        /// </summary>
        public const int TEXT_SOURCE_DATE = 1;
        public const int TEXT_SOURCE_SERIAL = 2;

        /// <summary>
        /// The setters accept exactly 1 or 0 for each style flag, and any other number is rejected.
        /// </summary>
        public const int TEXT_BOLD_ENABLE = 1;
        public const int TEXT_BOLD_DISABLE = 0;
        public const int TEXT_ITALIC_ENABLE = 1;
        public const int TEXT_ITALIC_DISABLE = 0;
        public const int TEXT_UNDERLINE_ENABLE = 1;
        public const int TEXT_UNDERLINE_DISABLE = 0;
        public const int TEXT_STRIKEOUT_ENABLE = 1;
        public const int TEXT_STRIKEOUT_DISABLE = 0;

        //フォントの文字セット
        public const int CHARACTER_SET_JAPAN = 128;
        /// <summary>
        /// SetTextData accepts only these two character-set values and rejects every other charset
        /// number.
        /// </summary>
        public const int CHARACTER_SET_EURO = 0;

        //テキスト文字揃え
        public const int TEXT_ALIGN_LEFT = 0;
        public const int TEXT_ALIGN_CENTER = 1;
        public const int TEXT_ALIGN_RIGHT = 2;

        /// <summary>
        /// Boolean auto-size switch for SetTextData. When it is true, the object's size is measured
        /// from the text instead of taken from the requested rectangle.
        /// </summary>
        public const bool TEXT_AUTO_SIZE_ENABLE = true;
        public const bool TEXT_AUTO_SIZE_DISABLE = false;

        //プリンタ内蔵フォント指定
        public const int PTEXT_FONTA = 0;
        /// <summary>
        /// SetPTextData uses a 24-dot character cell for font A and a 16-dot cell for font B when
        /// it sizes printer text.
        /// </summary>
        public const int PTEXT_FONTB = 1;
        //プリンタ内蔵フォント指定
        public const int PTEXT_ZOOM_SIZE1 = 1;		//ZOOM_SIZE1
        /// <summary>
        /// Width and height zoom factors for printer text. Each must be one of the eight values 1
        /// to 8, checked separately.
        /// </summary>
        public const int PTEXT_ZOOM_SIZE2 = 2;		//ZOOM_SIZE2
        public const int PTEXT_ZOOM_SIZE3 = 3;		//ZOOM_SIZE3
        public const int PTEXT_ZOOM_SIZE4 = 4;		//ZOOM_SIZE4
        public const int PTEXT_ZOOM_SIZE5 = 5;		//ZOOM_SIZE5
        public const int PTEXT_ZOOM_SIZE6 = 6;		//ZOOM_SIZE6
        public const int PTEXT_ZOOM_SIZE7 = 7;		//ZOOM_SIZE7
        public const int PTEXT_ZOOM_SIZE8 = 8;		//ZOOM_SIZE8

        //線の線種
        public const int LINE_TYPE_SOLID = 0;		//無線
        /// <summary>
        /// The line and rectangle setters accept only these five codes as the line type.
        /// </summary>
        public const int LINE_TYPE_DASH = 1;		//破線
        public const int LINE_TYPE_DOT = 2;		//点線
        public const int LINE_TYPE_1DOT_CHAIN = 3;	//一点鎖線
        public const int LINE_TYPE_2DOT_CHAIN = 4;	//二点鎖線

        //線の太さ
        public const int LINE_WIDTH_1DOT = 1;		//1dot
        /// <summary>
        /// The line and rectangle setters accept only the widths 1 to 10 dots. A zero or negative
        /// width is rejected.
        /// </summary>
        public const int LINE_WIDTH_2DOT = 2;		//2dot
        public const int LINE_WIDTH_3DOT = 3;		//3dot
        public const int LINE_WIDTH_4DOT = 4;		//4dot
        public const int LINE_WIDTH_5DOT = 5;		//5dot
        public const int LINE_WIDTH_6DOT = 6;		//6dot
        public const int LINE_WIDTH_7DOT = 7;		//7dot
        public const int LINE_WIDTH_8DOT = 8;		//8dot
        public const int LINE_WIDTH_9DOT = 9;		//9dot
        public const int LINE_WIDTH_10DOT = 10;		//10dot

        //矩形 塗潰し色
        public const int FILL_COLOR_BLACK = 0;		//黒塗り
        /// <summary>
        /// SetFillData accepts only these three fill modes.
        /// </summary>
        public const int FILL_COLOR_WHITE = 1;		//白塗り
        public const int FILL_COLOR_INVERSION = 2;	//反転

        //イメージの変換方式
        public const int IMAGE_CONVERT_SIMPLE = 0;	//単純２値化
        /// <summary>
        /// Selects which ViewData conversion preview uses to reduce a loaded image to one bit per
        /// pixel. Any other value is rejected before the file is opened.
        /// </summary>
        public const int IMAGE_CONVERT_DITHER = 1;	//ディザ
        public const int IMAGE_CONVERT_ERROR_DIFFUSION = 2;	//誤差拡散

        //イメージの閾値
        public const int IMAGE_THRESHOLD_MIN = 0;	//最小値
        /// <summary>
        /// SetImageData accepts thresholds from 0 through 256, both ends included, so 256 passes
        /// and 257 fails.
        /// </summary>
        public const int IMAGE_THRESHOLD_MAX = 256;	//最大値

        //イメージのアスペクト比固定
        public const bool ASPECT_RATIO_NON_KEEP = false;	//アスペクト比をキープしない
        /// <summary>
        /// When ASPECT_RATIO_KEEP is used, SetImageData rescales one side of the requested
        /// rectangle to follow the original image's proportions.
        /// </summary>
        public const bool ASPECT_RATIO_KEEP = true;		//アスペクト比をキープする

        //バーコード1Dタイプ
        public const int BARCODE1D_TYPE_UPCA = 1;     //UPC-A
        /// <summary>
        /// SetBarcode1dData accepts these nine codes and picks the matching draw call from them.
        /// CODABAR is drawn through DrawNw7.
        /// </summary>
        public const int BARCODE1D_TYPE_UPCE = 2;     //UPC-E
        public const int BARCODE1D_TYPE_JAN13 = 3;     //JAN13
        public const int BARCODE1D_TYPE_JAN8 = 4;     //JAN8
        public const int BARCODE1D_TYPE_CODE39 = 5;     //CODE39
        public const int BARCODE1D_TYPE_ITF = 6;     //ITF
        public const int BARCODE1D_TYPE_CODABAR = 7;     //CODABAR
        public const int BARCODE1D_TYPE_CODE128 = 8;     //CODE128
        public const int BARCODE1D_TYPE_CODE93 = 9;     //CODE93

        //バーコード2Dタイプ
        public const int BARCODE2D_TYPE_QRCODE = 1; //QRcode
        /// <summary>
        /// SetBarcode2dData accepts these six types. Which cell-size, ECC, symbol-size and column
        /// checks apply depends on the type.
        /// </summary>
        public const int BARCODE2D_TYPE_MICRO_QRCODE = 2;   //microQRcode
        public const int BARCODE2D_TYPE_PDF417 = 3;   //PDF417
        public const int BARCODE2D_TYPE_MICRO_PDF417 = 4;   //microPDF417
        public const int BARCODE2D_TYPE_DATA_MATRIX = 5;   //DataMatrix
        public const int BARCODE2D_TYPE_MAXI_CODE = 6;   //MaxiCode

        //バーコードデータ
        public const int BARCODE_SOURCE_TEXT = 0;
        /// <summary>
        /// When the source is serial, the barcode data is generated from the staged serial settings
        /// and TextData is ignored.
        /// </summary>
        public const int BARCODE_SOURCE_SERIAL = 1;

        //HRI位置
        public const int HRI_LOCATE_NONE = 0;   //非印字
        /// <summary>
        /// The human-readable text position for 1D barcodes. Its four values are checked and then
        /// staged unchanged.
        /// </summary>
        public const int HRI_LOCATE_UPPER = 1;   //上段
        public const int HRI_LOCATE_BOTTOM = 2;   //下段
        public const int HRI_LOCATE_BOTH = 3;   //上下段

        //バーコードバー幅
        public const int BAR_WIDTH1 = 0;   //バー幅1
        /// <summary>
        /// Public bar-width codes 0 to 3. They are stored with an offset of 2 or 1, chosen by
        /// PrintData.isSYBEDOR(), so the value inside the object is never the public code.
        /// </summary>
        public const int BAR_WIDTH2 = 1;   //バー幅2
        public const int BAR_WIDTH3 = 2;   //バー幅3
        public const int BAR_WIDTH4 = 3;   //バー幅4

        //セルサイズ値
        public const int QRCODE_CELL_SIZE1 = 1;		//CELL_SIZE1
        /// <summary>
        /// QR cell sizes must be one of 1 to 8. The other 2D types only require a cell size of at
        /// least 1.
        /// </summary>
        public const int QRCODE_CELL_SIZE2 = 2;		//CELL_SIZE2
        public const int QRCODE_CELL_SIZE3 = 3;		//CELL_SIZE3
        public const int QRCODE_CELL_SIZE4 = 4;		//CELL_SIZE4
        public const int QRCODE_CELL_SIZE5 = 5;		//CELL_SIZE5
        public const int QRCODE_CELL_SIZE6 = 6;		//CELL_SIZE6
        public const int QRCODE_CELL_SIZE7 = 7;		//CELL_SIZE7
        public const int QRCODE_CELL_SIZE8 = 8;		//CELL_SIZE8

        //シンボルサイズ
        public const int QRCODE_SYMBOL_MIN_SIZE = 0;		//最小値
        /// <summary>
        /// QR symbol sizes are checked inclusively from 0 to 40.
        /// </summary>
        public const int QRCODE_SYMBOL_MAX_SIZE = 40;		//最大値

        public const int MICRO_QRCODE_SYMBOL_MIN_SIZE = 0;		//最小値
        /// <summary>
        /// Micro QR symbol sizes run from 0 to 4. SetBarcode2dData also forces the ECC level to 0
        /// when the size is 0.
        /// </summary>
        public const int MICRO_QRCODE_SYMBOL_MAX_SIZE = 4;		//最大値

        //DataMatrixシンボルサイズ
        public const int DATAMATRIX_SYMBOL_SIZE10 = 10;// Format = 10x10 ～26x26 square 
        /// <summary>
        /// The only symbol sizes SetBarcode2dData accepts for DataMatrix. They go to the library
        /// through SetSymbolSizeDataMatrix instead of SetSymbolSize.
        /// </summary>
        public const int DATAMATRIX_SYMBOL_SIZE18 = 18;// Format = 18x18 ～36x36 square
        public const int DATAMATRIX_SYMBOL_SIZE22 = 22;// Format = 22x22 ～44x44 square
        public const int DATAMATRIX_SYMBOL_SIZE26 = 26;// Format = 26x26 - 52x52 square
        public const int DATAMATRIX_SYMBOL_SIZE32 = 32;// Format = 32x32 - 64x64 square
        public const int DATAMATRIX_SYMBOL_SIZE40 = 40;// Format = 40x40 - 80x80 square
        public const int DATAMATRIX_SYMBOL_SIZE48 = 48;// Format = 48x48 - 96x96 square

        //誤り訂正レベル
        public const int QRCODE_ECC_L = 1;		//誤り訂正レベル[L]
        /// <summary>
        /// QR error-correction levels 1 to 4. SetBarcode2dData checks them only for QR codes.
        /// </summary>
        public const int QRCODE_ECC_M = 2;		//誤り訂正レベル[M]
        public const int QRCODE_ECC_Q = 3;		//誤り訂正レベル[Q]
        public const int QRCODE_ECC_H = 4;		//誤り訂正レベル[H]

        //micro_pdf417 colum
        public const int MICRO_PDF417_COLUMNS_SIZE1 = 0;         //列数1
        /// <summary>
        /// Column codes for Micro PDF417. DrawMicroPdf417 receives the code plus 1, so code 0 draws
        /// one column and code 3 draws four.
        /// </summary>
        public const int MICRO_PDF417_COLUMNS_SIZE2 = 1;         //列数2
        public const int MICRO_PDF417_COLUMNS_SIZE3 = 2;         //列数3
        public const int MICRO_PDF417_COLUMNS_SIZE4 = 3;         //列数4

        //オブジェクトタイプ
        public const int OBJECT_TYPE_TEXT = 0;
        /// <summary>
        /// Selects whether SetSerialNumber writes the text staging record or the barcode staging
        /// record.
        /// </summary>
        public const int OBJECT_TYPE_BARCODE = 1;

        //シリアルタイプ
        public const int SERIAL_TYPE_DECIMAL = 0;

        //インクリメント／デクリメント
        public const int SERIAL_NUMBER_INC = 0;
        /// <summary>
        /// SetSerialNumber accepts only these two direction codes. Decimal is the only serial type
        /// it accepts.
        /// </summary>
        public const int SERIAL_NUMBER_DEC = 1;

        //日時指定選択
        public const int SELECT_TYPE_DATE = 0;
        /// <summary>
        /// Chooses whether SetDateTime validates and stages a date format or a time format.
        /// </summary>
        public const int SELECT_TYPE_TIME = 1;

        //日時指定フォーマット(日付)
        public const int DATE_FORMAT_TYPE01 = 0;	//01:20071201
        /// <summary>
        /// Date format codes 0 to 24. The trailing notes number the formats from 01, so code 0 is
        /// format 01. Outside the ja-JP language setting, SetDateTime maps the code through
        /// DateStyleConv before storing it.
        /// </summary>
        public const int DATE_FORMAT_TYPE02 = 1;	//02:2007/12/01
        public const int DATE_FORMAT_TYPE03 = 2;	//03:2007年12月01日
        public const int DATE_FORMAT_TYPE04 = 3;	//04:2007 12 01
        public const int DATE_FORMAT_TYPE05 = 4;	//05:2007.12.01
        public const int DATE_FORMAT_TYPE06 = 5;	//06:2007 DEC 01
        public const int DATE_FORMAT_TYPE07 = 6;	//07:2007 DECEMBER 01
        public const int DATE_FORMAT_TYPE08 = 7;	//08:12-01-2007
        public const int DATE_FORMAT_TYPE09 = 8;	//09:12/01/2007
        public const int DATE_FORMAT_TYPE10 = 9;	//10:12-01-2007
        public const int DATE_FORMAT_TYPE11 = 10;	//11:DEC-01-2007
        public const int DATE_FORMAT_TYPE12 = 11;	//12:DEC/01/2007
        public const int DATE_FORMAT_TYPE13 = 12;	//13:DEC-01-2007
        public const int DATE_FORMAT_TYPE14 = 13;	//14:01-12-2007
        public const int DATE_FORMAT_TYPE15 = 14;	//15:01/12/2007
        public const int DATE_FORMAT_TYPE16 = 15;	//16:01-12-2007
        public const int DATE_FORMAT_TYPE17 = 16;	//17:01-DEC-2007
        public const int DATE_FORMAT_TYPE18 = 17;	//18:01/DEC/2007
        public const int DATE_FORMAT_TYPE19 = 18;	//19:01-DEC-2007
        public const int DATE_FORMAT_TYPE20 = 19;	//20:2007-12-01 (Tue)
        public const int DATE_FORMAT_TYPE21 = 20;	//21:FRI DEC 01 2007
        public const int DATE_FORMAT_TYPE22 = 21;	//22:WED DEC 01 2007 (WED)
        public const int DATE_FORMAT_TYPE23 = 22;	//23:DEC 01 2007 (SAT)
        public const int DATE_FORMAT_TYPE24 = 23;	//24:JAN-04-2008
        public const int DATE_FORMAT_TYPE25 = 24;	//25:20080104

        //日時指定フォーマット(時刻)
        public const int TIME_FORMAT_TYPE01 = 0;        //01:12:20
        /// <summary>
        /// Time format codes 0 to 19, checked by SetDateTime. Like the date codes, they pass
        /// through TimeStyleConv outside the ja-JP setting.
        /// </summary>
        public const int TIME_FORMAT_TYPE02 = 1;        //02:12:20:30
        public const int TIME_FORMAT_TYPE03 = 2;        //03:AM 12:20
        public const int TIME_FORMAT_TYPE04 = 3;        //04:AM 12:20:30
        public const int TIME_FORMAT_TYPE05 = 4;        //05:12.20
        public const int TIME_FORMAT_TYPE06 = 5;        //06:12.20.30
        public const int TIME_FORMAT_TYPE07 = 6;        //07:AM 12.20
        public const int TIME_FORMAT_TYPE08 = 7;        //08:AM 12.20.30
        public const int TIME_FORMAT_TYPE09 = 8;        //09:12/20
        public const int TIME_FORMAT_TYPE10 = 9;        //10:12/20/30
        public const int TIME_FORMAT_TYPE11 = 10;       //11:AM 12/20
        public const int TIME_FORMAT_TYPE12 = 11;       //12:AM 12/20/30
        public const int TIME_FORMAT_TYPE13 = 12;       //13:1220
        public const int TIME_FORMAT_TYPE14 = 13;       //14:122030
        public const int TIME_FORMAT_TYPE15 = 14;       //15:AM 1220
        public const int TIME_FORMAT_TYPE16 = 15;       //16:AM 122030
        public const int TIME_FORMAT_TYPE17 = 16;       //17:12 AM
        public const int TIME_FORMAT_TYPE18 = 17;       //18:2008.01.03
        public const int TIME_FORMAT_TYPE19 = 18;       //19:03-Jan-2008
        public const int TIME_FORMAT_TYPE20 = 19;       //20:01/03/2008

        //オフセット指定
        public const int OFFSET_TYPE_DAY = 0;		//日
        /// <summary>
        /// The unit of a date offset. For a date, SetDateTime requires Offset1 to be one of these
        /// three and rejects any other value.
        /// </summary>
        public const int OFFSET_TYPE_MONTH = 1;		//月
        public const int OFFSET_TYPE_YEAR = 2;		//年

        //オフセット値
        public const int OFFSET_DAY_MIN = 0;
        /// <summary>
        /// Inclusive ranges for the offset amount, chosen by unit. For example, a month offset of
        /// 11 passes and 12 fails, and a year offset may go up to 98.
        /// </summary>
        public const int OFFSET_DAY_MAX = 30;
        public const int OFFSET_MONTH_MIN = 0;
        public const int OFFSET_MONTH_MAX = 11;
        public const int OFFSET_YEAR_MIN = 0;
        public const int OFFSET_YEAR_MAX = 98;

        //======================================================================
        public int ResultErrorCode;
        /// <summary>
        /// Assigned a new MainForm by InitSdk. No other method in this class reads it, so the
        /// field's only role is to hold that instance.
        /// </summary>
        private MainForm form;


        //======================================================================
        public bool GetApiVersion(ref string sdk_ver, ref string eng_ver)
        {
            // Both version strings are literals, so the try block has nothing that can throw and
            // the method returns true.
            bool result = false;
            ResultErrorCode = ERROR_CODE_OK;

            try
            {
                sdk_ver = "1.02.00";
                eng_ver = "1.03.00";
                result = true;
            }
            catch
            {
                ResultErrorCode = ERROR_CODE_VER_GET;
            }
            return result;
        }

        /// <summary>
        /// Must run before the other calls. It creates the MainForm, runs its form_load, and resets
        /// the serial staging for text and barcodes.
        /// </summary>
        public bool InitSdk()
        {
            bool result = false;
            ResultErrorCode = ERROR_CODE_OK;
            try
            {
                // Any exception while building the form or loading it is reported as
                // ERROR_CODE_SDK_INIT, and the method returns false.
                form = new MainForm();
                form.form_load();   //reset_File()の処理は実行しない
                // Resets both serial staging records to decimal, incrementing, zero counters and
                // an empty format. The return values are not checked because these arguments pass
                // SetSerialNumber's validation.
                SetSerialNumber(OBJECT_TYPE_TEXT, SERIAL_TYPE_DECIMAL, SERIAL_NUMBER_INC, 0, 0, "", 0, 0);
                SetSerialNumber(OBJECT_TYPE_BARCODE, SERIAL_TYPE_DECIMAL, SERIAL_NUMBER_INC, 0, 0, "", 0, 0);
                result = true;
            }
            catch
            {
                ResultErrorCode = ERROR_CODE_SDK_INIT;
            }
            return result;
        }

        /// <summary>
        /// Starts a new document and validates the printer and page geometry in dots. Header fields
        /// are written one by one as each check passes.
        /// </summary>
        public bool NewSopFile(int printer, int width, int height, int top, int left)
        {
            bool result = false;
            ResultErrorCode = ERROR_CODE_OK;
            try
            {
                // EditData2.NewEdit runs before any argument is checked. A call that later fails
                // on the paper settings has therefore already run it, and any header field
                // assigned before the failing check keeps its new value.
                EditData2.NewEdit();
            }
            catch
            {
                ResultErrorCode = ERROR_CODE_FILE_NEW;
                return result;
            }

            //印刷可能領域のチェックが足りないので注意してください。
            if (printer != PRINTER_SK1_21
                && printer != PRINTER_SK1_31
                && printer != PRINTER_SK1_41
                && printer != PRINTER_SK4_21
                && printer != PRINTER_SK4_31
                && printer != PRINTER_BL2_58
                && printer != PRINTER_SD3_21
                && printer != PRINTER_SD3_22
                && printer != PRINTER_SM1_21
                && printer != PRINTER_BLM_80
                && printer != PRINTER_SM2_41
                && printer != PRINTER_SM3_21
                && printer != PRINTER_SM4_21
                && printer != PRINTER_SM4_31
                && printer != PRINTER_SK5_31
                )
            {
                ResultErrorCode = ERROR_CODE_PAPER_SETTING;
                return result;
            }
            // The printer number is stored as soon as it passes, so a later size failure still
            // leaves HeaderInfo.Printer changed.
            GlobalData.HeaderInfo.Printer = (uint)printer;

            // Page width must be 8 to 832 inclusive. For example, 832 passes and 833 fails with
            // ERROR_CODE_PAPER_SETTING.
            if (width < 8)
            {
                ResultErrorCode = ERROR_CODE_PAPER_SETTING;
                return result;
            }
            if (width > 832)
            {
                ResultErrorCode = ERROR_CODE_PAPER_SETTING;
                return false;
            }
            GlobalData.HeaderInfo.PageWidth = (uint)width;

            // Page height must be 8 to 2000 inclusive and is checked the same way as the width.
            if (height < 8)
            {
                ResultErrorCode = ERROR_CODE_PAPER_SETTING;
                return result;
            }

            if (height > 2000)
            {
                ResultErrorCode = ERROR_CODE_PAPER_SETTING;
                return result;
            }
            GlobalData.HeaderInfo.PageHeight = (uint)height;

            // The top margin may equal the stored page height but not exceed it. For example,
            // height 100 with top 100 passes. The bottom margin is then forced to 0.
            if (GlobalData.HeaderInfo.PageHeight < top)
            {
                ResultErrorCode = ERROR_CODE_PAPER_SETTING;
                return result;
            }
            GlobalData.HeaderInfo.MarginTop = (uint)top;
            GlobalData.HeaderInfo.MarginBottom = 0;

            // The left margin is checked against the stored page width with the same rule, and the
            // right margin is forced to 0.
            if (GlobalData.HeaderInfo.PageWidth < left)
            {
                ResultErrorCode = ERROR_CODE_PAPER_SETTING;
                return result;
            }
            GlobalData.HeaderInfo.MarginLeft = (uint)left;
            GlobalData.HeaderInfo.MarginRight = 0;

            // HeaderSet is reached only after all five values have passed. If the following
            // ViewData.ScreenSet throws, the error is ERROR_CODE_FILE_NEW, not a paper-setting
            // error.
            EditData2.HeaderSet();

            try
            {
                ViewData.ScreenSet((int)GlobalData.HeaderInfo.PageWidth, (int)GlobalData.HeaderInfo.PageHeight);
                result = true;
            }
            catch
            {
                ResultErrorCode = ERROR_CODE_FILE_NEW;
            }

            return result;
        }

        /// <summary>
        /// Loads a document file. size receives FileLoad's result, or 0 on failure.
        /// </summary>
        public bool LoadSopFile(String file, ref int size)
        {
            bool result = false;
            ResultErrorCode = ERROR_CODE_OK;
            try
            {
                FileData fd = new FileData();
                // FileLoad signals failure by returning -1. In that case size is set to 0 and the
                // file name is not recorded.
                size = fd.FileLoad(file);
                if (size != -1)
                {
                    // EditInfo.file_name changes only after a successful load, so a failed load
                    // keeps the previous name.
                    GlobalData.EditInfo.file_name = file;
                    result = true;
                }
                else
                {
                    size = 0;
                    ResultErrorCode = ERROR_CODE_FILE_READ;
                }
            }
            catch
            {
                ResultErrorCode = ERROR_CODE_FILE_READ;
            }
            return result;
        }

        /// <summary>
        /// Writes the current document to a file through FileData.FileSave.
        /// </summary>
        public bool SaveSopFile(string file)
        {
            bool result = false;
            ResultErrorCode = ERROR_CODE_OK;
            try
            {
                FileData fd = new FileData();
                // A false return from FileSave and an exception both end with
                // ERROR_CODE_FILE_WRITE and a false result.
                result = fd.FileSave(file);
                if (!result)
                {
                    ResultErrorCode = ERROR_CODE_FILE_WRITE;
                }
            }
            catch
            {
                ResultErrorCode = ERROR_CODE_FILE_WRITE;
            }

            return result;

        }

        /// <summary>
        /// Prints the current document by name of printer and number of copies.
        /// </summary>
        public bool PrintSopFile(String printer, int num)
        {
            bool result = false;
            ResultErrorCode = ERROR_CODE_OK;
            try
            {
                // The printer name and count are passed straight to PrintData.SendImageToPrinter
                // without checks here. Its false return and any exception both become
                // ERROR_CODE_FILE_PRINT.
                result = PrintData.SendImageToPrinter(printer, num);
                if (!result)
                {
                    ResultErrorCode = ERROR_CODE_FILE_PRINT;
                }
            }
            catch
            {
                ResultErrorCode = ERROR_CODE_FILE_PRINT;
            }
            return result;

        }
        
        /// <summary>
        /// Renders the current document and writes it to an image file.
        /// </summary>
        public bool PreviewSopFile(String file)
        {
            bool result = false;
            ResultErrorCode = ERROR_CODE_OK;
            try
            {
                //ページヘッダー表示
                ViewData.PlotData(0);
                // PlotData(0) redraws the shared edit_bitmap before it is saved. ImageFormat.Png
                // fixes the encoding, so the file is PNG whatever extension the given name has.
                GlobalData.EditInfo.edit_bitmap.Save(file, ImageFormat.Png);
                result = true;
            }
            catch
            {
                ResultErrorCode = ERROR_CODE_FILE_PREVIEW;
            }

            return result;
        }

        /// <summary>
        /// Calls EditData2.TextSerialInit. Only an exception is reported as failure.
        /// </summary>
        public bool InitSerial()
        {
            bool result = false;
            ResultErrorCode = ERROR_CODE_OK;
            try
            {
                EditData2.TextSerialInit();
                result = true;
            }
            catch
            {
                ResultErrorCode = ERROR_CODE_SERIAL_INIT;
            }
            return result;
        }

        /// <summary>
        /// Copies the names of all objects in ObjectViewList into the caller's array and reports
        /// how many there are.
        /// </summary>
        public bool GetObjectList(ref string[] object_list, ref int object_count)
        {
            StructData.SOP_OBJECT_HEADER header = new StructData.SOP_OBJECT_HEADER();
            int i;
            bool result = false;
            ResultErrorCode = ERROR_CODE_OK;
            // object_count is cleared before anything else, so it reads 0 on every failure path.
            object_count = 0;

            try
            {
                // An empty object list is reported as ERROR_CODE_OBJECT_LIST_GET, not as success
                // with zero entries.
                if (GlobalData.ObjectViewList.Count > 0)
                {
                    for (i = 0; i < GlobalData.ObjectViewList.Count; i++)
                    {
                        StructData.StorageObjectItem tmp = (StructData.StorageObjectItem)GlobalData.ObjectViewList[i];
                        header = (StructData.SOP_OBJECT_HEADER)tmp.header_data;
                        // Names go into the array the caller passed. It must already have at least
                        // Count slots, because a shorter array throws, is caught, and leaves
                        // object_count at 0 even though some names may already have been written.
                        object_list[i] = header.ObjectName;
                    }

                    result = true;
                    object_count = GlobalData.ObjectViewList.Count;
                }
                else
                {
                    ResultErrorCode = ERROR_CODE_OBJECT_LIST_GET;
                }
            }
            catch
            {
                ResultErrorCode = ERROR_CODE_OBJECT_LIST_GET;
            }
            return result;
        }
 
        /// <summary>
        /// Looks up an object by name through EditData2.ItemGet. A null result and an exception
        /// both give ERROR_CODE_OBJECT_DATA_GET.
        /// </summary>
        public bool GetObjectData(String item, ref object data)
        {
            bool result = false;
            ResultErrorCode = ERROR_CODE_OK;
           
            try
            {
                data = EditData2.ItemGet(item);
                if (data == null)
                {
                    ResultErrorCode = ERROR_CODE_OBJECT_DATA_GET;
                }
                else
                {
                    result = true;
                }
            }
            catch
            {
                ResultErrorCode = ERROR_CODE_OBJECT_DATA_GET;
            }
            return result;
        }
 
        /// <summary>
        /// Adds or changes an object using only a numeric type code and a name, through the same
        /// ItemAdd and ItemChg calls the typed setters make after staging.
        /// </summary>
        public bool SetObjectData(uint type, ref string item, object data)
        {
            bool result = false;
            int index = 0;
            StructData.SOP_OBJECT_HEADER header = new StructData.SOP_OBJECT_HEADER();
            ResultErrorCode = ERROR_CODE_OK;
            try
            {
                // An empty name adds a new object. The index ItemAdd returns is used to find the
                // entry in ObjectAllList, and the generated name is handed back through item.
                if (item == "")
                {
                    index = EditData2.ItemAdd(type, item);
                    StructData.StorageObjectItem tmp = (StructData.StorageObjectItem)GlobalData.ObjectAllList[index];
                    header = (StructData.SOP_OBJECT_HEADER)tmp.header_data;
                    item = header.ObjectName;
                    result = true;
                }
                else
                {
                    // A non-empty name changes the existing object. A false result from ItemChg
                    // becomes ERROR_CODE_OBJECT_DATA_SET.
                    result = EditData2.ItemChg(type, item);
                    if (!result)
                    {
                        ResultErrorCode = ERROR_CODE_OBJECT_DATA_SET;
                    }
                }
            }
            catch
            {
                ResultErrorCode = ERROR_CODE_OBJECT_DATA_SET;
            }
            return result;
        }
        
        /// <summary>
        /// Reads a stored line's end points, width, line type and angle by object name.
        /// </summary>
        public bool GetLineData(string item, ref Point st, ref Point ed, ref int width, ref int type, ref int angle)
        {
            StructData.SOP_OBJECT_HEADER header = new StructData.SOP_OBJECT_HEADER();
            StructData.SOP_OBJECT_LINE line = new StructData.SOP_OBJECT_LINE();
            object o = new object();
            bool result = false;
            ResultErrorCode = ERROR_CODE_OK;

            // The lookup is outside the try block, so an unknown name returns false at once. A
            // name that belongs to an object of another kind fails one of the casts below, and
            // that failure is caught as ERROR_CODE_LINE_OBJECT_GET.
            result = EditData2.get_item_object(item, ref o);
            if (!result)
            {
                ResultErrorCode = ERROR_CODE_LINE_OBJECT_GET;
                return result;
            }
            try
            {
               StructData.StorageObjectItem tmp = (StructData.StorageObjectItem)o;
                header = (StructData.SOP_OBJECT_HEADER)tmp.header_data;
                line = (StructData.SOP_OBJECT_LINE)tmp.variable_data;

                // Width and type come from the line-specific part of the stored item. Angle and
                // both end points come from the common header.
                width = (int)line.LinwWidth;
                type = (int)line.LineType;
                angle = (int)header.ObjectAngle;

                st.X = (int)header.ObjectStartX;
                st.Y = (int)header.ObjectStartY;
                ed.X = (int)header.ObjectEndX;
                ed.Y = (int)header.ObjectEndY;
            }
            catch
            {
                ResultErrorCode = ERROR_CODE_LINE_OBJECT_GET;
                result = false;
            }
            
            return result;
        }
        
        /// <summary>
        /// Creates a line when item is empty, or edits the named line, after checking width, type
        /// and angle.
        /// </summary>
        public bool SetLineData(ref string item, Point st, Point ed, int width, int type, int angle)
        {
            int angle_org = 0;
            bool result = false;
            bool itemflag = false;  // if true line data is added  
            int index = -1;
            ResultErrorCode = ERROR_CODE_OK;

            // All argument checks run before any shared field is touched, so a rejected call
            // changes no staging state and issues no name.
            if (width != LINE_WIDTH_1DOT &&
                width != LINE_WIDTH_2DOT &&
                width != LINE_WIDTH_3DOT &&
                width != LINE_WIDTH_4DOT &&
                width != LINE_WIDTH_5DOT &&
                width != LINE_WIDTH_6DOT &&
                width != LINE_WIDTH_7DOT &&
                width != LINE_WIDTH_8DOT &&
                width != LINE_WIDTH_9DOT &&
                width != LINE_WIDTH_10DOT)
            {
                ResultErrorCode = ERROR_CODE_LINE_OBJECT_SET;
                return result;

            }
            if (type != LINE_TYPE_SOLID &&
                type != LINE_TYPE_DASH &&
                type != LINE_TYPE_DOT &&
                type != LINE_TYPE_1DOT_CHAIN &&
                type != LINE_TYPE_2DOT_CHAIN)
            {
                ResultErrorCode = ERROR_CODE_LINE_OBJECT_SET;
                return result;
            }

            if (angle != OBJECT_ANGLE0 &&
                angle != OBJECT_ANGLE90 &&
                angle != OBJECT_ANGLE180 &&
                angle != OBJECT_ANGLE270)
            {
                ResultErrorCode = ERROR_CODE_LINE_OBJECT_SET;
                return result;
            }


            // The same rule applies in every Set*Data method: an empty name issues a new name and
            // adds the object, any other name edits the existing one, and a name that does not
            // exist is an error. angle_org stays 0 for new objects.
            if (item == "")
            {
                // LineNameIssu writes a newly issued name into item, and the caller receives it
                // through the ref parameter.
                EditData2.LineNameIssu(ref item);
                itemflag = true;
            }
            else
            {
                object o = new object();
                if (!EditData2.get_item_object(item, ref o))
                {
                    ResultErrorCode = ERROR_CODE_LINE_OBJECT_SET;
                    return result;
                }
                StructData.StorageObjectItem tmp = (StructData.StorageObjectItem)o;
                StructData.SOP_OBJECT_HEADER header = (StructData.SOP_OBJECT_HEADER)tmp.header_data;
                // The object's current angle is kept so that LineRotateCheck gets both the old and
                // the new angle. That call may rewrite st and ed through their ref parameters
                // before they are staged.
                angle_org = (int)header.ObjectAngle;
            }

            // ItemAdd and ItemChg receive only a type code and the name, so the line's name,
            // angle, points, width and type reach them through these shared fields. These fields
            // must be filled before that call.
            GlobalData.LineInfo.compo_name = item;
            GlobalData.LineInfo.compo_angle = angle;
            EditData2.LineRotateCheck(ref st, ref ed, angle_org,angle);

            GlobalData.MouseUI.start_point.X = st.X;
            GlobalData.MouseUI.start_point.Y = st.Y;
            GlobalData.MouseUI.end_point.X = ed.X;
            GlobalData.MouseUI.end_point.Y = ed.Y;

            GlobalData.LineInfo.line_width = (uint)width;
            GlobalData.LineInfo.line_type = (uint)type;

            // Type code 5 means a line in this class. The other setters use 1 for text, 2 for
            // printer text, 3 for a rectangle, 4 for a fill, 6 for an image, 7 for a 1D barcode
            // and 8 for a 2D barcode.
            if (itemflag)
            {
                index = EditData2.ItemAdd(5u, item);
            }
            else
            {
                // For an edit, success is confirmed by looking the name up again with
                // ObjectNameCheck. A failed ItemChg leaves index at -1.
                if (EditData2.ItemChg(5u, item))
                {
                    index = EditData2.ObjectNameCheck(item);
                }
            }

            // index > -1 is the only success test on both paths, so an ItemAdd result of 0 counts
            // as success here.
            if (index > -1)
            {
                result = true;
            }
            else
            {
                ResultErrorCode = ERROR_CODE_LINE_OBJECT_SET;
            }

            return result;
        }
        
        /// <summary>
        /// Reads a stored rectangle's bounds, line width, line type and angle by object name.
        /// </summary>
        public bool GetRectData(string item, ref Rectangle orect, ref int width, ref int type, ref int angle)
        {
            bool result = false;
            StructData.SOP_OBJECT_HEADER header = new StructData.SOP_OBJECT_HEADER();
            StructData.SOP_OBJECT_RECTANGLE rect = new StructData.SOP_OBJECT_RECTANGLE();
            object o = new object();
            ResultErrorCode = ERROR_CODE_OK;

            result = EditData2.get_item_object(item, ref o);
            if (!result)
            {
                ResultErrorCode = ERROR_CODE_RECT_OBJECT_GET;
                return result;
            }

            try
            {
               StructData.StorageObjectItem tmp = (StructData.StorageObjectItem)o;
                header = (StructData.SOP_OBJECT_HEADER)tmp.header_data;
                rect = (StructData.SOP_OBJECT_RECTANGLE)tmp.variable_data;

                // The lookup and cast follow GetLineData. The rectangle's position and size come
                // from the header's start, width and height fields, not from end points.
                width = (int)rect.LinwWidth;
                type = (int)rect.LineType;
                angle = (int)header.ObjectAngle;

                orect.X = (int)header.ObjectStartX;
                orect.Y = (int)header.ObjectStartY;
                orect.Width = (int)header.ObjectWidth;
                orect.Height = (int)header.ObjectHeight;
            }
            catch
            {
                ResultErrorCode = ERROR_CODE_RECT_OBJECT_GET;
                result = false;
            }

            return result;
        }
         
        /// <summary>
        /// Creates or edits a rectangle outline after checking width, type and angle.
        /// </summary>
        public bool SetRectData(ref string item, Rectangle rect, int width, int type, int angle)
        { 
            int angle_org = 0;
            bool result = false;
            bool itemflag = false;  // if true line data is added  
            int index = -1;
            ResultErrorCode = ERROR_CODE_OK;

            // Width, type and angle are all checked before staging, so a rejected call leaves
            // RectInfo and MouseUI untouched.
            if (width != LINE_WIDTH_1DOT &&
                width != LINE_WIDTH_2DOT &&
                width != LINE_WIDTH_3DOT &&
                width != LINE_WIDTH_4DOT &&
                width != LINE_WIDTH_5DOT &&
                width != LINE_WIDTH_6DOT &&
                width != LINE_WIDTH_7DOT &&
                width != LINE_WIDTH_8DOT &&
                width != LINE_WIDTH_9DOT &&
                width != LINE_WIDTH_10DOT)
            {
                ResultErrorCode = ERROR_CODE_RECT_OBJECT_SET;
                return result;
            }
            if (type != LINE_TYPE_SOLID &&
                type != LINE_TYPE_DASH &&
                type != LINE_TYPE_DOT &&
                type != LINE_TYPE_1DOT_CHAIN &&
                type != LINE_TYPE_2DOT_CHAIN)
            {
                ResultErrorCode = ERROR_CODE_RECT_OBJECT_SET;
                return result;
            }

            if (angle != OBJECT_ANGLE0 &&
                angle != OBJECT_ANGLE90 &&
                angle != OBJECT_ANGLE180 &&
                angle != OBJECT_ANGLE270)
            {
                ResultErrorCode = ERROR_CODE_RECT_OBJECT_SET;
                return result;
            }

            if (item == "")
            {
                EditData2.RectNameIssu(ref item);
                itemflag = true;
            }
            else
            {
                object o = new object();
                if (!EditData2.get_item_object(item, ref o))
                {
                    ResultErrorCode = ERROR_CODE_RECT_OBJECT_SET;
                    return result;
                }
                StructData.StorageObjectItem tmp = (StructData.StorageObjectItem)o;
                StructData.SOP_OBJECT_HEADER header = (StructData.SOP_OBJECT_HEADER)tmp.header_data;
                angle_org = (int)header.ObjectAngle;
            }

            // Rectangle data is staged in RectInfo and MouseUI.rect. RectRotateCheck may adjust
            // rect through its ref parameter before it is copied into MouseUI.rect.
            GlobalData.RectInfo.compo_name = item;
            GlobalData.RectInfo.compo_angle = angle;
            EditData2.RectRotateCheck(ref rect, angle_org, GlobalData.RectInfo.compo_angle);

            GlobalData.MouseUI.rect = rect;
            GlobalData.RectInfo.line_width = (uint)width;
            GlobalData.RectInfo.line_type = (uint)type;

            if (itemflag)
            {
                // Type code 3 stands for a rectangle. The add-or-change and index checks then
                // follow the same rule as for lines.
                index = EditData2.ItemAdd(3u, item);
            }
            else
            {
                if (EditData2.ItemChg(3u, item))
                {
                    index = EditData2.ObjectNameCheck(item);
                }
            }

            if (index > -1)
            {
                result = true;
            }
            else
            {
                ResultErrorCode = ERROR_CODE_RECT_OBJECT_SET;
            }

            return result;

    }
        
        /// <summary>
        /// Reads a stored fill's bounds, color mode and angle by object name.
        /// </summary>
        public bool GetFillData(string item, ref Rectangle rect, ref int color, ref int angle)
        {
            bool result = false;
            StructData.SOP_OBJECT_HEADER header = new StructData.SOP_OBJECT_HEADER();
            StructData.SOP_OBJECT_FILL fill = new StructData.SOP_OBJECT_FILL();
            object o = new object();
            ResultErrorCode = ERROR_CODE_OK;

            result = EditData2.get_item_object(item, ref o);
            if (!result)
            {
                ResultErrorCode = ERROR_CODE_FILL_OBJECT_GET;
                return result;
            }
            try
            {
               StructData.StorageObjectItem tmp = (StructData.StorageObjectItem)o;
                header = (StructData.SOP_OBJECT_HEADER)tmp.header_data;
                fill = (StructData.SOP_OBJECT_FILL)tmp.variable_data;

                // The color comes from the fill-specific part of the stored item, and the bounds
                // and angle come from the header.
                color = (int)fill.FillColor;
                angle = (int)header.ObjectAngle;
                rect.X = (int)header.ObjectStartX;
                rect.Y = (int)header.ObjectStartY;
                rect.Width = (int)header.ObjectWidth;
                rect.Height = (int)header.ObjectHeight;
            }
            catch
            {
                ResultErrorCode = ERROR_CODE_FILL_OBJECT_GET;
                result = false;
            }

            return result;
        }
        
        /// <summary>
        /// Creates or edits a filled rectangle. A fill has no line width or type, so only the color
        /// and the angle are checked.
        /// </summary>
        public bool SetFillData(ref string item, Rectangle rect, int color, int angle)
        {
            int angle_org = 0;
            bool result = false;
            bool itemflag = false;  // if true line data is added  
            int index = -1;
            ResultErrorCode = ERROR_CODE_OK;

            // Only the three fill modes pass, and the check runs before any state changes.
            if (color != FILL_COLOR_BLACK &&
                color != FILL_COLOR_WHITE &&
                color != FILL_COLOR_INVERSION)
            {
                ResultErrorCode = ERROR_CODE_FILL_OBJECT_SET;
                return result;
            }

            if (angle != OBJECT_ANGLE0 &&
                angle != OBJECT_ANGLE90 &&
                angle != OBJECT_ANGLE180 &&
                angle != OBJECT_ANGLE270)
            {
                ResultErrorCode = ERROR_CODE_FILL_OBJECT_SET;
                return result;
            }

            if (item == "")
            {
                EditData2.FillNameIssu(ref item);
                itemflag = true;
            }
            else
            {
                object o = new object();
                if (!EditData2.get_item_object(item, ref o))
                {
                    ResultErrorCode = ERROR_CODE_FILL_OBJECT_SET;
                    return result;
                }
                StructData.StorageObjectItem tmp = (StructData.StorageObjectItem)o;
                StructData.SOP_OBJECT_HEADER header = (StructData.SOP_OBJECT_HEADER)tmp.header_data;
                angle_org = (int)header.ObjectAngle;
            }

            GlobalData.FillInfo.compo_name = item;
            GlobalData.FillInfo.compo_angle = angle;
            // Fills use the same RectRotateCheck adjustment as rectangles, with FillInfo's new
            // angle, before the rectangle is staged in MouseUI.rect.
            EditData2.RectRotateCheck(ref rect, angle_org, GlobalData.FillInfo.compo_angle);

            GlobalData.MouseUI.rect = rect;
            GlobalData.FillInfo.color = (uint)color;

            if (itemflag)
            {
                index = EditData2.ItemAdd(4u, item);
            }
            else
            {
                if (EditData2.ItemChg(4u, item))
                {
                    index = EditData2.ObjectNameCheck(item);
                }
            }

            if (index > -1)
            {
                result = true;
            }
            else
            {
                ResultErrorCode = ERROR_CODE_FILL_OBJECT_SET;
            }

            return result;
    }
        
        /// <summary>
        /// Loads an image file and converts it to one bit per pixel with the selected method and
        /// threshold. It returns null if the file cannot be opened, if conversion throws, or if
        /// type matches none of the three methods, and SetImageData treats null as failure. The
        /// caller owns the returned bitmap.
        /// </summary>
        private Bitmap preview(string name, int type, int threshold)
        {
            Bitmap rewrite_bitmap = null;
            try
            {
                Bitmap original_bitmap;

                original_bitmap = new Bitmap(name);

                if (type == IMAGE_CONVERT_SIMPLE)
                {
                    rewrite_bitmap = ViewData.TrueToMono_Simple(original_bitmap, threshold);
                }
                else if (type == IMAGE_CONVERT_DITHER)
                {
                    rewrite_bitmap = ViewData.TrueToMono_Dither(original_bitmap, threshold);
                }
                else if (type == IMAGE_CONVERT_ERROR_DIFFUSION)
                {
                    rewrite_bitmap = ViewData.TrueToMono_ErrorDiffusionMethod(original_bitmap, threshold);
                }

                // On the normal path the loaded source bitmap is released here, and only the
                // converted copy is returned.
                original_bitmap.Dispose();
            }
            catch
            {
            }
            return rewrite_bitmap;
        }
        
        /// <summary>
        /// Reads a stored image's bounds, aspect flag and angle by object name, and rebuilds its
        /// monochrome bitmap from the stored bytes.
        /// </summary>
        public bool GetImageData(string item, ref Rectangle rect, ref Bitmap bmp, ref bool aspect, ref int angle)
        {
            bool result = false;
            StructData.SOP_OBJECT_HEADER header = new StructData.SOP_OBJECT_HEADER();
            StructData.SOP_OBJECT_IMAGE image = new StructData.SOP_OBJECT_IMAGE();
            object o = new object();
            ResultErrorCode = ERROR_CODE_OK;

            result = EditData2.get_item_object(item, ref o);
            if (!result)
            {
                ResultErrorCode = ERROR_CODE_IMAGE_OBJECT_GET;
                return result;
            }
            try
            {
                StructData.StorageObjectItem tmp = (StructData.StorageObjectItem)o;
 
                header = (StructData.SOP_OBJECT_HEADER)tmp.header_data;
                image = (StructData.SOP_OBJECT_IMAGE)tmp.variable_data;

                angle = (int)header.ObjectAngle;
                rect.X = (int)header.ObjectStartX;
                rect.Y = (int)header.ObjectStartY;
                rect.Width = (int)header.ObjectWidth;
                rect.Height = (int)header.ObjectHeight;

                // Aspect is stored as an integer. Zero reads back as false, and any other value as
                // true.
                if (image.Aspect == 0)
                {
                    aspect = false;
                }
                else
                {
                    aspect = true;
                }

                // A new 1-bit indexed bitmap of the original size is built from the packed bytes,
                // and the caller receives and owns it. The row length passed to SetBitmap is the
                // one SetImageData recorded, so the bytes are unpacked with the same row length
                // they were packed with.
                bmp = new Bitmap(image.OriginalWidth, image.OriginalHeight, PixelFormat.Format1bppIndexed);

                byte[] data = image.OriginalData;
                ViewData.SetBitmap(ref bmp,image.OriginalLineSize, data);
            }
            catch
            {
                ResultErrorCode = ERROR_CODE_IMAGE_OBJECT_GET;
                result = false;
            }

            return result;
        }
        
        /// <summary>
        /// Creates or edits an image object. It loads and converts the file, packs the pixels into
        /// bytes, and optionally adjusts the rectangle to the image's proportions.
        /// </summary>
        public bool SetImageData(ref string item, Rectangle rect, string name, int type, int threshold, bool aspect, int angle)
        {
            int angle_org = 0;
            bool result = false;
            bool itemflag = false;  // if true line data is added  
            int index = -1;
            ResultErrorCode = ERROR_CODE_OK;

            if (type != IMAGE_CONVERT_SIMPLE &&
                type != IMAGE_CONVERT_DITHER &&
                type != IMAGE_CONVERT_ERROR_DIFFUSION)
            {
                ResultErrorCode = ERROR_CODE_IMAGE_OBJECT_SET;
                return result;
            }
            // Both ends of the threshold range are inclusive, so 0 and 256 pass.
            if (threshold < IMAGE_THRESHOLD_MIN || threshold > IMAGE_THRESHOLD_MAX)
            {
                ResultErrorCode = ERROR_CODE_IMAGE_OBJECT_SET;
                return result;
            }
            if (aspect != ASPECT_RATIO_KEEP && aspect != ASPECT_RATIO_NON_KEEP)
            {
                ResultErrorCode = ERROR_CODE_IMAGE_OBJECT_SET;
                return result;
            }
            if (angle != OBJECT_ANGLE0 &&
                angle != OBJECT_ANGLE90 &&
                angle != OBJECT_ANGLE180 &&
                angle != OBJECT_ANGLE270)
            {
                ResultErrorCode = ERROR_CODE_IMAGE_OBJECT_SET;
                return result;
            }

            // The file is loaded and converted before the name is resolved, so a missing or
            // unreadable file fails without issuing a new name or touching the staging area.
            Bitmap bmp = preview(name, type, threshold);
            if (bmp == null)
            {
                ResultErrorCode = ERROR_CODE_IMAGE_OBJECT_SET;
                return result;
            }

            int line_size, total_size;
            if (item == "")
            {
                EditData2.ImageNameIssu(ref item);
                itemflag = true;
            }
            else
            {
                object o = new object();
                if (!EditData2.get_item_object(item, ref o))
                {
                    // The converted bitmap is disposed on this early return as well, so no bitmap
                    // is left open.
                    bmp.Dispose();
                    ResultErrorCode = ERROR_CODE_IMAGE_OBJECT_SET;
                    return result;
                }
                StructData.StorageObjectItem tmp = (StructData.StorageObjectItem)o;
                StructData.SOP_OBJECT_HEADER header = (StructData.SOP_OBJECT_HEADER)tmp.header_data;
                angle_org = (int)header.ObjectAngle;
            }

            GlobalData.ImageInfo.compo_name = item;
            GlobalData.ImageInfo.compo_angle = angle;
            EditData2.RectRotateCheck(ref rect, angle_org, GlobalData.ImageInfo.compo_angle);

            // The converted bitmap's size is recorded as the original size. GetImageData later
            // rebuilds the bitmap at exactly these dimensions.
            GlobalData.ImageInfo.original_width = bmp.Width;
            GlobalData.ImageInfo.original_height = bmp.Height;

            // Bytes per row of the packed 1-bit image, rounded up to a whole byte. For example, a
            // 100-pixel-wide image gives 100 / 8 = 12 with a remainder of 4, so line_size becomes 13.
            line_size = bmp.Width / 8;
            if (bmp.Width % 8 != 0)
            {
                line_size++;
            }

            GlobalData.ImageInfo.original_line_size = line_size;
            // Total size is the rounded-up row length times the rows. For example, a 100 × 50
            // image gives 13 × 50 = 650 bytes.
            total_size = line_size * bmp.Height;
            GlobalData.ImageInfo.original_total_size = total_size;

            byte[] data = new byte[total_size];
            // GetBitmap packs the pixels into data row by row at line_size bytes per row. The
            // bitmap is disposed right after, because only the packed bytes are kept.
            ViewData.GetBitmap(bmp, line_size, ref data);
            bmp.Dispose();

            GlobalData.ImageInfo.original_data = data;

            // This step runs after RectRotateCheck, so it works on the adjusted rectangle. The
            // longer requested side is kept and the other side is scaled from the original image.
            // For example, an image of 200 × 100 placed in 400 × 300 gives r = 200 / 400 = 0.5, so
            // the height becomes 100 / 0.5 = 200 and the result is 400 × 200.
            if (aspect)
            {
                double r;
                int width = rect.Width;
                int height = rect.Height;

                GlobalData.ImageInfo.aspect = 1;

                // Equal sides take the else branch, which keeps the requested height and scales
                // the width.
                if (width > height)
                {
                    r = (double)GlobalData.ImageInfo.original_width / width;
                    rect.Width = width;
                    rect.Height = (int)(GlobalData.ImageInfo.original_height / r);
                }
                else
                {
                    r = (double)GlobalData.ImageInfo.original_height / height;
                    rect.Width = (int)(GlobalData.ImageInfo.original_width / r);
                    rect.Height = height;
                }
            }
            else
            {
                GlobalData.ImageInfo.aspect = 0;
            }

            // The final rectangle, rotated and possibly rescaled, is staged just before ItemAdd or
            // ItemChg with type code 6.
            GlobalData.MouseUI.rect = rect;

            if (itemflag)
            {
                index = EditData2.ItemAdd(6u, item);
            }
            else
            {
                if (EditData2.ItemChg(6u, item))
                {
                    index = EditData2.ObjectNameCheck(item);
                }
            }

            if (index > -1)
            {
                result = true;
            }
            else
            {
                ResultErrorCode = ERROR_CODE_IMAGE_OBJECT_SET;
            }

            return result;

         }
        
        /// <summary>
        /// Stages serial-number settings for text or for barcodes. Only decimal serials and
        /// increment or decrement are accepted, while the counters and the format string are taken
        /// as given. It restarts the print serial and print object values at 0 and regenerates the
        /// staged text or barcode data from the format, so any text already staged for that kind is
        /// overwritten.
        /// </summary>
        public bool SetSerialNumber(int ObjectType, int SerialNumberType, int SerialIncDec, int ObjectIncDec,int Counter, string SerialFormat, int CounterInit, int CounterMax)
        {
            bool result = false;
            ResultErrorCode = ERROR_CODE_OK;

            if (ObjectType != OBJECT_TYPE_TEXT &&
                ObjectType != OBJECT_TYPE_BARCODE)
            {
                ResultErrorCode = ERROR_CODE_SERIAL_SET;
                return result;
            }

            if (SerialNumberType != SERIAL_TYPE_DECIMAL)
            {
                ResultErrorCode = ERROR_CODE_SERIAL_SET;
                return result;
            }

            if (SerialIncDec != SERIAL_NUMBER_INC 
                && SerialIncDec !=  SERIAL_NUMBER_DEC)
            {
                ResultErrorCode = ERROR_CODE_SERIAL_SET;
                return result;
            }
       
            try
            {
                if (ObjectType == OBJECT_TYPE_TEXT)
                {
                    GlobalData.TextInfo.serial_number_type = (uint)SerialNumberType;
                    GlobalData.TextInfo.serial_incdec = (uint)SerialIncDec;
                    GlobalData.TextInfo.object_incdec = (uint)ObjectIncDec;
                    GlobalData.TextInfo.counter = (uint)Counter;
                    GlobalData.TextInfo.serial_format = SerialFormat;
                    GlobalData.TextInfo.count_init = (uint)CounterInit;
                    GlobalData.TextInfo.count_max = (uint)CounterMax;

                    // Print serial and print object restart at 0, so the regenerated text below is
                    // built from serial value 0.
                    GlobalData.TextInfo.print_serial = 0;
                    GlobalData.TextInfo.print_object = 0;

                    // SerialString formats the serial value with serial_format. The init calls
                    // pass an empty format, and the resulting string becomes the staged text.
                    GlobalData.TextInfo.text = SerialNumber.SerialString((int)GlobalData.TextInfo.print_serial, GlobalData.TextInfo.serial_format);
                }
                else
                {
                    GlobalData.BarcodeInfo.serial_number_type = (uint)SerialNumberType;
                    GlobalData.BarcodeInfo.serial_incdec = (uint)SerialIncDec;
                    GlobalData.BarcodeInfo.object_incdec = (uint)ObjectIncDec;
                    GlobalData.BarcodeInfo.counter = (uint)Counter;
                    GlobalData.BarcodeInfo.serial_format = SerialFormat;
                    GlobalData.BarcodeInfo.count_init = (uint)CounterInit;
                    GlobalData.BarcodeInfo.count_max = (uint)CounterMax;

                    GlobalData.BarcodeInfo.print_serial = 0;
                    GlobalData.BarcodeInfo.print_object = 0;

                    GlobalData.BarcodeInfo.barcode_data = SerialNumber.SerialString((int)GlobalData.BarcodeInfo.print_serial, GlobalData.BarcodeInfo.serial_format);
                }
                result = true;
            }
            catch
            {
                ResultErrorCode = ERROR_CODE_SERIAL_SET;
            }
            return result;
        }
        
        /// <summary>
        /// Stages a date or time format and an offset for text objects without creating an object.
        /// SetTextData or SetPTextData with TEXT_SOURCE_DATE later builds the text from these
        /// staged values.
        /// </summary>
        public bool SetDateTime(int DateTimeSelect, int FormatType, int Offset1, int Offset2)
        {
            bool result = false;
            ResultErrorCode = ERROR_CODE_OK;

            // What is validated depends on the selection. A date needs one of the 25 date codes
            // plus an offset unit with an in-range amount. A time needs one of the 20 time codes,
            // and Offset1 and Offset2 are not checked.
            if (DateTimeSelect == SELECT_TYPE_DATE)
			{
                if (FormatType != DATE_FORMAT_TYPE01 
                    && FormatType != DATE_FORMAT_TYPE02 
                    && FormatType != DATE_FORMAT_TYPE03 
                    && FormatType != DATE_FORMAT_TYPE04 
                    && FormatType != DATE_FORMAT_TYPE05 
                    && FormatType != DATE_FORMAT_TYPE06 
                    && FormatType != DATE_FORMAT_TYPE07		
                    && FormatType != DATE_FORMAT_TYPE08		
                    && FormatType != DATE_FORMAT_TYPE09		
                    && FormatType != DATE_FORMAT_TYPE10		
                    && FormatType != DATE_FORMAT_TYPE11		
                    && FormatType != DATE_FORMAT_TYPE12		
                    && FormatType != DATE_FORMAT_TYPE13		
                    && FormatType != DATE_FORMAT_TYPE14	
                    && FormatType != DATE_FORMAT_TYPE15		
                    && FormatType != DATE_FORMAT_TYPE16		
                    && FormatType != DATE_FORMAT_TYPE17		
                    && FormatType != DATE_FORMAT_TYPE18		
                    && FormatType != DATE_FORMAT_TYPE19		
                    && FormatType != DATE_FORMAT_TYPE20	
                    && FormatType != DATE_FORMAT_TYPE21	
                    && FormatType != DATE_FORMAT_TYPE22		
                    && FormatType != DATE_FORMAT_TYPE23		
                    && FormatType != DATE_FORMAT_TYPE24		
                    && FormatType != DATE_FORMAT_TYPE25)
                {
                    ResultErrorCode = ERROR_CODE_DATE_TIME_SET;
                    return result;
                }


                // Offset1 picks the unit and Offset2 the amount. For example, OFFSET_TYPE_MONTH
                // with 12 fails because months allow 0 to 11, and an unknown unit fails outright.
                if (Offset1 == OFFSET_TYPE_DAY)
                {
                    if (Offset2 < OFFSET_DAY_MIN || Offset2 > OFFSET_DAY_MAX)
                    {
                        ResultErrorCode = ERROR_CODE_DATE_TIME_SET;
                        return result;
                    }
                }
                else if (Offset1 == OFFSET_TYPE_MONTH)
                {
                    if (Offset2 < OFFSET_MONTH_MIN || Offset2 > OFFSET_MONTH_MAX)
                    {
                        ResultErrorCode = ERROR_CODE_DATE_TIME_SET;
                        return result;
                    }
                }
                else if (Offset1 == OFFSET_TYPE_YEAR)
                {
                    if (Offset2 < OFFSET_YEAR_MIN || Offset2 > OFFSET_YEAR_MAX)
                    {
                        ResultErrorCode = ERROR_CODE_DATE_TIME_SET;
                        return result;
                    }
                }
                else
                {
                    ResultErrorCode = ERROR_CODE_DATE_TIME_SET;
                    return result;
                }
            }
            else if (DateTimeSelect == SELECT_TYPE_TIME)
            {
                if (FormatType != TIME_FORMAT_TYPE01
                   && FormatType != TIME_FORMAT_TYPE02
                   && FormatType != TIME_FORMAT_TYPE03
                   && FormatType != TIME_FORMAT_TYPE04
                   && FormatType != TIME_FORMAT_TYPE05
                   && FormatType != TIME_FORMAT_TYPE06
                   && FormatType != TIME_FORMAT_TYPE07
                   && FormatType != TIME_FORMAT_TYPE08
                   && FormatType != TIME_FORMAT_TYPE09
                   && FormatType != TIME_FORMAT_TYPE10
                   && FormatType != TIME_FORMAT_TYPE11
                   && FormatType != TIME_FORMAT_TYPE12
                   && FormatType != TIME_FORMAT_TYPE13
                   && FormatType != TIME_FORMAT_TYPE14
                   && FormatType != TIME_FORMAT_TYPE15
                   && FormatType != TIME_FORMAT_TYPE16
                    && FormatType != TIME_FORMAT_TYPE17
                    && FormatType != TIME_FORMAT_TYPE18
                    && FormatType != TIME_FORMAT_TYPE19
                    && FormatType != TIME_FORMAT_TYPE20
                    )
                {
                    ResultErrorCode = ERROR_CODE_DATE_TIME_SET;
                    return result;
                }
            }
            else
            {
                ResultErrorCode = ERROR_CODE_DATE_TIME_SET;
                return result;
            }

            //コンボボックスの選択状態保存（選択状態はカレントの変更変数を使用している）
            bool point_custom_flag;

            // The availability checks below apply only when Debug_Language is ENGLISH. In that
            // case a format whose English description entry is an empty string is rejected.
            if (GlobalData.Debug_Language == "ENGLISH")
            {
                point_custom_flag = false;
            }
            else
            {
                point_custom_flag = true;
            }

            
            // SELECT_TYPE_TIME has already been checked, so the else branch only handles time.
            if (DateTimeSelect == SELECT_TYPE_DATE)//date
            {
                if (!point_custom_flag
                    && GlobalData.DateStyleComment_eng[FormatType].Length  == 0)//日付選択時にコンボボックスに項目が無い場合
                {
                    ResultErrorCode = ERROR_CODE_DATE_TIME_SET;
                    return result;
                }

                // Only the staging fields change here. The date_time flag that marks an object as
                // dated is set by the text setters, not by this call.
                GlobalData.TextInfo.date_time_select = (uint)DateTimeSelect;
                // Under ja-JP the public code is stored as is. Otherwise it passes through
                // DateStyleConv, so the stored type can differ from FormatType.
                if ((GlobalData.SelectLang == "ja-JP"))
                {
                    GlobalData.TextInfo.date_time_type = (uint)FormatType;
                }
                else
                {
                    GlobalData.TextInfo.date_time_type = (uint)GlobalData.DateStyleConv[FormatType];
                }
                // For dates the amount goes into date_time_offset1 and the unit into
                // date_time_offset2, the order DateString takes them in below. The time branch
                // stores Offset1 and then Offset2 in argument order.
                GlobalData.TextInfo.date_time_offset1 = (uint)Offset2;
                GlobalData.TextInfo.date_time_offset2 = (uint)Offset1;
                // The staged text is rebuilt at once, so a text object added right after this call
                // shows the newly chosen format.
                GlobalData.TextInfo.text = EditData2.DateString((int)GlobalData.TextInfo.date_time_type, 
                                                                (int)GlobalData.TextInfo.date_time_offset1, 
                                                                (int)GlobalData.TextInfo.date_time_offset2);
            }
            else    //time
            {
                if (!point_custom_flag
                    && GlobalData.TimeStyleComment_eng[FormatType].Length == 0)//時刻選択時にコンボボックスに項目が無い場合
                {
                    ResultErrorCode = ERROR_CODE_DATE_TIME_SET;
                    return result;
                }

                // The time branch follows the same steps with TimeStyleConv and TimeString in
                // place of the date versions.
                GlobalData.TextInfo.date_time_select = (uint)DateTimeSelect;
                if ((GlobalData.SelectLang == "ja-JP"))
                {
                    GlobalData.TextInfo.date_time_type = (uint)FormatType;
                }
                else
                {
                    GlobalData.TextInfo.date_time_type = (uint)GlobalData.TimeStyleConv[FormatType];
                }
                GlobalData.TextInfo.date_time_offset1 = (uint)Offset1;
                GlobalData.TextInfo.date_time_offset2 = (uint)Offset2;
                GlobalData.TextInfo.text = EditData2.TimeString((int)GlobalData.TextInfo.date_time_type,
                                                                (int)GlobalData.TextInfo.date_time_offset1,
                                                                (int)GlobalData.TextInfo.date_time_offset2);
            }


            // Both printer-clock fields are reset to 0 on every successful call, whether a date or
            // a time was chosen.
            GlobalData.TextInfo.printer_clock = 0;
            GlobalData.TextInfo.printer_clock_type = 0;

            result = true;
            return result;
        }

        /// <summary>
        /// Reads a stored 1D barcode's bounds, data, source, type, HRI position, public bar width
        /// and angle by object name.
        /// </summary>
        public bool GetBarcode1dData(string item, ref Rectangle rect, ref string TextData, 
                                    ref int BarcodeSource, ref int BarcodeType, ref int HriPos, ref int BarcodeWidth, ref int angle)
        {
            bool result = false;
            StructData.SOP_OBJECT_HEADER header = new StructData.SOP_OBJECT_HEADER();
            StructData.SOP_OBJECT_BARCODE_1D barcode = new StructData.SOP_OBJECT_BARCODE_1D();
            object o = new object();
            int n = 0; 
            ResultErrorCode = ERROR_CODE_OK;

            result = EditData2.get_item_object(item, ref o);
            if (!result)
            {
                ResultErrorCode = ERROR_CODE_BARCODE_1D_OBJECT_GET;
                return result;
            }
            try
            {
               StructData.StorageObjectItem tmp = (StructData.StorageObjectItem)o;
                header = (StructData.SOP_OBJECT_HEADER)tmp.header_data;
                barcode = (StructData.SOP_OBJECT_BARCODE_1D)tmp.variable_data;

                angle = (int)header.ObjectAngle;
                rect.X = (int)header.ObjectStartX;
                rect.Y = (int)header.ObjectStartY;
                rect.Width = (int)header.ObjectWidth;
                rect.Height = (int)header.ObjectHeight;

                // The type and the HRI position are returned exactly as stored. Only the bar width
                // is translated back to the public code.
                BarcodeType = barcode.BarcodeType;
                // The stored bar width is offset from the public BAR_WIDTH value by 2 when
                // isSYBEDOR() is true, and by 1 otherwise. This undoes the offset that
                // SetBarcode1dData adds. For example, a stored 3 reads back as 2 (BAR_WIDTH3) on
                // the second path.
                if (PrintData.isSYBEDOR())
                {
                    if (GlobalData.SelectLang == "ja-JP")
                    {
                        n = GlobalData.BarcodeWidthName2_sybedor.Length;
                    }
                    else
                    {
                        n = GlobalData.BarcodeWidthName2_sybedor_eng.Length;
                    }
                    BarcodeWidth = barcode.BarWidth - 2;
                    
                }
                else
                {
                    if (GlobalData.SelectLang == "ja-JP")
                    {
                        n = GlobalData.BarcodeWidthName2_sanei.Length;
                    }
                    else
                    {
                        n = GlobalData.BarcodeWidthName2_sanei_eng.Length;
                    }
                    BarcodeWidth = barcode.BarWidth - 1;
                }

                // The result is clamped to 0 … n - 1, where n is the length of the width-name
                // table for the current language and printer path. A stored value outside the range
                // is reported at the nearest end rather than failing.
                if (BarcodeWidth < 0)
                {
                    BarcodeWidth = 0;
                }
                else if (BarcodeWidth > n - 1)
                {
                    BarcodeWidth = n - 1;
                }

                // The HRI position is copied unchanged, and no range check is applied on the way
                // out.
                HriPos = barcode.HriLocate;

                // A serial barcode returns the text produced from its stored print serial and
                // format, not its stored BarcodeData.
                if (barcode.SerialNumber == 1)
                {
                    TextData = SerialNumber.SerialString((int)barcode.PrintSerial, barcode.SerialFormat);
                    BarcodeSource = BARCODE_SOURCE_SERIAL;
                }
                else
                {
                    TextData = barcode.BarcodeData;
                    BarcodeSource = BARCODE_SOURCE_TEXT;
                }
            }
            catch
            {
                ResultErrorCode = ERROR_CODE_BARCODE_1D_OBJECT_GET;
                result = false;
            }

            return result;
        }
       
        /// <summary>
        /// Creates or edits a 1D barcode. A trial bitmap is drawn with the barcode library, and its
        /// size replaces the requested width and height, so only the requested position is kept.
        /// </summary>
        public bool SetBarcode1dData(ref string item, Rectangle rect, string TextData, 
                                     int BarcodeSource, int BarcodeType, int HriPos, int BarcodeWidth, int angle)
        {
            int angle_org = 0;
            bool result = false;
            bool itemflag = false;  // if true line data is added  
            int index = -1;
            // The library object only draws the trial bitmap. The stored object itself is built
            // later by ItemAdd or ItemChg from the staged BarcodeInfo fields.
            SaneiBarcodeLibrary.BarcodeAPI api = new SaneiBarcodeLibrary.BarcodeAPI();
            int barcode_height = 0;
            Bitmap bmp = null;

            ResultErrorCode = ERROR_CODE_OK;

            // Source, type, HRI position, bar width and angle are all checked before any name is
            // issued or any staging field changes.
            if (BarcodeSource != BARCODE_SOURCE_TEXT &&
                BarcodeSource != BARCODE_SOURCE_SERIAL )
            {
                ResultErrorCode = ERROR_CODE_BARCODE_1D_OBJECT_SET;
                return result;
            }

            if (BarcodeType != BARCODE1D_TYPE_UPCA &&
                BarcodeType != BARCODE1D_TYPE_UPCE &&
                BarcodeType != BARCODE1D_TYPE_JAN13 &&
                BarcodeType != BARCODE1D_TYPE_JAN8 &&
                BarcodeType != BARCODE1D_TYPE_CODE39 &&
                BarcodeType != BARCODE1D_TYPE_ITF &&
                BarcodeType != BARCODE1D_TYPE_CODABAR &&
                BarcodeType != BARCODE1D_TYPE_CODE128 &&
                BarcodeType != BARCODE1D_TYPE_CODE93 )
            {
                ResultErrorCode = ERROR_CODE_BARCODE_1D_OBJECT_SET;
                return result;
            }

            if (HriPos != HRI_LOCATE_NONE &&
                HriPos != HRI_LOCATE_UPPER &&
                HriPos != HRI_LOCATE_BOTTOM &&
                HriPos != HRI_LOCATE_BOTH)
            {
                ResultErrorCode = ERROR_CODE_BARCODE_1D_OBJECT_SET;
                return result;
            }

            if (BarcodeWidth != BAR_WIDTH1 &&
                BarcodeWidth != BAR_WIDTH2 &&
                BarcodeWidth != BAR_WIDTH3 &&
                BarcodeWidth != BAR_WIDTH4)
            {
                ResultErrorCode = ERROR_CODE_BARCODE_1D_OBJECT_SET;
                return result;
            }

            if (angle != OBJECT_ANGLE0 &&
                angle != OBJECT_ANGLE90 &&
                angle != OBJECT_ANGLE180 &&
                angle != OBJECT_ANGLE270)
            {
                ResultErrorCode = ERROR_CODE_BARCODE_1D_OBJECT_SET;
                return result;
            }

            string data;
            if (item == "")
            {
                EditData2.Bar1NameIssu(ref item);
                itemflag = true;
            }
            else
            {
                object o = new object();
                if (!EditData2.get_item_object(item, ref o))
                {
                    ResultErrorCode = ERROR_CODE_BARCODE_1D_OBJECT_SET;
                    return result;
                }
                StructData.StorageObjectItem tmp = (StructData.StorageObjectItem)o;
                StructData.SOP_OBJECT_HEADER header = (StructData.SOP_OBJECT_HEADER)tmp.header_data;
                angle_org = (int)header.ObjectAngle;
            }


            GlobalData.BarcodeInfo.compo_name = item;
            GlobalData.BarcodeInfo.compo_angle = angle;

            // With a serial source, the serial settings staged by an earlier SetSerialNumber are
            // kept and the data is rebuilt from them. With a text source, the serial staging is
            // reset first, and that reset also overwrites barcode_data, so TextData has to be
            // assigned after it.
            if (BarcodeSource == BARCODE_SOURCE_SERIAL)
            {
                GlobalData.BarcodeInfo.serial_number = 1;
                GlobalData.BarcodeInfo.barcode_data = SerialNumber.SerialString((int)GlobalData.BarcodeInfo.print_serial, GlobalData.BarcodeInfo.serial_format);

            }
            else
            {
                GlobalData.BarcodeInfo.serial_number = 0;
                SetSerialNumber(OBJECT_TYPE_BARCODE, SERIAL_TYPE_DECIMAL, SERIAL_NUMBER_INC, 0, 0, "", 0, 0);
                GlobalData.BarcodeInfo.barcode_data = TextData;
            }

            GlobalData.BarcodeInfo.barcode_type = BarcodeType;
            GlobalData.BarcodeInfo.hri_locate = HriPos;

            // The public width 0…3 is turned into the stored value by adding 2 when isSYBEDOR() is
            // true, and 1 otherwise. GetBarcode1dData subtracts the same amount, so the two must
            // stay in step.
            if (PrintData.isSYBEDOR())
            {
                GlobalData.BarcodeInfo.bar_width = BarcodeWidth + 2;
            }
            else
            {
                GlobalData.BarcodeInfo.bar_width = BarcodeWidth + 1;
            }

            // The HRI size is always staged as 0, whatever the previous object used.
            GlobalData.BarcodeInfo.hri_size = 0;

            //ビットマップ描画
            api.SetBarcodeWidth(GlobalData.BarcodeInfo.bar_width);   //バーコード幅

            // The draw height is capped at 255. For example, a requested height of 300 draws at
            // 255, and the drawn bitmap's height then sets the object's size.
            barcode_height = rect.Height;
            if (barcode_height > 255)
                 barcode_height = 255;
            api.SetBarcodeHeight(barcode_height);   //バーコード高さ

            data = GlobalData.BarcodeInfo.barcode_data;

            // Exactly one draw call matches the validated type. If a call returns null, the method
            // fails below.
            if (GlobalData.BarcodeInfo.barcode_type == BARCODE1D_TYPE_JAN8)
            {
                bmp = api.DrawJan8(data);
            }
            else if (GlobalData.BarcodeInfo.barcode_type == BARCODE1D_TYPE_JAN13)
            {
                bmp = api.DrawJan13(data);
            }
            else if (GlobalData.BarcodeInfo.barcode_type == BARCODE1D_TYPE_UPCE)
            {
                bmp = api.DrawUpce(data);
            }
            else if (GlobalData.BarcodeInfo.barcode_type == BARCODE1D_TYPE_UPCA)
            {
                bmp = api.DrawUpca(data);
            }
            else if (GlobalData.BarcodeInfo.barcode_type == BARCODE1D_TYPE_CODE39)
            {
                bmp = api.DrawCode39(data);
            }
            else if (GlobalData.BarcodeInfo.barcode_type == BARCODE1D_TYPE_CODABAR)
            {
                bmp = api.DrawNw7(data);
            }
            else if (GlobalData.BarcodeInfo.barcode_type == BARCODE1D_TYPE_CODE93)
            {
                bmp = api.DrawCode93(data);
            }
            else if (GlobalData.BarcodeInfo.barcode_type == BARCODE1D_TYPE_CODE128)
            {
                bmp = api.DrawCode128(data);
            }
            else if (GlobalData.BarcodeInfo.barcode_type == BARCODE1D_TYPE_ITF)
            {
                bmp = api.DrawItf(data);
            }

            // By the time a null bitmap is detected, a new name may already have been issued and
            // BarcodeInfo changed, so a failed call still leaves staging altered.
            if (bmp == null)
            {
                ResultErrorCode = ERROR_CODE_BARCODE_1D_OBJECT_SET;
                return result;
            }

            // The drawn size replaces the requested size. For an object stored at 90 or 270
            // degrees, the bitmap's width and height are swapped, so a 120 × 40 bitmap gives a
            // rectangle 40 wide and 120 high.
            if ((angle_org == OBJECT_ANGLE0) || (angle_org == OBJECT_ANGLE180))
            {
                GlobalData.MouseUI.rect.Width = bmp.Width;
                GlobalData.MouseUI.rect.Height = bmp.Height;
            }
            else
            {
                GlobalData.MouseUI.rect.Height = bmp.Width;
                GlobalData.MouseUI.rect.Width = bmp.Height;
            }
            bmp.Dispose();

            rect.Width = GlobalData.MouseUI.rect.Width;
            rect.Height = GlobalData.MouseUI.rect.Height;


            // The rectangle built from the drawn size then goes through RectRotateCheck with the
            // old and new angles, and the result is copied field by field into MouseUI.rect.
            EditData2.RectRotateCheck(ref rect, angle_org, GlobalData.BarcodeInfo.compo_angle);
            GlobalData.MouseUI.rect.X = rect.X;
            GlobalData.MouseUI.rect.Y = rect.Y;
            GlobalData.MouseUI.rect.Width = rect.Width;
            GlobalData.MouseUI.rect.Height = rect.Height;

            if (itemflag)
            {
                index = EditData2.ItemAdd(7u, item);
            }
            else
            {
                if (EditData2.ItemChg(7u, item))
                {
                    index = EditData2.ObjectNameCheck(item);
                }
            }

            if (index > -1)
            {
                result = true;
            }
            else
            {
                ResultErrorCode = ERROR_CODE_BARCODE_1D_OBJECT_SET;
            }
            return result;

      }
        
        /// <summary>
        /// Reads a stored 2D barcode's bounds, data, source, type, public cell size, ECC level,
        /// symbol size, column code and angle by object name.
        /// </summary>
        public bool GetBarcode2dData(string item, ref Rectangle rect, ref string TextData,
                             ref int BarcodeSource, ref int BarcodeType, ref int CellSize, ref int EccLevel, ref int SymbolSize, ref int Colum, ref int angle)
        {
            bool result = false;
            StructData.SOP_OBJECT_HEADER header = new StructData.SOP_OBJECT_HEADER();
            StructData.SOP_OBJECT_BARCODE_2D barcode = new StructData.SOP_OBJECT_BARCODE_2D();
            object o = new object();
            ResultErrorCode = ERROR_CODE_OK;

            result = EditData2.get_item_object(item, ref o);
            if (!result)
            {
                ResultErrorCode = ERROR_CODE_BARCODE_2D_OBJECT_GET;
                return result;
            }
            try
            {
               StructData.StorageObjectItem tmp = (StructData.StorageObjectItem)o;

                header = (StructData.SOP_OBJECT_HEADER)tmp.header_data;
                barcode = (StructData.SOP_OBJECT_BARCODE_2D)tmp.variable_data;

                angle = (int)header.ObjectAngle;
                rect.X = (int)header.ObjectStartX;
                rect.Y = (int)header.ObjectStartY;
                rect.Width = (int)header.ObjectWidth;
                rect.Height = (int)header.ObjectHeight;

                BarcodeType = barcode.BarcodeType;
                // The stored cell size is one less than the public value, so a stored 2 reads back
                // as 3. If the stored value is not below the length of QRCodeCellSizeName, 0 is
                // returned instead.
                if (GlobalData.QRCodeCellSizeName.Length > barcode.CellSize)
                {
                    CellSize = barcode.CellSize + 1;
                }
                else
                {
                    CellSize = 0;
                }
                EccLevel = barcode.EccLevel;

                // Micro PDF417 keeps its column code in the SymbolSize field, so it is reported as
                // Colum with SymbolSize 0. All other types report SymbolSize and a Colum of 0.
                if (barcode.BarcodeType == BARCODE2D_TYPE_MICRO_PDF417)
                {
                    SymbolSize = 0;
                    Colum = barcode.SymbolSize;
                }
                else if (barcode.BarcodeType == LayoutDesigner2_SDK.LibApi.BARCODE2D_TYPE_DATA_MATRIX)
                {
                    SymbolSize = barcode.SymbolSize;
                    Colum = 0;
                }
                else if (barcode.BarcodeType == LayoutDesigner2_SDK.LibApi.BARCODE2D_TYPE_MICRO_QRCODE)
                {
                    SymbolSize = barcode.SymbolSize;
                    Colum = 0;
                }
                else
                {
                    SymbolSize = barcode.SymbolSize;
                    Colum = 0;
                }

                // As with 1D barcodes, serial data is regenerated from the stored print serial and
                // format instead of read from BarcodeData.
                if (barcode.SerialNumber == 1)
                {
                    TextData = SerialNumber.SerialString((int)barcode.PrintSerial, barcode.SerialFormat);
                    BarcodeSource = BARCODE_SOURCE_SERIAL;
                }
                else
                {
                    TextData = barcode.BarcodeData;
                    BarcodeSource = BARCODE_SOURCE_TEXT;
                }
            }
            catch
            {
                ResultErrorCode = ERROR_CODE_BARCODE_2D_OBJECT_GET;
                result = false;
            }

            return result;
        }
        
        /// <summary>
        /// Creates or edits a 2D barcode. It checks the type-specific settings, stages them in
        /// BarcodeInfo, draws a trial symbol for the size, and adds or changes the object with type
        /// code 8.
        /// </summary>
        public bool SetBarcode2dData(ref string item, Rectangle rect, string TextData, 
                             int BarcodeSource, int BarcodeType, int CellSize, int EccLevel, int SymbolSize, int Colum, int angle)        {
            int angle_org = 0;
            bool result = false;
            bool itemflag = false;  // if true line data is added  
            int index = -1;
            SaneiBarcodeLibrary.BarcodeAPI api = new SaneiBarcodeLibrary.BarcodeAPI();
            Bitmap bmp = null;

            ResultErrorCode = ERROR_CODE_OK;

            if (BarcodeSource != BARCODE_SOURCE_TEXT &&
                BarcodeSource != BARCODE_SOURCE_SERIAL)
            {
                ResultErrorCode = ERROR_CODE_BARCODE_2D_OBJECT_SET;
                return result;
            }
            if (BarcodeType != BARCODE2D_TYPE_QRCODE &&
                BarcodeType != BARCODE2D_TYPE_MICRO_QRCODE &&
                BarcodeType != BARCODE2D_TYPE_PDF417 &&
                BarcodeType != BARCODE2D_TYPE_MICRO_PDF417 &&
                BarcodeType != BARCODE2D_TYPE_DATA_MATRIX &&
                BarcodeType != BARCODE2D_TYPE_MAXI_CODE )
            {
                ResultErrorCode = ERROR_CODE_BARCODE_2D_OBJECT_SET;
                return result;
            }
            // QR codes need a cell size from 1 to 8. Every other type only needs a cell size of at
            // least 1, with no upper limit checked here.
            if (BarcodeType == BARCODE2D_TYPE_QRCODE)
            {
                if (CellSize != QRCODE_CELL_SIZE1 && CellSize != QRCODE_CELL_SIZE2 && CellSize != QRCODE_CELL_SIZE3
                    && CellSize != QRCODE_CELL_SIZE4 && CellSize != QRCODE_CELL_SIZE5 && CellSize != QRCODE_CELL_SIZE6
                    && CellSize != QRCODE_CELL_SIZE7 && CellSize != QRCODE_CELL_SIZE8)
                {
                    ResultErrorCode = ERROR_CODE_BARCODE_2D_OBJECT_SET;
                    return result;
                }
            }
            else
            {
                if (CellSize < 1)
                {
                    ResultErrorCode = ERROR_CODE_BARCODE_2D_OBJECT_SET;
                    return result;
                }
            }

            // ECC levels are checked only for QR codes. PDF417's level is forced to 0, and the
            // other types pass EccLevel through unchecked.
            if (BarcodeType == BARCODE2D_TYPE_QRCODE)
            {
                if (EccLevel != QRCODE_ECC_L && EccLevel != QRCODE_ECC_M
             && EccLevel != QRCODE_ECC_Q && EccLevel != QRCODE_ECC_H)
                {
                    ResultErrorCode = ERROR_CODE_BARCODE_2D_OBJECT_SET;
                    return result;
                }
            }
            else if (BarcodeType == BARCODE2D_TYPE_PDF417) 
            {
                EccLevel = 0;
            }
            // Symbol size is range-checked for QR, Micro QR and DataMatrix. PDF417, Micro PDF417
            // and MaxiCode accept any SymbolSize value.
            if (BarcodeType == BARCODE2D_TYPE_QRCODE)
            {
                if (SymbolSize < QRCODE_SYMBOL_MIN_SIZE || SymbolSize > QRCODE_SYMBOL_MAX_SIZE)
                {
                    ResultErrorCode = ERROR_CODE_BARCODE_2D_OBJECT_SET;
                    return result;
                }

            }
            else if (BarcodeType == BARCODE2D_TYPE_MICRO_QRCODE)
            {
                if (SymbolSize < MICRO_QRCODE_SYMBOL_MIN_SIZE || SymbolSize > MICRO_QRCODE_SYMBOL_MAX_SIZE)
                {
                    ResultErrorCode = ERROR_CODE_BARCODE_2D_OBJECT_SET;
                    return result;
                }
            }
            else if (BarcodeType == BARCODE2D_TYPE_DATA_MATRIX)
            {
                if (SymbolSize != DATAMATRIX_SYMBOL_SIZE10
                    && SymbolSize != DATAMATRIX_SYMBOL_SIZE18
                    && SymbolSize != DATAMATRIX_SYMBOL_SIZE22
                    && SymbolSize != DATAMATRIX_SYMBOL_SIZE26
                    && SymbolSize != DATAMATRIX_SYMBOL_SIZE32
                    && SymbolSize != DATAMATRIX_SYMBOL_SIZE40
                    && SymbolSize != DATAMATRIX_SYMBOL_SIZE48)
                {
                    ResultErrorCode = ERROR_CODE_BARCODE_2D_OBJECT_SET;
                    return result;
                }
            }
            // Column codes are checked only for Micro PDF417, and other types ignore Colum.
            if (BarcodeType == BARCODE2D_TYPE_MICRO_PDF417)
            {
                if (Colum != MICRO_PDF417_COLUMNS_SIZE1
                    && Colum != MICRO_PDF417_COLUMNS_SIZE2
                    && Colum != MICRO_PDF417_COLUMNS_SIZE3
                    && Colum != MICRO_PDF417_COLUMNS_SIZE4)
                {
                    ResultErrorCode = ERROR_CODE_BARCODE_2D_OBJECT_SET;
                    return result;
                }
            }

            if (angle != OBJECT_ANGLE0 &&
                angle != OBJECT_ANGLE90 &&
                angle != OBJECT_ANGLE180 &&
                angle != OBJECT_ANGLE270)
            {
                ResultErrorCode = ERROR_CODE_BARCODE_2D_OBJECT_SET;
                return result;
            }

            string data;
            if (item == "")
            {
                EditData2.Bar2NameIssu(ref item);
                itemflag = true;
            }
            else
            {
                object o = new object();
                if (!EditData2.get_item_object(item, ref o))
                {
                    ResultErrorCode = ERROR_CODE_BARCODE_2D_OBJECT_SET;
                    return result;
                }
                StructData.StorageObjectItem tmp = (StructData.StorageObjectItem)o;
                StructData.SOP_OBJECT_HEADER header = (StructData.SOP_OBJECT_HEADER)tmp.header_data;
                angle_org = (int)header.ObjectAngle;
            }

            GlobalData.BarcodeInfo.compo_name = item;
            GlobalData.BarcodeInfo.compo_angle = angle;
            // Unlike the 1D setter, the requested rectangle is staged at this point. Its width and
            // height are later replaced by the drawn symbol's size.
            GlobalData.MouseUI.rect = rect;

            if (BarcodeSource == BARCODE_SOURCE_SERIAL)
            {
                GlobalData.BarcodeInfo.serial_number = 1;
                GlobalData.BarcodeInfo.barcode_data = SerialNumber.SerialString((int)GlobalData.BarcodeInfo.print_serial, GlobalData.BarcodeInfo.serial_format);
            }
            else
            {
                GlobalData.BarcodeInfo.serial_number = 0;
                SetSerialNumber(OBJECT_TYPE_BARCODE, SERIAL_TYPE_DECIMAL, SERIAL_NUMBER_INC, 0, 0, "", 0, 0);
                GlobalData.BarcodeInfo.barcode_data = TextData;
            }

            GlobalData.BarcodeInfo.barcode_type = BarcodeType;

            // The cell size and ECC level are staged as given here, before the type-specific
            // adjustments below.
            GlobalData.BarcodeInfo.cell_size = CellSize;
            GlobalData.BarcodeInfo.ecc_level = EccLevel;

            //コビットコード情報
            if (GlobalData.BarcodeInfo.barcode_type == LayoutDesigner2_SDK.LibApi.BARCODE2D_TYPE_MICRO_PDF417)
            {
                // Micro PDF417 stages no symbol size and uses columns_num instead. DataMatrix,
                // Micro QR and the other types stage SymbolSize with no columns. For Micro QR, a
                // size of 0 also zeroes the staged ECC level before drawing.
                GlobalData.BarcodeInfo.symbol_size = 0;
                GlobalData.BarcodeInfo.columns_num = Colum;
            }
            else if (GlobalData.BarcodeInfo.barcode_type == LayoutDesigner2_SDK.LibApi.BARCODE2D_TYPE_DATA_MATRIX)
            {
                GlobalData.BarcodeInfo.symbol_size = SymbolSize;
                GlobalData.BarcodeInfo.columns_num = 0;
            }
            else if (GlobalData.BarcodeInfo.barcode_type == LayoutDesigner2_SDK.LibApi.BARCODE2D_TYPE_MICRO_QRCODE)
            {
                GlobalData.BarcodeInfo.symbol_size = SymbolSize;
                GlobalData.BarcodeInfo.columns_num = 0;
                if (GlobalData.BarcodeInfo.symbol_size == 0)  //microQRcode ecclevel=off
                {
                    GlobalData.BarcodeInfo.ecc_level = 0;
                }
            }
            else
            {
                GlobalData.BarcodeInfo.symbol_size = SymbolSize;
                GlobalData.BarcodeInfo.columns_num = 0;
            }
             

            //ビットマップ描画
            api.SetCellSize(GlobalData.BarcodeInfo.cell_size);
            // DataMatrix has its own symbol-size setter in the library, and every other type goes
            // through SetSymbolSize.
            if (GlobalData.BarcodeInfo.barcode_type == LayoutDesigner2_SDK.LibApi.BARCODE2D_TYPE_DATA_MATRIX)
            {
                api.SetSymbolSizeDataMatrix(GlobalData.BarcodeInfo.symbol_size);
            }
            else
            {
                 api.SetSymbolSize(GlobalData.BarcodeInfo.symbol_size);
            }
    
            // The height is capped at 255 in the same way as for 1D barcodes.
            int barcode_height = rect.Height;
            if (barcode_height > 255)
                barcode_height = 255;
            api.SetBarcodeHeight(barcode_height);   //バーコード高さ

            data = GlobalData.BarcodeInfo.barcode_data;

            // The type checks are separate ifs, not else-ifs, but the type was validated above, so
            // exactly one draws. PDF417 and Micro PDF417 are drawn with 0 as their first argument,
            // and Micro PDF417 gets columns_num + 1 columns.
            if (GlobalData.BarcodeInfo.barcode_type == LayoutDesigner2_SDK.LibApi.BARCODE2D_TYPE_QRCODE)
            {
                bmp = api.DrawQrCode(GlobalData.BarcodeInfo.ecc_level, data);
            }
            if (GlobalData.BarcodeInfo.barcode_type == LayoutDesigner2_SDK.LibApi.BARCODE2D_TYPE_MICRO_QRCODE)
            {
                bmp = api.DrawMicroQrCode(GlobalData.BarcodeInfo.ecc_level, data);
            }
            if (GlobalData.BarcodeInfo.barcode_type == LayoutDesigner2_SDK.LibApi.BARCODE2D_TYPE_PDF417)
            {
                bmp = api.DrawPdf417(0, data);
            }
            if (GlobalData.BarcodeInfo.barcode_type == LayoutDesigner2_SDK.LibApi.BARCODE2D_TYPE_MICRO_PDF417)
            {
                bmp = api.DrawMicroPdf417(0, GlobalData.BarcodeInfo.columns_num + 1, data);
            }
            if (GlobalData.BarcodeInfo.barcode_type == LayoutDesigner2_SDK.LibApi.BARCODE2D_TYPE_MAXI_CODE)
            {
                bmp = api.DrawMaxiCode(data);
            }
            if (GlobalData.BarcodeInfo.barcode_type == LayoutDesigner2_SDK.LibApi.BARCODE2D_TYPE_DATA_MATRIX)
            {
                bmp = api.DrawDataMatrix(data);
            }

            if (bmp == null)
            {
                ResultErrorCode = ERROR_CODE_BARCODE_2D_OBJECT_SET;
                return result;
            }

            // The same width and height swap as the 1D setter applies for objects stored at 90 or
            // 270 degrees, and the bitmap is disposed once its size is taken.
            if ((angle_org == OBJECT_ANGLE0) || (angle_org == OBJECT_ANGLE180))
            {
                GlobalData.MouseUI.rect.Width = bmp.Width;
                GlobalData.MouseUI.rect.Height = bmp.Height;
            }
            else
            {
                GlobalData.MouseUI.rect.Height = bmp.Width;
                GlobalData.MouseUI.rect.Width = bmp.Height;
            }
            bmp.Dispose();

            rect.Width = GlobalData.MouseUI.rect.Width;
            rect.Height = GlobalData.MouseUI.rect.Height;
            EditData2.RectRotateCheck(ref rect, angle_org, GlobalData.BarcodeInfo.compo_angle);
            GlobalData.MouseUI.rect.X = rect.X;
            GlobalData.MouseUI.rect.Y = rect.Y;
            GlobalData.MouseUI.rect.Width = rect.Width;
            GlobalData.MouseUI.rect.Height = rect.Height;

            if (itemflag)
            {
                index = EditData2.ItemAdd(8u, item);
            }
            else
            {
                if (EditData2.ItemChg(8u, item))
                {
                    index = EditData2.ObjectNameCheck(item);
                }
            }

            if (index > -1)
            {
                result = true;
            }
            else
            {
                ResultErrorCode = ERROR_CODE_BARCODE_2D_OBJECT_SET;
            }
            return result;

    }
        
        /// <summary>
        /// Reads a stored text object's bounds, content source, font settings, alignment, auto-size
        /// flag and angle by object name.
        /// </summary>
        public bool GetTextData(string item, ref Rectangle rect, ref string TextData, ref int TextSource, 
                                ref string FontName, ref int FontPoint, ref int FontBold, ref int FontItalic, 
                                ref int FontUnderline, ref int FontStrikeout, ref int FontCharset, 
                                ref int TextAlign, ref bool AutoSize, ref int angle)
        {
            int angle_org = 0;
            bool result;
            StructData.SOP_OBJECT_HEADER header = new StructData.SOP_OBJECT_HEADER();
            StructData.SOP_OBJECT_TEXT text = new StructData.SOP_OBJECT_TEXT();
            object o = new object();
            ResultErrorCode = ERROR_CODE_OK;

            result = EditData2.get_item_object(item, ref o);
            if (!result)
            {
                ResultErrorCode = ERROR_CODE_TEXT_OBJECT_GET;
                return result;
            }
            try
            {
                StructData.StorageObjectItem tmp = (StructData.StorageObjectItem)o;

                header = (StructData.SOP_OBJECT_HEADER)tmp.header_data;
                text = (StructData.SOP_OBJECT_TEXT)tmp.variable_data;

                rect.X = (int)header.ObjectStartX;
                rect.Y = (int)header.ObjectStartY;
                rect.Width = (int)header.ObjectWidth;
                rect.Height = (int)header.ObjectHeight;
                angle = (int)header.ObjectAngle;

                // For an auto-sized object, this getter measures the currently staged TextInfo
                // text and font, not the stored object's, and it writes TextInfo.auto_size = 1.
                // Reading an auto-sized object therefore changes the staging area.
                if (text.AutoSize == 1)
                {
                    int imgWidth, imgHeight;
                    AutoSize = true;

                    Font f = ViewData.SetFont(GlobalData.TextInfo.font_name, GlobalData.TextInfo.font_point,
                        GlobalData.TextInfo.font_italic, GlobalData.TextInfo.font_underline, GlobalData.TextInfo.font_strikeout,
                        GlobalData.TextInfo.font_bold, GlobalData.TextInfo.font_charset);

                    GlobalData.TextInfo.auto_size = 1;

                    if ((angle_org == OBJECT_ANGLE0) || (angle_org == OBJECT_ANGLE180))
                    {
                        imgWidth = ((int)GlobalData.EditInfo.edit_image.MeasureString(GlobalData.TextInfo.text, f).Width) + 1;    //計算結果に誤差があるので1足しておく
                        imgHeight = (int)GlobalData.EditInfo.edit_image.MeasureString(GlobalData.TextInfo.text, f).Height;
                        GlobalData.MouseUI.rect.Width = imgWidth;
                        GlobalData.MouseUI.rect.Height = imgHeight;
                    }
                    else
                    {
                        imgHeight = ((int)GlobalData.EditInfo.edit_image.MeasureString(GlobalData.TextInfo.text, f).Width) + 1;
                        imgWidth = (int)GlobalData.EditInfo.edit_image.MeasureString(GlobalData.TextInfo.text, f).Height;
                        rect.Height = imgHeight;
                        rect.Width = imgWidth;
                    }
                    f.Dispose();
                }
                else
                {
                    AutoSize = false;
                }

                TextAlign = (int)text.Align;

                // Date takes precedence over serial. TextData is filled only for plain text and is
                // left as the caller passed it for date or serial sources.
                if (text.DateTime == 1)
                {
                    TextSource = TEXT_SOURCE_DATE;
                }
                else if (text.SerialNumber == 1)
                {
                    TextSource=TEXT_SOURCE_SERIAL;
                }
                else
                {
                    TextSource= TEXT_SOURCE_TEXT;
                    TextData = text.Text;
                }

                // The font fields are copied from the stored object, not from staging, and
                // converted from their stored unsigned form to int.
                FontName = text.FontName;
                FontPoint = (int)text.FontSize;
                FontItalic = (int)text.FontItalic;
                FontUnderline = (int)text.FontUnderline;
                FontStrikeout = (int)text.FontStrikeout;
                FontBold = (int)text.FontBold;
                FontCharset = (int)text.CharSet;
            }
            catch
            {
                ResultErrorCode = ERROR_CODE_TEXT_OBJECT_GET;
                result = false;
            }

            return result;
        }
        
        /// <summary>
        /// Creates or edits a text object drawn with a system font. It stages the font, the content
        /// source and the alignment, sizes the object either from the measured text or from the
        /// request, and adds or changes it with type code 1.
        /// </summary>
        public bool SetTextData(ref string item, Rectangle rect, string TextData, int TextSource, 
                                string FontName, int FontPoint, int FontBold, int FontItalic, int FontUnderline, int FontStrikeout, 
                                int FontCharset, int TextAlign, bool AutoSize, int angle)

        {
            int angle_org = 0;
            bool result = false;
            bool itemflag = false;  // if true line data is added  
            int index = -1;
            int imgWidth, imgHeight;
            Font f;
            ResultErrorCode = ERROR_CODE_OK;


            // The source, each style flag, the charset and the alignment must each be one of their
            // listed values. FontName and FontPoint are passed on without checks here.
            if (TextSource != TEXT_SOURCE_TEXT &&
                TextSource != TEXT_SOURCE_DATE &&
                TextSource != TEXT_SOURCE_SERIAL)
            {
                ResultErrorCode = ERROR_CODE_TEXT_OBJECT_SET;
                return result;
            }
            if (FontBold != TEXT_BOLD_ENABLE && FontBold != TEXT_BOLD_DISABLE)
            {
                ResultErrorCode = ERROR_CODE_TEXT_OBJECT_SET;
                return result;
            }
            if (FontItalic != TEXT_ITALIC_ENABLE && FontItalic != TEXT_ITALIC_DISABLE)
            {
                ResultErrorCode = ERROR_CODE_TEXT_OBJECT_SET;
                return result;
            }
            if (FontUnderline != TEXT_UNDERLINE_ENABLE && FontUnderline != TEXT_UNDERLINE_DISABLE)
            {
                ResultErrorCode = ERROR_CODE_TEXT_OBJECT_SET;
                return result;
            }
            if (FontStrikeout != TEXT_STRIKEOUT_ENABLE && FontStrikeout != TEXT_STRIKEOUT_DISABLE)
            {
                ResultErrorCode = ERROR_CODE_TEXT_OBJECT_SET;
                return result;
            }
            if (FontCharset != CHARACTER_SET_JAPAN && FontCharset != CHARACTER_SET_EURO)
            {
                ResultErrorCode = ERROR_CODE_TEXT_OBJECT_SET;
                return result;
            }

            if (TextAlign != TEXT_ALIGN_LEFT &&
                TextAlign != TEXT_ALIGN_CENTER &&
                TextAlign != TEXT_ALIGN_RIGHT)
            {
                ResultErrorCode = ERROR_CODE_TEXT_OBJECT_SET;
                return result;
            }

            if(AutoSize ==false)
            {
                if (AutoSize == TEXT_AUTO_SIZE_ENABLE)
                {
                    ResultErrorCode = ERROR_CODE_TEXT_OBJECT_SET;
                    return result;
                }
            }

            if (angle != OBJECT_ANGLE0 &&
                angle != OBJECT_ANGLE90 &&
                angle != OBJECT_ANGLE180 &&
                angle != OBJECT_ANGLE270)
            {
                ResultErrorCode = ERROR_CODE_TEXT_OBJECT_SET;
                return result;
            }

            // The name rule is the same as in the other setters. The object's stored angle is kept
            // for the swap and rotation steps below.
            if (item == "")
            {
                EditData2.TextNameIssu(ref item);
                itemflag = true;
            }
            else
            {
                object o = new object();
                if (!EditData2.get_item_object(item, ref o))
                {
                    ResultErrorCode = ERROR_CODE_TEXT_OBJECT_SET;
                    return result;
                }
                StructData.StorageObjectItem tmp = (StructData.StorageObjectItem)o;
                StructData.SOP_OBJECT_HEADER header = (StructData.SOP_OBJECT_HEADER)tmp.header_data;
                angle_org = (int)header.ObjectAngle;
            }

            // Text and printer text share TextInfo, so these assignments overwrite whatever an
            // earlier SetPTextData staged.
            GlobalData.TextInfo.compo_name = item;
            GlobalData.TextInfo.compo_angle = angle;
            GlobalData.MouseUI.rect = rect;

            GlobalData.TextInfo.font_name = FontName;
            GlobalData.TextInfo.font_point = (uint)FontPoint;
            GlobalData.TextInfo.font_italic = (uint)FontItalic;
            GlobalData.TextInfo.font_underline = (uint)FontUnderline;
            GlobalData.TextInfo.font_strikeout = (uint)FontStrikeout;
            GlobalData.TextInfo.font_bold = (uint)FontBold;
            GlobalData.TextInfo.font_charset = (uint)FontCharset;

            // The serial flag is set here, then set again inside the source branches below, which
            // are the ones that decide its final value.
            if (TextSource == TEXT_SOURCE_SERIAL)
            {
                GlobalData.TextInfo.serial_number = 1;
            }
            else
            {
                GlobalData.TextInfo.serial_number = 0;
            }

            // Each source clears the others: plain text resets both the serial and the date
            // staging, date resets serial, and serial resets date. Those reset calls overwrite
            // TextInfo.text, so each branch assigns the text last.
            if (TextSource == TEXT_SOURCE_TEXT)
            {
                SetSerialNumber(OBJECT_TYPE_TEXT, SERIAL_TYPE_DECIMAL, SERIAL_NUMBER_INC, 0, 0, "", 0, 0);
                SetDateTime(SELECT_TYPE_DATE, DATE_FORMAT_TYPE01, OFFSET_TYPE_DAY, 0);
                GlobalData.TextInfo.date_time = 0;
                GlobalData.TextInfo.serial_number = 0;
                GlobalData.TextInfo.text = TextData;
            }
            else if (TextSource == TEXT_SOURCE_DATE)
            {
                // The date text is built from whatever SetDateTime staged last, so SetDateTime has
                // to be called first to get a format other than the current one.
                SetSerialNumber(OBJECT_TYPE_TEXT, SERIAL_TYPE_DECIMAL, SERIAL_NUMBER_INC, 0, 0, "", 0, 0);
                GlobalData.TextInfo.date_time = 1;
                GlobalData.TextInfo.serial_number = 0;
                GlobalData.TextInfo.text = EditData2.DateString((int)GlobalData.TextInfo.date_time_type, 
                                                                (int)GlobalData.TextInfo.date_time_offset1, 
                                                                (int)GlobalData.TextInfo.date_time_offset2);
            }
            else if (TextSource == TEXT_SOURCE_SERIAL)
            {
                // The serial text uses the settings staged by an earlier SetSerialNumber with
                // OBJECT_TYPE_TEXT.
                SetDateTime(SELECT_TYPE_DATE, DATE_FORMAT_TYPE01, OFFSET_TYPE_DAY, 0);
                GlobalData.TextInfo.date_time = 0;
                GlobalData.TextInfo.serial_number = 1;
                GlobalData.TextInfo.text = SerialNumber.SerialString((int)GlobalData.TextInfo.print_serial,
                                                                                    GlobalData.TextInfo.serial_format);
            }

            GlobalData.TextInfo.align = (uint)TextAlign;
            GlobalData.TextInfo.printer_font = 0;

            // With auto size, the requested width and height are replaced by the measured size of
            // the staged text in the staged font. Without it, the requested size is used. In both
            // cases the two are swapped for an object stored at 90 or 270 degrees.
            if (AutoSize)
            {
                f = ViewData.SetFont(GlobalData.TextInfo.font_name, GlobalData.TextInfo.font_point,
                 GlobalData.TextInfo.font_italic, GlobalData.TextInfo.font_underline, GlobalData.TextInfo.font_strikeout,
                 GlobalData.TextInfo.font_bold, GlobalData.TextInfo.font_charset);

                GlobalData.TextInfo.auto_size = 1;
                if ((angle_org == OBJECT_ANGLE0) || (angle_org == OBJECT_ANGLE180))
                {
                    imgWidth = ((int)GlobalData.EditInfo.edit_image.MeasureString(GlobalData.TextInfo.text, f).Width) + 1;    //計算結果に誤差があるので1足しておく
                    imgHeight = (int)GlobalData.EditInfo.edit_image.MeasureString(GlobalData.TextInfo.text, f).Height;
                    GlobalData.MouseUI.rect.Width = imgWidth;
                    GlobalData.MouseUI.rect.Height = imgHeight;
                }
                else
                {
                    imgHeight = ((int)GlobalData.EditInfo.edit_image.MeasureString(GlobalData.TextInfo.text, f).Width) + 1;
                    imgWidth = (int)GlobalData.EditInfo.edit_image.MeasureString(GlobalData.TextInfo.text, f).Height;
                    GlobalData.MouseUI.rect.Height = imgHeight;
                    GlobalData.MouseUI.rect.Width = imgWidth;
                }
                f.Dispose();
            }
            else
            {
                GlobalData.TextInfo.auto_size = 0;
                if ((angle_org == OBJECT_ANGLE0) || (angle_org == OBJECT_ANGLE180))
                {
                    GlobalData.MouseUI.rect.Width = rect.Width;
                    GlobalData.MouseUI.rect.Height = rect.Height;
                }
                else
                {
                    GlobalData.MouseUI.rect.Height = rect.Width;
                    GlobalData.MouseUI.rect.Width = rect.Height;
                }
            }

            // X and Y are the requested position staged earlier. They are copied back together
            // with the new size so that RectRotateCheck sees the whole rectangle.
            rect.X = GlobalData.MouseUI.rect.X;
            rect.Y = GlobalData.MouseUI.rect.Y;
            rect.Width = GlobalData.MouseUI.rect.Width;
            rect.Height = GlobalData.MouseUI.rect.Height;

            // RectRotateCheck receives the old and new angles and may rewrite rect. The result is
            // then copied back into MouseUI.rect.
            EditData2.RectRotateCheck(ref rect, angle_org, GlobalData.TextInfo.compo_angle);
            GlobalData.MouseUI.rect.X = rect.X;
            GlobalData.MouseUI.rect.Y = rect.Y;
            GlobalData.MouseUI.rect.Width = rect.Width;
            GlobalData.MouseUI.rect.Height = rect.Height;

            if (itemflag)
            {
                index = EditData2.ItemAdd(1u, item);
            }
            else
            {
                if (EditData2.ItemChg(1u, item))
                {
                    index = EditData2.ObjectNameCheck(item);
                }
            }

            if (index > -1)
            {
                result = true;
            }
            else
            {
                ResultErrorCode = ERROR_CODE_TEXT_OBJECT_SET;
            }

            return result;
        }
        
        /// <summary>
        /// Reads a stored printer-font text object's bounds, text, source, font, style flags, zoom
        /// factors and angle by object name.
        /// </summary>
        public bool GetPTextData(string item, ref Rectangle rect, ref string TextData, ref int TextSource, 
                                ref int PrinterFont, ref int FontBold, ref int FontItalic, ref int FontUnderline, 
                                ref int WidthSize, ref int HeightSize, ref int angle)
        {
            bool result;
            StructData.SOP_OBJECT_HEADER header = new StructData.SOP_OBJECT_HEADER();
            StructData.SOP_OBJECT_TEXT_PRINTER text = new StructData.SOP_OBJECT_TEXT_PRINTER();
            object o = new object();
            ResultErrorCode = ERROR_CODE_OK;

            result = EditData2.get_item_object(item, ref o);
            if (!result)
            {
                ResultErrorCode = ERROR_CODE_PTEXT_OBJECT_GET;
                return result;
            }

            try
            {
               StructData.StorageObjectItem tmp = (StructData.StorageObjectItem)o;

                header = (StructData.SOP_OBJECT_HEADER)tmp.header_data;
                text = (StructData.SOP_OBJECT_TEXT_PRINTER)tmp.variable_data;

                rect.X = (int)header.ObjectStartX;
                rect.Y = (int)header.ObjectStartY;
                rect.Width = (int)header.ObjectWidth;
                rect.Height = (int)header.ObjectHeight;
                angle = (int)header.ObjectAngle;

                // Unlike GetTextData, TextData is always filled here with the text stored in the
                // object, whatever the source.
                TextData = text.Text;
                

                if (text.DateTime == 1)
                {
                    TextSource = TEXT_SOURCE_DATE;
                }
                else if (text.SerialNumber == 1)
                {
                    TextSource = TEXT_SOURCE_SERIAL;
                }
                else
                {
                    TextSource = TEXT_SOURCE_TEXT;
                }

                // Any stored font value other than A reads back as B.
                if (text.PrinterFont == PTEXT_FONTA)
                {
                    PrinterFont = PTEXT_FONTA;
                }
                else
                {
                    PrinterFont = PTEXT_FONTB;
                }

                FontBold = (int)text.FontBold;
                FontItalic = (int)text.FontItalic;
                FontUnderline = (int)text.FontUnderline;
                WidthSize = (int)text.WidthZoom;
                HeightSize = (int)text.HeightZoom;
            }
            catch
            {
                ResultErrorCode = ERROR_CODE_PTEXT_OBJECT_GET;
                result = false;
            }
            return result;
        }
        
        /// <summary>
        /// Creates or edits a text object drawn with the printer's built-in font. Its size is
        /// computed from the cell size, the zoom factors and the style rather than measured with a
        /// system font.
        /// </summary>
        public bool SetPTextData(ref string item, Rectangle rect, string TextData, 
                                 int TextSource, int PrinterFont, int FontBold, int FontItalic, int FontUnderline, 
                                 int WidthSize, int HeightSize, int angle)
        {
            int angle_org = 0;
            bool result = false;
            bool itemflag = false;  // if true line data is added  
            int index = -1;
            ResultErrorCode = ERROR_CODE_OK;

            if (TextSource != TEXT_SOURCE_TEXT &&
                TextSource != TEXT_SOURCE_DATE &&
                TextSource != TEXT_SOURCE_SERIAL)
            {
                ResultErrorCode = ERROR_CODE_PTEXT_OBJECT_SET;
                return result;
            }
            if (PrinterFont != PTEXT_FONTA && PrinterFont != PTEXT_FONTB)
            {
                ResultErrorCode = ERROR_CODE_PTEXT_OBJECT_SET;
                return result;
            }
            if (FontBold != TEXT_BOLD_ENABLE && FontBold != TEXT_BOLD_DISABLE)
            {
                ResultErrorCode = ERROR_CODE_PTEXT_OBJECT_SET;
                return result;
            }
            if (FontItalic != TEXT_ITALIC_ENABLE && FontItalic != TEXT_ITALIC_DISABLE)
            {
                ResultErrorCode = ERROR_CODE_PTEXT_OBJECT_SET;
                return result;
            }
            if (FontUnderline != TEXT_UNDERLINE_ENABLE && FontUnderline != TEXT_UNDERLINE_DISABLE)
            {
                ResultErrorCode = ERROR_CODE_PTEXT_OBJECT_SET;
                return result;
            }
            // The width and height zoom factors are checked separately, and each must be one of 1
            // to 8.
            if (WidthSize != PTEXT_ZOOM_SIZE1
                && WidthSize != PTEXT_ZOOM_SIZE2
                && WidthSize != PTEXT_ZOOM_SIZE3
                && WidthSize != PTEXT_ZOOM_SIZE4
                && WidthSize != PTEXT_ZOOM_SIZE5
                && WidthSize != PTEXT_ZOOM_SIZE6
                && WidthSize != PTEXT_ZOOM_SIZE7
                && WidthSize != PTEXT_ZOOM_SIZE8)
            {
                ResultErrorCode = ERROR_CODE_PTEXT_OBJECT_SET;
                return result;
            }
            if (HeightSize != PTEXT_ZOOM_SIZE1
                && HeightSize != PTEXT_ZOOM_SIZE2
                && HeightSize != PTEXT_ZOOM_SIZE3
                && HeightSize != PTEXT_ZOOM_SIZE4
                && HeightSize != PTEXT_ZOOM_SIZE5
                && HeightSize != PTEXT_ZOOM_SIZE6
                && HeightSize != PTEXT_ZOOM_SIZE7
                && HeightSize != PTEXT_ZOOM_SIZE8)
            {
                ResultErrorCode = ERROR_CODE_PTEXT_OBJECT_SET;
                return result;
            }

            if (angle != OBJECT_ANGLE0 &&
                angle != OBJECT_ANGLE90 &&
                angle != OBJECT_ANGLE180 &&
                angle != OBJECT_ANGLE270)
            {
                ResultErrorCode = ERROR_CODE_PTEXT_OBJECT_SET;
                return result;
            }

            int w, h;
            int cell_size;
            bool drawBold, drawItalic, drawUnderline;
    
            if (item == "")
            {
                EditData2.PTextNameIssu(ref item);
                itemflag = true;
            }
            else
            {
                object o = new object();
                if (!EditData2.get_item_object(item, ref o))
                {
                    ResultErrorCode = ERROR_CODE_PTEXT_OBJECT_SET;
                    return result;
                }
                StructData.StorageObjectItem tmp = (StructData.StorageObjectItem)o;
                StructData.SOP_OBJECT_HEADER header = (StructData.SOP_OBJECT_HEADER)tmp.header_data;
                angle_org = (int)header.ObjectAngle;
            }

            // This uses the same TextInfo staging as SetTextData, including compo_name and
            // compo_angle.
            GlobalData.TextInfo.compo_name = item;
            GlobalData.TextInfo.compo_angle = angle;

            GlobalData.MouseUI.rect = rect;

            if (TextSource == TEXT_SOURCE_TEXT)
            {
                SetSerialNumber(OBJECT_TYPE_TEXT, SERIAL_TYPE_DECIMAL, SERIAL_NUMBER_INC, 0, 0, "", 0, 0);
                SetDateTime(SELECT_TYPE_DATE, DATE_FORMAT_TYPE01, OFFSET_TYPE_DAY, 0);
                GlobalData.TextInfo.date_time = 0;
                GlobalData.TextInfo.serial_number = 0;
                GlobalData.TextInfo.text = TextData;

            }
            else if (TextSource == TEXT_SOURCE_DATE)
            {
                SetSerialNumber(OBJECT_TYPE_TEXT, SERIAL_TYPE_DECIMAL, SERIAL_NUMBER_INC, 0, 0, "", 0, 0);
                GlobalData.TextInfo.date_time = 1;
                GlobalData.TextInfo.serial_number = 0;
                GlobalData.TextInfo.text = EditData2.DateString((int)GlobalData.TextInfo.date_time_type,
                                                                (int)GlobalData.TextInfo.date_time_offset1,
                                                                (int)GlobalData.TextInfo.date_time_offset2);
            }
            else if (TextSource == TEXT_SOURCE_SERIAL)
            {
                SetDateTime(SELECT_TYPE_DATE, DATE_FORMAT_TYPE01, OFFSET_TYPE_DAY, 0);
                GlobalData.TextInfo.date_time = 0;
                GlobalData.TextInfo.serial_number = 1;
                GlobalData.TextInfo.text = SerialNumber.SerialString((int)GlobalData.TextInfo.print_serial,
                                                                                    GlobalData.TextInfo.serial_format);
            }

            // Printer text is always staged left-aligned, and the chosen font is stored in both
            // printer_font and printer_font_type.
            GlobalData.TextInfo.align = TEXT_ALIGN_LEFT;
            GlobalData.TextInfo.printer_font = (uint)PrinterFont;
            GlobalData.TextInfo.printer_font_width_zoom = (uint)WidthSize;
            GlobalData.TextInfo.printer_font_height_zoom = (uint)HeightSize;
            GlobalData.TextInfo.printer_font_bold = (uint)FontBold;
            GlobalData.TextInfo.printer_font_italic = (uint)FontItalic;
            GlobalData.TextInfo.printer_font_underline = (uint)FontUnderline;
            GlobalData.TextInfo.printer_font_type = (uint)PrinterFont;
            GlobalData.TextInfo.printer_clock = 0;
            GlobalData.TextInfo.printer_clock_type = 0;

            w = 0;
            h = 0;


            // Font A uses a 24-dot cell and font B a 16-dot cell. GetPrinterStringBitmapSize
            // receives the cell size, both zoom factors, the staged text and the style flags, and
            // writes the resulting width and height into w and h.
            if (GlobalData.TextInfo.printer_font_type == PTEXT_FONTA)
            {
                cell_size = 24;
            }
            else
            {
                cell_size = 16;
            }


            drawBold = false;
            drawItalic = false;
            drawUnderline = false;

            // The staged flags are 1 or 0, because validation allowed only those values, so a
            // value of 1 maps to true.
            if (GlobalData.TextInfo.printer_font_bold == 1)
            {
                drawBold = true;
            }

            if (GlobalData.TextInfo.printer_font_italic == 1)
            {
                drawItalic = true;
            }

            if (GlobalData.TextInfo.printer_font_underline == 1)
            {
                drawUnderline = true;
            }

            FontData.GetPrinterStringBitmapSize(cell_size,
                                                (int)GlobalData.TextInfo.printer_font_width_zoom,
                                                (int)GlobalData.TextInfo.printer_font_height_zoom,
                                                GlobalData.TextInfo.text,
                                                ref w, ref h,
                                                drawBold, drawItalic, drawUnderline);

            // The computed size replaces the requested one, swapped for objects stored at 90 or
            // 270 degrees. The rotation step and the add or change then follow as in SetTextData,
            // with type code 2.
            if ((angle_org == OBJECT_ANGLE0) || (angle_org == OBJECT_ANGLE180))
            {
                GlobalData.MouseUI.rect.Width = w;
                GlobalData.MouseUI.rect.Height = h;
            }
            else
            {
                GlobalData.MouseUI.rect.Height = w;
                GlobalData.MouseUI.rect.Width = h;
            }

            rect.X = GlobalData.MouseUI.rect.X;
            rect.Y = GlobalData.MouseUI.rect.Y;
            rect.Width = GlobalData.MouseUI.rect.Width;
            rect.Height = GlobalData.MouseUI.rect.Height;

            EditData2.RectRotateCheck(ref rect, angle_org, GlobalData.TextInfo.compo_angle);
            GlobalData.MouseUI.rect.X = rect.X;
            GlobalData.MouseUI.rect.Y = rect.Y;
            GlobalData.MouseUI.rect.Width = rect.Width;
            GlobalData.MouseUI.rect.Height = rect.Height;

            if (itemflag)
            {
                index = EditData2.ItemAdd(2u, item);
            }
            else
            {
                if (EditData2.ItemChg(2u, item))
                {
                    index = EditData2.ObjectNameCheck(item);
                }
            }

            if (index > -1)
            {
                result = true;
            }
            else
            {
                ResultErrorCode = ERROR_CODE_PTEXT_OBJECT_SET;
            }
            return result;
        }
        
        /// <summary>
        /// Returns the document macro's start and end commands as text in the form NAME or
        /// NAME,value. Only the name held in EditInfo.doc_macro is accepted.
        /// </summary>
        public bool GetMacroData(string item, ref string[] start_cmd, ref string[] end_cmd)
        {
            bool result = false;
            ResultErrorCode = ERROR_CODE_OK;

            try
            {
                // The document macro is tracked by the single name in EditInfo.doc_macro. An empty
                // name means there is none, and a request for any other name fails.
                if (GlobalData.EditInfo.doc_macro == "")
                {
                    ResultErrorCode = ERROR_CODE_MACRO_OBJECT_GET;
                    return result;
                }

                // A name that does not match falls to the else branch and gives
                // ERROR_CODE_MACRO_OBJECT_GET without touching the output arrays.
                if (GlobalData.EditInfo.doc_macro == item)
                {
                    StructData.SOP_OBJECT_HEADER header = new StructData.SOP_OBJECT_HEADER();
                    StructData.SOP_OBJECT_MACRO mcr = new StructData.SOP_OBJECT_MACRO();
                    object o = new object();

                    System.Collections.ArrayList list;
                    string[] cmdlist;
                    int i;
                    result = EditData2.get_item_object(GlobalData.EditInfo.doc_macro, ref o);
                    if (!result)
                    {
                        ResultErrorCode = ERROR_CODE_MACRO_OBJECT_GET;
                        return result;
                    }

                    StructData.StorageObjectItem tmp = (StructData.StorageObjectItem)o;
                    header = (StructData.SOP_OBJECT_HEADER)tmp.header_data;
                    mcr = (StructData.SOP_OBJECT_MACRO)tmp.variable_data;

                    StructData.DocMacro dm;
                    list = mcr.StartCommand;
                    cmdlist = new string[(int)mcr.StartCommandNumber];
                    // Each stored command becomes text again. CommandId indexes MACRO_CMD, and
                    // when the command table lists a parameter, the last two characters of the
                    // stored command string are parsed as a hex byte. For example, a trailing 0A
                    // gives 10, so FEED comes back as FEED,10.
                    for (i = 0; i < mcr.StartCommandNumber; i++)
                    {
                        dm = (StructData.DocMacro)list[i];
                        int sel = (int)dm.CommandId;
                        int param = 0;
                        int num = 0;
                        // The page-start command table differs between the isSYBEDOR() path and
                        // the other path. sel indexes both the table and MACRO_CMD, so the two
                        // must list commands in the same order.
                        if (PrintData.isSYBEDOR())
                        {
                            num = GlobalData.PageStart_SYBEDOR[sel].num;
                        }
                        else
                        {
                            num = GlobalData.PageStart_SANEI[sel].num;
                        }
                        if (num > 0)
                        {
                            int len = dm.Command.Length;
                            param = int.Parse(dm.Command.Substring(len - 2, 2), System.Globalization.NumberStyles.HexNumber);
                        }

                        // MACRO_PARA alone decides whether ",value" is appended. When the command
                        // table lists no parameter but MACRO_PARA does, the text ends in ",0".
                        if (LibApi.MACRO_PARA[sel] > 0)
                        {
                            cmdlist[i] = LibApi.MACRO_CMD[sel] + "," + param.ToString();
                        }
                        else
                        {
                            cmdlist[i] = LibApi.MACRO_CMD[sel];
                        }
                    }
                    start_cmd = cmdlist;

                    // End commands are decoded the same way, using the page-end tables in place of
                    // the page-start tables.
                    list = mcr.EndCommand;
                    cmdlist = new string[(int)mcr.EndCommandNumber];

                    for (i = 0; i < mcr.EndCommandNumber; i++)
                    {
                        dm = (StructData.DocMacro)list[i];
                        int sel = (int)dm.CommandId;
                        int param = 0;
                        int num = 0;
                        if (PrintData.isSYBEDOR())
                        {
                            num = GlobalData.PageEnd_SYBEDOR[sel].num;
                        }
                        else
                        {
                            num = GlobalData.PageEnd_SANEI[sel].num;
                        }
                        if (num > 0)
                        {
                            int len = dm.Command.Length;
                            param = int.Parse(dm.Command.Substring(len - 2, 2), System.Globalization.NumberStyles.HexNumber);
                        }

                        if (LibApi.MACRO_PARA[sel] > 0)
                        {
                            cmdlist[i] = LibApi.MACRO_CMD[sel] + "," + param.ToString();
                        }
                        else
                        {
                            cmdlist[i] = LibApi.MACRO_CMD[sel];
                        }
                    }
                    end_cmd = cmdlist;
                }
                else
                {
                    ResultErrorCode = ERROR_CODE_MACRO_OBJECT_GET;
                }
            }
            catch
            {
                ResultErrorCode = ERROR_CODE_MACRO_OBJECT_GET;
            }

            return result;
        }
       
        /// <summary>
        /// Replaces the staged start and end command lists from text entries, then adds the
        /// document macro if none exists or changes the existing one. The final name is returned
        /// through item when an existing macro is changed.
        /// </summary>
        public bool SetMacroData(ref string item, string[] start_cmd, string[] end_cmd)
        {
            bool result = false;
            LayoutDesigner2_SDK.StructData.DocMacro dm;
            LayoutDesigner2_SDK.StructData._DocMacroDestList w;
            int i;
            int index;
            string sspara="";
            ResultErrorCode = ERROR_CODE_OK;

            try
            {
                // A single DocMacro variable is reused and added once per command. DocMacro is a
                // value type, so each list entry is a copy holding its own command.
                dm = new LayoutDesigner2_SDK.StructData.DocMacro();

                // The caller's name is staged first. If a macro already exists, item is later
                // overwritten with that macro's name.
                GlobalData.CommandInfo.compo_name = item;

                // Each list's size starts at 4 and grows by 4 per command plus the length of that
                // command's string.
                GlobalData.CommandInfo.command_start_size = 4;
                GlobalData.CommandInfo.command_start.Clear();
                for (i = 0; i < start_cmd.Length; i++)
                {

                    int sel = -1;
                    int param_count;
                    int para;
                    int rot, feed, speed, len, num;
                    num = len = speed = feed = rot = 0;

                    para = 0;

                    string[] spara;
                    // Each entry is NAME or NAME,value, and the name must match MACRO_CMD exactly.
                    // A missing value means 0, a non-numeric value throws and is caught as a set
                    // error, and anything after the second field is ignored.
                    spara = start_cmd[i].Split(new char[] { ',' });

                    for (index = 0; index < LibApi.MACRO_CMD.Length; index++)
                    {
                        if (spara[0] == LibApi.MACRO_CMD[index])
                        {
                            sel = index;

                            if (spara.Length > 1)
                            {
                                para = int.Parse(spara[1]);
                            }
                            break;
                        }
                    }

                    // An unknown name stops the whole call, and the commands already staged in
                    // command_start stay there.
                    if (sel == -1)
                    {
                        ResultErrorCode = ERROR_CODE_MACRO_OBJECT_SET;
                        return result;
                    }
                    if (PrintData.isSYBEDOR())
                    {
                        param_count = GlobalData.PageStart_SYBEDOR[sel].num;
                    }
                    else
                    {
                        param_count = GlobalData.PageStart_SANEI[sel].num;
                    }

                    // _DocMacroDestList is built from the command index, the table's parameter
                    // count and the value. Its src and num fields then choose the code string and
                    // whether a parameter byte is appended.
                    w=new StructData._DocMacroDestList(sel,param_count,para,rot,feed,speed,len,num);
                    dm.CommandId = (uint)w.src;

                    GlobalData.CommandInfo.command_start_size += 4;
                    
                    if (PrintData.isSYBEDOR())
                    {
                         sspara = GlobalData.PageStart_SYBEDOR[w.src].code;
                    }
                    else
                    {
                         sspara = GlobalData.PageStart_SANEI[w.src].code;
                    }
                    
                    // The value is appended as uppercase hex, at least two digits. For example, 10
                    // becomes 0A and 255 becomes FF, the two characters GetMacroData reads back.
                    if (w.num > 0)
                    {
                        sspara += w.parameter[0].ToString("X2");
                    }

                    dm.Command = sspara;
                    dm.CommandSize = sspara.Length;

                    // The string length is added after the fixed 4. For example, a 6-character
                    // command grows the total by 10.
                    GlobalData.CommandInfo.command_start_size += sspara.Length;
                    GlobalData.CommandInfo.command_start.Add(dm);

                }

                // End commands are parsed and staged exactly like the start commands, against the
                // page-end tables.
                GlobalData.CommandInfo.command_end_size = 4;
                GlobalData.CommandInfo.command_end.Clear();
                for (i = 0; i < end_cmd.Length; i++)
                {

                    int sel = -1;
                    int param_count;
                    int para;
                    int rot, feed, speed, len, num;
                    num = len = speed = feed = rot = 0;

                    para = 0;


                    string[] spara;
                    spara = end_cmd[i].Split(new char[] { ',' });

                    for (index = 0; index < LibApi.MACRO_CMD.Length; index++)
                    {
                        if (spara[0] == LibApi.MACRO_CMD[index])
                        {
                            sel = index;

                            if (spara.Length > 1)
                            {
                                para = int.Parse(spara[1]);
                            }
                            break;
                        }
                    }

                    if (sel == -1)
                    {
                        ResultErrorCode = ERROR_CODE_MACRO_OBJECT_SET;
                        return result;
                    }
                    if (PrintData.isSYBEDOR())
                    {
                        param_count = GlobalData.PageEnd_SYBEDOR[sel].num;
                    }
                    else
                    {
                        param_count = GlobalData.PageEnd_SANEI[sel].num;
                    }

                    w = new StructData._DocMacroDestList(sel, param_count, para, rot, feed, speed, len, num);
                    dm.CommandId = (uint)w.src;

                    GlobalData.CommandInfo.command_end_size += 4;

                    if (PrintData.isSYBEDOR())
                    {
                        sspara = GlobalData.PageEnd_SYBEDOR[w.src].code;
                    }
                    else
                    {
                        sspara = GlobalData.PageEnd_SANEI[w.src].code;
                    }
                    if (w.num > 0)
                    {
                        sspara += w.parameter[0].ToString("X2");
                    }

                    dm.Command = sspara;
                    dm.CommandSize = sspara.Length;
                    GlobalData.CommandInfo.command_end_size += sspara.Length;
                    GlobalData.CommandInfo.command_end.Add(dm);
                }

                // An empty result from MacroNameGet means there is no document macro yet, so a new
                // one is issued and added. Otherwise the existing macro is changed under its own
                // name.
                GlobalData.EditInfo.doc_macro = EditData2.MacroNameGet();
                if (GlobalData.EditInfo.doc_macro == "")
                {
                    // The new macro's name is issued into item, so the caller receives it even if
                    // reading the name back below does not succeed.
                    EditData2.MacroNameIssu(ref item);
                    int macro_index = EditData2.ItemAdd(StructData.TYPE_MACRO, item);
                    // macro_index > 0 is required before the new macro's name is read back. An index of
                    // 0 leaves doc_macro as it was, but the call still returns true.
                    if (macro_index > 0)
                    {
                        string name = "";
                        if (EditData2.get_item_name(macro_index, ref name))
                        {
                            GlobalData.EditInfo.doc_macro = name;
                        }
                        else
                        {
                            GlobalData.EditInfo.doc_macro = "";
                        }
                    }
                    result = true;
                }
                else
                {
                    // The caller's name is replaced by the existing macro's name, and ItemChg's
                    // result becomes the method's result.
                    item = GlobalData.EditInfo.doc_macro;

                    result = EditData2.ItemChg(StructData.TYPE_MACRO, item);
                    if (!result)
                    {
                        ResultErrorCode = ERROR_CODE_MACRO_OBJECT_SET;
                    }
                }

            }
            catch
            {
                ResultErrorCode = ERROR_CODE_MACRO_OBJECT_SET;
            }

            return result;
        }

        /// <summary>
        /// Resets the standalone macro state through StandaloneModeMacro.init and leaves
        /// ResultErrorCode as it is.
        /// </summary>
        public void InitStandaloneMacro()
        {
            StandaloneModeMacro.init();
        }

        //バイナリ形式でgetする
        public bool GetStandaloneMacroData(int macro_select, ref string[] stand_cmd)
        {
            ResultErrorCode = ERROR_CODE_OK;

            try
            {
                // There are three macro slots, 0 to 2, and any other number fails.
                if ((macro_select < 0) || (macro_select > 2))
                {
                    ResultErrorCode = ERROR_CODE_STANDALONE_MACRO_GET;
                    return false;
                }

                // Reading selects the slot in the shared StandaloneModeMacro state as a side
                // effect.
                StandaloneModeMacro.comboBoxSelectNo = macro_select;

                int i;
                // stand_cmd must already have at least as many entries as the slot holds commands.
                // A shorter array throws and is caught as ERROR_CODE_STANDALONE_MACRO_GET.
                for (i = 0; i < StandaloneModeMacro.sort_list[macro_select].Count; i++)
                {
                    String parameter1 = "0";
                    String parameter2 = "0";
                    String parameter3 = "0";
                    String parameter4 = "0";
                    String parameter5 = "0";
                    String parameter6 = "0";
                    String qr_data;
                    String strval_data;

                    LayoutDesigner2_SDK.StructData._StdDocMacroDestList w = (LayoutDesigner2_SDK.StructData._StdDocMacroDestList)StandaloneModeMacro.sort_list[macro_select][i];

                    // Each line has ten comma-separated fields: the name, six parameters, QR data,
                    // string-value data and quantity. This is the same layout
                    // SetStandaloneMacroData parses, and parameters the command does not use read
                    // as 0.
                    String command_name = STAND_MACRO_CMD[w.src];
                    int num = w.num;
                    if (num > 0)
                    {
                        parameter1 = w.parameter[0].ToString();
                    }

                    if (num > 1)
                    {
                        parameter2 = w.parameter[1].ToString();
                    }

                    if (num > 2)
                    {
                        parameter3 = w.parameter[2].ToString();
                    }

                    if (num > 3)
                    {
                        parameter4 = w.parameter[3].ToString();
                    }

                    if (num > 4)
                    {
                        parameter5 = w.parameter[4].ToString();
                    }

                    if (num > 5)
                    {
                        parameter6 = w.parameter[5].ToString();
                    }

                    // src 15 is QR_CODE and src 20 is STRVAL_SET in STAND_MACRO_CMD. These are the
                    // only commands that carry text, placed in field 8 or field 9.
                    if (w.src == 15)
                    {
                        qr_data = w.str;
                        strval_data = "";
                    }
                    else if (w.src == 20)
                    {
                        strval_data = w.str;
                        qr_data = "";
                    }
                    else
                    {
                        strval_data = "";
                        qr_data = "";
                    }

                    // For example, FEED with parameter 5 and quantity 1 gives
                    // FEED,5,0,0,0,0,0,,,1, where the two empty fields are the text fields.
                    stand_cmd[i] = command_name + "," + parameter1 + "," + parameter2 + "," + parameter3 + "," + parameter4 + "," + parameter5 + "," + parameter6 + "," + qr_data + "," + strval_data + "," + w.quant.ToString();
                }
            }
            catch
            {
                ResultErrorCode = ERROR_CODE_STANDALONE_MACRO_GET;
                return false;
            }

            return true;
        }

        //バイナリ形式でsetする
        public bool SetStandaloneMacroData(int macro_select, string[] stand_cmd)
        {
            bool result = true;
            ResultErrorCode = ERROR_CODE_OK;

            try
            {
                if ((macro_select < 0) || (macro_select > 2))
                {
                    ResultErrorCode = ERROR_CODE_STANDALONE_MACRO_SET;
                    result = false;
                    return result;
                }

                // The slot is selected in the shared state before any line is parsed.
                StandaloneModeMacro.comboBoxSelectNo = macro_select;
                
                int i;
                // Commands are appended through edit_add, and the slot is not cleared first here.
                // A failing line stops the loop, and the earlier lines have already been added.
                for (i = 0; i < stand_cmd.Length; i++)
                {
                    int sel = -1;
                    int[] parameter = new int[6];
                    int quant = 1;
                    int j;

                    string[] fields = stand_cmd[i].Split(new char[] { ',' });

                    // Exactly ten fields are required, so text data that contains a comma makes
                    // the line fail.
                    if (fields.Length != 10)
                    {
                        ResultErrorCode = ERROR_CODE_STANDALONE_MACRO_SET;
                        result = false;
                        return result;
                    }

                    //command
                    for (j = 0; j < STAND_MACRO_CMD.Length; j++)
                    {
                        if (fields[0] == STAND_MACRO_CMD[j])
                        {
                            sel = j;
                            break;
                        }
                    }

                    if (sel == -1)
                    {
                        ResultErrorCode = ERROR_CODE_STANDALONE_MACRO_SET;
                        result = false;
                        return result;
                    }

                    //parameter(with range check)
                    for (j = 0; j < 6; j++)
                    {
                        // All six parameters must parse and lie within 0 to 255, even those the
                        // command does not use. FEED,5,0,0,0,0,0,,,1 passes.
                        parameter[j] = int.Parse(fields[1 + j]);

                        if ((parameter[j] < 0) || (parameter[j] > 255))
                        {
                            ResultErrorCode = ERROR_CODE_STANDALONE_MACRO_SET;
                            result = false;
                            return result;
                        }
                    }

                    //Str or cell(no range check)
                    StandaloneModeMacro.textBox_qrdata = fields[7];
                    StandaloneModeMacro.textBox_vrdata = fields[8];

                    //num(with range check)
                    quant = int.Parse(fields[9]);
                    // The quantity must also lie within 0 to 255. A non-numeric quantity throws
                    // and is caught as a set error.
                    if ((quant < 0) || (quant > 255))
                    {
                        ResultErrorCode = ERROR_CODE_STANDALONE_MACRO_SET;
                        result = false;
                        return result;
                    }

                    //Add
                    StandaloneModeMacro.edit_add(macro_select, sel, parameter, quant);
                }
            }
            catch
            {
                ResultErrorCode = ERROR_CODE_STANDALONE_MACRO_SET;
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Returns a slot's title. On success ResultErrorCode is not reset, so it still holds the
        /// code from an earlier call.
        /// </summary>
        public bool GetStandaloneMacroTitle(int macro_select, ref string title)
        {
            // Slot numbers outside 0 to 2 fail before the title array is read.
            if ((macro_select < 0) || (macro_select > 2))
            {
                ResultErrorCode = ERROR_CODE_STANDALONE_MACRO_GET;
                return false;
            }

            title =  StandaloneModeMacro.select_display_str[macro_select];

            return true;
        }

        public bool SetStandaloneMacroTitle(int macro_select, string title)
        {
            if ((macro_select < 0) || (macro_select > 2))
            {
                ResultErrorCode = ERROR_CODE_STANDALONE_MACRO_SET;
                return false;
            }

            StandaloneModeMacro.select_display_str[macro_select] = title;

            return true;
        }

        /// <summary>
        /// Reports how many commands a slot holds.
        /// </summary>
        public bool GetStandaloneMacroCount(int macro_select, ref int count)
        {
            // A count above 30 is reported as an error and returned as 0.
            count = StandaloneModeMacro.sort_list[macro_select].Count;
            if (count > 30 || count < 0)
            {
                count = 0;
                ResultErrorCode = ERROR_CODE_STANDALONE_MACRO_GET;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Loads all standalone macro slots, titles and the initial value from a file.
        /// </summary>
        public bool LoadStandaloneMacro(String file, ref int size)
        {
            string temp = "";
            // The loader fills sort_list and the titles through ref parameters. On success, the
            // initial value is copied across and slot 0 is selected.
            bool result = FileData.StandaloneMacroFileLoad(file,ref StandaloneModeMacro.sort_list, ref StandaloneModeMacro.select_display_str, ref temp);
            if (result)
            {
                StandaloneModeMacro.textBox_initial_value = temp;
                StandaloneModeMacro.comboBoxSelectNo = 0;
                return result;
            }

            ResultErrorCode = ERROR_CODE_STANDALONE_MACRO_LOAD;
            return result;
        }

        //openFileDialog useless
        public bool SaveStandaloneMacro(string file)
        {
            // Saves the slots, titles and initial value. A false result from the saver becomes
            // ERROR_CODE_STANDALONE_MACRO_SAVE.
            bool result = FileData.StandaloneMacroFileSave(file, StandaloneModeMacro.sort_list, StandaloneModeMacro.select_display_str, StandaloneModeMacro.textBox_initial_value);
            if (!result)
            {
                ResultErrorCode = ERROR_CODE_STANDALONE_MACRO_SAVE;
            }

            return result;
        }

        /// <summary>
        /// Registers one standalone macro slot with the named printer.
        /// </summary>
        public bool RegistStandaloneMacro(String printer, int select)
        {
            if ((select < 0) || (select > 2))
            {
                ResultErrorCode = ERROR_CODE_STANDALONE_MACRO_REGIST;
                return false;
            }

            // The printer name is stored both for the macro state and as
            // GlobalData.UsePrinterName, and the slot number is passed as text.
            StandaloneModeMacro.printer_name = printer;
            GlobalData.UsePrinterName = printer;
            StandaloneModeMacro.comboBoxSelectNo_Text = select.ToString();

            //common dialog ok button
            StandaloneModeMacro.buttonOK_Click();


            return true;
        }
        
        /// <summary>
        /// Deletes an object by name through EditData2.ItemDel.
        /// </summary>
        public bool DelObjectData(String item)
        {
            bool result = false;
            ResultErrorCode = ERROR_CODE_OK;

            try
            {
                // Only an exception from ItemDel is reported as failure. Nothing else about the
                // deletion is checked here.
                EditData2.ItemDel(item);
                result = true;
            }
            catch
            {
                ResultErrorCode = ERROR_CODE_OBJECT_DATA_DEL;
            }

            return result;
        }
        
        /// <summary>
        /// Sets ViewData.AlternativeFontName only when ViewData.FontCheck accepts the name. The
        /// result is FontCheck's answer, and ResultErrorCode is not touched.
        /// </summary>
        public bool AlternativeFontNameSet(string FontName)    //Binary Only
        {
            bool result = ViewData.FontCheck(FontName);
            if (result)
            {
                ViewData.AlternativeFontName = FontName;
            }
            return result;
        }

    }

}
