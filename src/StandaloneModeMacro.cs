/*
 * Keeps three standalone-mode macro slots as lists of command entries and turns one slot into
 * printer bytes. edit_add appends to sort_list, and buttonOK_Click walks that list in order, so
 * bytes go out in the order the commands were added. All state is static and shared by every
 * caller.
 */
using System;
using System.Collections;
using System.Text;

namespace LayoutDesigner2_SDK
{
    /// <summary>
    /// スタンドアロンモードマクロ（3スロット）の編集と登録
    /// </summary>
    public static class StandaloneModeMacro
    {
        // LibApi.STAND_MACRO_CMD の順のプリンタコマンド（16進文字列、パラメータは後に付加）
        private static string[] STAND_MACRO_CODE = {
            "1B4A", "1B4B",     // FEED n, BACK_FEED n
            "1B40", "1D45",     // PRT_INIT, PRT_DENSITY n
            "0D", "20",         // CR, SPACE
            "1B61", "1D21",     // ALIGNMENT n, FONT_SIZE n
            "1C54", "1C52",     // TIME_PRINT n, TIME_READ
            "1C4F54", "1D43",   // OFFSET_TIME_PRINT n1 n2 n3, COUNTER_PRINT
            "1D435A", "1D4349", // ZERO_SUPPRESS n1 n2, INCDEC_SETTING n1..n4
            "1C43", "1D5171",   // KANJI_SELECT n, QR_CODE n1 n2 + data
            "1B69", "1B6D",     // FULL_CUT, PARTIAL_CUT
            "1D0C", "1C42",     // MARK_DETECTION, BATCH_PRINT
            "1D5376", "1D5163"  // STRVAL_SET n + data, CELL_SET n
        };
        /// <summary>
        /// Index 15 in STAND_MACRO_CODE is "1D5171". An entry with this src carries textBox_qrdata
        /// as its string data.
        /// </summary>
        private const int CMD_QR_CODE = 15;
        /// <summary>
        /// Index 20 in STAND_MACRO_CODE is "1D5376". An entry with this src carries textBox_vrdata
        /// as its string data.
        /// </summary>
        private const int CMD_STRVAL_SET = 20;

        /// <summary>
        /// One list per slot, indexed 0..2. The slot number sent to the printer is this index plus
        /// one.
        /// </summary>
        public static ArrayList[] sort_list = { new ArrayList(), new ArrayList(), new ArrayList() };
        public static string[] select_display_str = { "MACRO1", "MACRO2", "MACRO3" };
        public static string textBox_initial_value = "1";
        public static string textBox_qrdata = "";
        public static string textBox_vrdata = "";
        public static int comboBoxSelectNo = 0;
        /// <summary>
        /// buttonOK_Click parses this as the slot index. init does not reset it, and it does not
        /// reset printer_name either.
        /// </summary>
        public static string comboBoxSelectNo_Text = "0";
        public static string printer_name = "";

        /// <summary>
        /// 空のスロット、初期タイトル、初期値
        /// </summary>
        public static void init()
        {
            // These are new list objects, so any reference taken to the old lists keeps its old
            // contents.
            sort_list = new ArrayList[] { new ArrayList(), new ArrayList(), new ArrayList() };
            select_display_str = new string[] { "MACRO1", "MACRO2", "MACRO3" };
            textBox_initial_value = "1";
            textBox_qrdata = "";
            textBox_vrdata = "";
            comboBoxSelectNo = 0;
        }

        /// <summary>
        /// Appends command sel (index into LibApi.STAND_MACRO_CMD) to the slot.
        /// </summary>
        public static void edit_add(int slot, int sel, int[] parameter, int quant)
        {
            StructData._StdDocMacroDestList w = new StructData._StdDocMacroDestList();

            w.src = sel;
            // The parameter count for the command. buttonOK_Click writes only this many parameter
            // bytes.
            w.num = LibApi.STAND_MACRO_PARA[sel];
            // All six values are copied whatever num is, so parameter must have at least six
            // elements.
            for (int i = 0; i < w.parameter.Length; i++)
            {
                w.parameter[i] = parameter[i];
            }
            w.quant = quant;
            // The text is copied when the command is added. Editing the text box later does not
            // change commands already in the list.
            if (sel == CMD_QR_CODE)
            {
                w.str = textBox_qrdata;
            }
            else if (sel == CMD_STRVAL_SET)
            {
                w.str = textBox_vrdata;
            }
            // slot must be 0..2. Each call adds a new entry, so the same command can appear more
            // than once.
            sort_list[slot].Add(w);
        }

        /// <summary>
        /// 登録（comboBoxSelectNo_Text のスロットを printer_name へ送信）
        /// </summary>
        public static void buttonOK_Click()
        {
            // Throws if the text is not a number. The value must be 0..2 to index sort_list.
            int slot = int.Parse(comboBoxSelectNo_Text);
            // The whole macro must fit in 3000 bytes. Writing past the end throws.
            byte[] native = new byte[3000];
            int size = 0;
            Encoding sjis = Encoding.GetEncoding("Shift_JIS");

            foreach (StructData._StdDocMacroDestList w in sort_list[slot])
            {
                string code = STAND_MACRO_CODE[w.src];
                // quant repeats the whole command, including its parameters and string data. A
                // quant of 0 emits nothing for that entry.
                for (int q = 0; q < w.quant; q++)
                {
                    for (int i = 0; i < code.Length; i += 2)
                    {
                        // Each pair of hex digits becomes one byte. For example, "1B4A" gives
                        // 0x1B, 0x4A.
                        native[size++] = (byte)Convert.ToInt32(code.Substring(i, 2), 16);
                    }
                    for (int i = 0; i < w.num; i++)
                    {
                        // The cast keeps only the low 8 bits. A FEED entry with parameter 5 and
                        // quant 2 gives 1B 4A 05 1B 4A 05.
                        native[size++] = (byte)w.parameter[i];
                    }
                    if (w.src == CMD_QR_CODE || w.src == CMD_STRVAL_SET)
                    {
                        // The string is added right after the parameters, with no length prefix or
                        // terminator.
                        byte[] str = sjis.GetBytes(w.str);
                        Array.Copy(str, 0, native, size, str.Length);
                        size += str.Length;
                    }
                }
            }

            // size is the number of bytes filled, because the rest of native is unused.
            PrintData.SendStandaloneModeMacroToPrinter(printer_name, slot + 1, select_display_str[slot], textBox_initial_value, native, size);
        }
    }
}
