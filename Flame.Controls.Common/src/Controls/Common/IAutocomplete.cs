/*
 * Contract for an autocomplete popup: a show attempt, an active flag and a language setter.
 */
using System;

namespace Flame.Controls.Common
{
    public interface IAutocomplete
    {
        void TryShow();
        bool IsActive { get; }
        Type CurrentLanguage { set; }
    }
}
