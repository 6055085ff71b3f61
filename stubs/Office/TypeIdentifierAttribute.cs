// interop ファイル (002, 004) の [TypeIdentifier] の受け皿。
// これらは実行ファイルに埋め込まれた型 (NoPIA) から起こしたもので、
// System.Runtime.InteropServices.TypeIdentifier のままライブラリにすると、参照側のコンパイラが
// 埋め込み型として扱い使えない (CS1748)。同じ名前空間にあるこの属性が先に解決され、普通の型になる。
using System;

namespace Microsoft.Office.Interop.Excel
{
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Delegate)]
    internal sealed class TypeIdentifierAttribute : Attribute
    {
    }
}

namespace Microsoft.Office.Interop.Word
{
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Delegate)]
    internal sealed class TypeIdentifierAttribute : Attribute
    {
        public TypeIdentifierAttribute()
        {
        }

        /// <summary>
        /// Arguments are dropped; the system attribute keeps Scope and Identifier.
        /// </summary>
        public TypeIdentifierAttribute(string scope, string identifier)
        {
        }
    }
}

namespace Microsoft.Office.Interop.InfoPath
{
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Delegate)]
    internal sealed class TypeIdentifierAttribute : Attribute
    {
    }
}
