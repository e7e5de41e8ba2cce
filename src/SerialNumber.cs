namespace LayoutDesigner2_SDK
{
    /// <summary>
    /// 通番の文字列化
    /// </summary>
    public static class SerialNumber
    {
        /// <summary>
        /// The number written with the serial format: "000000" gives six digits with leading
        /// zeros, and an empty format gives the plain digits.
        /// </summary>
        public static string SerialString(int serial, string format)
        {
            if (format == null || format == "")
            {
                return serial.ToString();
            }
            return serial.ToString(format);
        }
    }
}
