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
            Stop();
            // The thread is created but never started here, so only a later Start call on it would
            // run the action.
            _thread = new Thread(()=> { a(); });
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
