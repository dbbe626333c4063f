/*
 * An attribute holding one URL string, taken from the constructor argument and exposed through the
 * settable Url property.
 */
using System;
using System.Runtime.CompilerServices;

namespace PelneZa.Enums
{
    public class UrlAttribute : Attribute
    {
        public string Url { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public UrlAttribute(string url) => this.Url = url;
    }
}
