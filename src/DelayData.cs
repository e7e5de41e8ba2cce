namespace LayoutDesigner2_SDK
{
    /// <summary>
    /// 遅延処理
    /// </summary>
    public static class DelayData
    {
        /// <summary>
        /// 時間消費
        /// </summary>
        /// <param name="count">時間消費：ミリ秒</param>
        public static void Delay(int count)
        {
            // Blocks the calling thread for about count milliseconds and only returns once the
            // delay has finished.
            System.Threading.Tasks.Task.Delay(count).Wait();
        }
    }
}
