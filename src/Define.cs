namespace LayoutDesigner2_SDK
{
    /// <summary>
    /// 定数定義
    /// </summary>
    public static class Define
    {
        /// <summary>
        /// Printer models, zero-based: HeaderInfo.Printer (one of LibApi.PRINTER_*) minus one.
        /// SK1 (SK1-21), SK4 (SK4-21), BL2 (BL2-58) and SD3 (SD3-21) are the SYBEDOR family, the
        /// rest SANEI.
        /// </summary>
        public enum PRINTER_TYPE
        {
            SK1 = 0,    //SK1-21
            SK2,        //SK1-31
            SK3,        //SK1-41
            SK4,        //SK4-21
            SB1,        //SK4-31
            BL2,        //BL2-58
            SD3,        //SD3-21
            SB2,        //SD3-22
            SM1,        //SM1-21
            BLM,        //BLM-80
            SM2,        //SM2-41
            SB3,        //SM3-21
            SB4,        //SM4-21
            SB5,        //SM4-31
            SK5         //SK5-31
        }

        /// <summary>
        /// 制御コード
        /// </summary>
        public enum CommandCode : byte
        {
            CTRL_FF = 0x0C,
            CTRL_ESC = 0x1B,
            CTRL_FS = 0x1C,
            CTRL_GS = 0x1D
        }

        /// <summary>
        /// チェックボックスの状態（EditInfo の byte 値と比較）
        /// </summary>
        public enum CheckBoxState : byte
        {
            Unchecked = 0,
            Checked = 1
        }
    }
}
