/*
 * An attribute holding one text remark, set from the constructor argument and readable or
 * replaceable through the Remark property.
 */
using System;
using System.Runtime.CompilerServices;

namespace PelneZa.Enums
{
    public class RemarkAttribute : Attribute
    {
        public string Remark { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RemarkAttribute(string remark) => this.Remark = remark;
    }
}
