/*
 * Starts the designer as a single instance: a named mutex stops a second process, then one
 * optional argument sets the debug language or is stored in EditInfo.arg before MainForm runs.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace LayoutDesigner2_SDK
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // WaitOne(0) returns at once. False means another process holds the mutex, so this one
            // exits silently.
            Mutex mutex = new Mutex(false, "LayoutDesigner2");

            //ミューテックスのシグナルを確認
            if (mutex.WaitOne(0, false) == false)
            {
                // 2重起動に対する警告は出しません
                return;
            }

            // パラメーターのチェックを実施
            GlobalData.EditInfo.arg = null;
            GlobalData.Debug_Language = "";

            if (args.Length == 1)
            {
                if (("ENGLISH") == args[0])
                {
                    GlobalData.Debug_Language = "ENGLISH";
                }
                else if (("JAPANESE") == args[0])
                {
                    GlobalData.Debug_Language = "JAPANESE";
                }
                else
                {
                    GlobalData.EditInfo.arg = args[0];
                }
            }

            Application.Run(new MainForm());
            mutex.ReleaseMutex();
        }
    }
}
