/*
 * Adapts an AutoIt interpreter, reached over TCP, to IExecutable. ClearScope must run before
 * Execute, because ClearScope creates the socket connection that Execute sends each text through.
 * Calling ClearScope again closes the old connection and opens a fresh one, and it ignores its
 * parameters. Assemblies are reported as not loaded, variables are rejected, and no intellisense
 * is offered.
 */
using System.Collections.Generic;
using System.Linq;
using Flame.Reflection;

namespace Flame.Dlr
{
    class AutoITExec : IExecutable, System.IDisposable
    {
        private Flame.Socket.AutoItSocket _socket;
        private string _exePath;
        private string _hostName;
        private int _port;
        public AutoITExec(string exePath, string hostName = "127.0.0.1", int port = 8000)
        {
            _exePath = exePath;
            _hostName = hostName;
            _port = port;
        }


        private List<string> _script = new List<string>();
        public void ClearScope(ScopeParameters scopeParameters)
        {
            if (_socket != null)
                _socket.Close();
            _socket = new Socket.AutoItSocket(_exePath, _hostName, _port);
        }

        public Result Execute(string text)
        {
            _script.Add(text);
            return new Result {Data = _socket.Execute(text)};
        }

        public ResultAssembly AddAssembly(AssemblyWrapper res)
        {
            // Loaded is false with no exception, so callers see the assembly declined rather than
            // failed.
            return new ResultAssembly{Loaded = false, Exception = null, Language = GetType()};
        }

        public void AddVariable(Variable variable)
        {
            throw new System.NotSupportedException();
        }

        public  void Dispose()
        {
            if (_socket != null)
                _socket.Close();
        }

        public IIntellisense Intellisense
        {
            get { return null; }
        }
    }
}
