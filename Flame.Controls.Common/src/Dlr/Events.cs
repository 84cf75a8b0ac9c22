/*
 * Event data that ATextInput raises: the newly set language type, the new auto-start flag, and the
 * result of running the text. Each value is set once, in the constructor.
 */
using System;

namespace Flame.Dlr
{
    public class LanguageChangedEventArgs : EventArgs
    {
        public Type Language { get; private set; }

        public LanguageChangedEventArgs(Type language)
        {
            Language = language;
        }
    }

    public class AutoStartChangedEventArgs : EventArgs
    {
        public bool AutoStart { get; private set; }

        public AutoStartChangedEventArgs(bool autoStart)
        {
            AutoStart = autoStart;
        }
    }

    public class CompilerResultEventArgs : EventArgs
    {
        public Result CompilerResult { get; private set; }

        public CompilerResultEventArgs(Result compilerResult)
        {
            CompilerResult = compilerResult;
        }
    }
}
