/*
 * A button that runs one action at a time on a background thread. Start stops any running thread
 * before launching a new one, and clicking the button aborts the running thread.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace Flame.Controls
{
    class ButtonThread : Button
    {
        Thread _thread;

        public ButtonThread()
        {

        }

        public void Start(Action a)
        {
            // Stopping first means the previous thread is not left running when _thread is
            // replaced.
            Stop();
            _thread = new Thread(()=> { a(); });
            _thread.Start();
        }

        public void Stop()
        {
            // Abort is skipped for a thread that was never started or has already finished.
            if (_thread != null && _thread.IsAlive)
            {
                _thread.Abort();
            }
        }

        public void Pause()
        {
        }

        public void Resume()
        {
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            Stop();
        }
    }
}
