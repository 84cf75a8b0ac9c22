/*
 * A script cell that adds an Auto flag to the base Script. The flag is read from the header
 * parameters, where a second parameter "a" sets it, and written back by appending ";a". In
 * equality, a null Code or Languages.None matches anything, so only Auto must agree exactly.
 */
using System;
using Flame.Dlr;

namespace Flame.Controls
{
    public class Cell : Script
    {

        public bool Auto { get; set; }

        public Cell(Type language, string code, bool auto) : base(language, code)
        {
            Auto = auto;
        }

        public Cell(ScriptBrute s) : base(s)
        {
            
        }
            

        /// <summary>
        /// Accepts one parameter, or two where the second must be "a"; any other count or value
        /// throws ScriptException.
        /// </summary>
        protected override void fromParameters(string[] parameters)
        {
            Auto = false;
            if (parameters.Length == 2)
            {
                if (parameters[1] != "a")
                    throw new ScriptException();

                Auto = true;
            }
            else if (parameters.Length != 1)
                throw new ScriptException();
        }

        public override ScriptBrute Brute
        {
            get
            {
                var brute = base.Brute;   
                // Appending ";a" mirrors the "a" parameter that fromParameters accepts as Auto.
                brute.Header += Auto ? ";a" : "";
                return brute;
            }
        }
    

        public override bool Equals(object cell)
        {
            if (!(cell is Cell))
                return false;

            return Auto == ((Cell)cell).Auto && (Code == ((Cell)cell).Code || Code == null || ((Cell)cell).Code == null)
                                  && (Language == ((Cell)cell).Language || Language == Languages.None || ((Cell)cell).Language == Languages.None);
        }

        public override int GetHashCode()
        {
            // Only Auto must always match, so only Auto goes into the hash.
            return Auto.GetHashCode();
        }
    }
}
