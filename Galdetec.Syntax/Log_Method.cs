/*
 * Records method entry and exit on the console, but only while the static debug flag of
 * Log_ReportsImpl is true. BeginMethod stores a label built from the library, class and method
 * names, and EndMethod prints that stored label, so each end call must follow its own begin call
 * on the same instance. Log_ReportsImpl keeps the Log_Method it was built with and, in debug mode,
 * prints a warning when a different one closes the logging.
 */
using System;

namespace Galdetec.Syntax
{
    /// <summary>
    /// メソッドの開始と終了を記録する。
    /// </summary>
    public interface Log_Method
    {
        void BeginMethod(string name_Library, object caller, string name_Method, Log_Reports log_Reports);
        void EndMethod(Log_Reports log_Reports);
    }

    /// <summary>
    /// デバッグモードのとき、開始と終了をコンソールに書き出す。
    /// </summary>
    public class Log_MethodImpl : Log_Method
    {
        private string fullName_ = "";

        public void BeginMethod(string name_Library, object caller, string name_Method, Log_Reports log_Reports)
        {
            // A string caller is used as the class name itself; null gives an empty name; any
            // other object gives its runtime type name.
            string name_Class = caller as string ?? (null == caller ? "" : caller.GetType().Name);
            fullName_ = name_Library + " " + name_Class + "#" + name_Method;
            if (Log_ReportsImpl.BDebugmode_Static)
            {
                Console.WriteLine("開始 " + fullName_);
            }
        }

        public void EndMethod(Log_Reports log_Reports)
        {
            if (Log_ReportsImpl.BDebugmode_Static)
            {
                Console.WriteLine("終了 " + fullName_);
            }
        }
    }

    /// <summary>
    /// 処理報告。
    /// </summary>
    public interface Log_Reports
    {
    }

    public class Log_ReportsImpl : Log_Reports
    {
        /// <summary>真のとき、メソッドの開始と終了をコンソールに書き出す。</summary>
        public static bool BDebugmode_Static;

        private readonly Log_Method log_Method_;

        public Log_ReportsImpl(Log_Method log_Method)
        {
            log_Method_ = log_Method;
        }

        /// <summary>この報告を開いたメソッドで、記録を閉じる。</summary>
        public void EndLogging(Log_Method log_Method)
        {
            if (BDebugmode_Static && log_Method != log_Method_)
            {
                Console.WriteLine("記録を開いたメソッドと閉じるメソッドが違います。");
            }
        }
    }
}
