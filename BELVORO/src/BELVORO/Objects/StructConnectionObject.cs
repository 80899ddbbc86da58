/*
 * Defines a sealed attribute that holds three bool flags and one string, each read and written by
 * its own get and set method, plus two static methods returning constant true and false.
 */
using System;
using System.Runtime.InteropServices;

namespace BELVORO.Objects;

/// <summary>
/// AllowMultiple lets one target carry several of these attributes, and Inherited = false keeps
/// derived members from picking them up.
/// </summary>
[AttributeUsage(
    AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct |
    AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property |
    AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface |
    AttributeTargets.Parameter | AttributeTargets.Delegate, Inherited = false,
    AllowMultiple = true)]
[ComVisible(true)]
internal sealed class StructConnectionObject : Attribute
    {
        private bool instanceComparator;
        private bool producerComparator;
        private bool m_DispatcherComparator;
        /// <summary>
        /// Stays null until RateAttribute is called; the bool fields default to false.
        /// </summary>
        private string m_ServerComparator;

        /// <summary>
        /// These are methods, not properties, and the fields are private, so attribute syntax
        /// cannot set these values with named arguments.
        /// </summary>
        public bool AddAttribute()
        {
            return instanceComparator;
        }
        public void VerifyAttribute(bool e)
        {
            instanceComparator = e;
        }
        public bool CancelAttribute()
        {
            return producerComparator;
        }
        public void RunAttribute(bool e)
        {
            producerComparator = e;
        }
        public string UpdateAttribute()
        {
            return m_ServerComparator;
        }
        public void RateAttribute(string e)
        {
            m_ServerComparator = e;
        }
        /// <summary>
        /// Returns the flag that DestroyAttribute writes.
        /// </summary>
        public bool VisitAttribute()
        {
            return m_DispatcherComparator;
        }
        public void DestroyAttribute(bool e)
        {
            m_DispatcherComparator = e;
        }

        /// <summary>
        /// Both static rules return constants and read no state.
        /// </summary>
        internal static bool SelectRule()
        {
            return true;
        }
        internal static bool DeleteRule()
        {
            return false;
        }
    }
