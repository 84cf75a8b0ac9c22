/*
 * Completion support that resolves a type from text and returns matches for partial input.
 */
using System;

namespace Flame.Reflection
{
    public interface IIntellisense
    {
        Type GetType(string value);
        IntellisenseResult GetMatchResults(string text);
    }
}
