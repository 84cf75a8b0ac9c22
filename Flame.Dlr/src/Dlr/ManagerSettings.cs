/*
 * Holds two lists of types, one for executables and one for compilers. The parameterless
 * constructor starts both lists empty, while the other constructor keeps references to the lists
 * it is passed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Hosting;

namespace Flame.Dlr
{
    public class ManagerSettings
    {
        public List<Type> ExecsType { get; private set; }
        public List<Type> CompilersType { get; private set; }
        public ManagerSettings(List<Type> execsType, List<Type> compilersType)
        {
            ExecsType = execsType;
            CompilersType = compilersType;
        }
        public ManagerSettings()
        {
            ExecsType = new List<Type>();
            CompilersType = new List<Type>();
        } 
    }
}
