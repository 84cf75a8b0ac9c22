using System;
using System.IO;
using System.Text;

namespace Flame.Dlr
{
    /// <summary>
    /// Use for Stream redirection
    /// </summary>
    public class StreamOutput : MemoryStream
    {
        public class StreamOutputEventArg : EventArgs
        {
            public string Output { get; set; }
        }

        // Stream Event
        public event EventHandler<StreamOutputEventArg> OnOutput;

        // Overrides Write method
        // Launch an event foreach call
        public override void Write(byte[] buffer, int offset, int count)
        {
            // Nothing is stored in the underlying stream; with no subscriber the bytes are lost.
            if (OnOutput != null)
            {
                // Each write is decoded by itself, so a UTF-8 character split across two writes
                // becomes replacement characters.
                OnOutput(this, new StreamOutputEventArg() { Output = Encoding.UTF8.GetString(buffer, offset, count) });
            }
        }
    }
}
