/*
 * Creates editor inputs of a type chosen at run time, passing the stored Manager as the only
 * constructor argument. The type needs a public constructor that accepts it and must derive from
 * ATextInput, or the cast throws.
 */
using System;
using Flame.Controls.Common;
using Flame.Dlr;

namespace Flame.Controls
{
    public class TextInputCreator
    {
        private Type _itextinputResolverType;
        public Manager Manager { get; private set; }

        public TextInputCreator( Type itextinputResolverType, Manager compilersManager)
        {
            _itextinputResolverType = itextinputResolverType;
            Manager = compilersManager;
        }
        public ATextInput CreateATextInput()
        {
            return (ATextInput) Activator.CreateInstance(_itextinputResolverType, Manager);
        }
    }
}
