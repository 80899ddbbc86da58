/*
 * Attribute that holds three boolean flags and one string, each read and written through its own
 * pair of non-inlined methods. It can be applied several times to assemblies, types, members,
 * parameters and delegates, is not inherited, and is visible to COM.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace BELVORO.Serialization
{
    [AttributeUsage(
        AttributeTargets.Assembly |
        AttributeTargets.Class |
        AttributeTargets.Struct |
        AttributeTargets.Enum |
        AttributeTargets.Method |
        AttributeTargets.Property |
        AttributeTargets.Field |
        AttributeTargets.Event |
        AttributeTargets.Interface |
        AttributeTargets.Parameter |
        AttributeTargets.Delegate,
        AllowMultiple = true,
        Inherited = false)]
    [ComVisible(true)]
    sealed class GetterPublisher : Attribute
    {
        /// <summary>
        /// Read by CancelDecorator and set by CustomizeDecorator; false until set.
        /// </summary>
        bool _ParamsPublisher;
        /// <summary>
        /// Read by StopDecorator and set by StartDecorator.
        /// </summary>
        bool accountPublisher;
        /// <summary>
        /// Read by MoveDecorator and set by WriteDecorator.
        /// </summary>
        bool m_BasePublisher;
        /// <summary>
        /// Read by CreateDecorator and set by ChangeDecorator; null until set.
        /// </summary>
        string m_InterpreterPublisher;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CancelDecorator() => _ParamsPublisher;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CustomizeDecorator(bool e) => _ParamsPublisher = e;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool StopDecorator() => accountPublisher;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void StartDecorator(bool e) => accountPublisher = e;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string CreateDecorator() => m_InterpreterPublisher;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ChangeDecorator(string e) => m_InterpreterPublisher = e;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool MoveDecorator() => m_BasePublisher;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteDecorator(bool e) => m_BasePublisher = e;


        /// <summary>
        /// Always returns true, while SelectIndexer always returns false.
        /// </summary>
        internal static bool CallIndexer() => true;

        internal static bool SelectIndexer() => false;

    }
}
