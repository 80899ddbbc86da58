/*
 * Exposes the device description that IDevice requires: each instance runs
 * RuleComparator.Initialize when it is constructed, and both properties are computed on every read
 * rather than stored.
 */
using BELVORO.Data.Interfaces;
using System;
using System.Runtime.CompilerServices;
using BELVORO.Descriptors;
using BELVORO.Roles;

namespace BELVORO.Database;

internal class MapperSpecificationEntry : IDevice
{
    internal static bool InstantiateListener()
    {
        return true;
    }

    internal static bool IncludeListener()
    {
        return false;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public MapperSpecificationEntry()
    {
        RuleComparator.Initialize();
    }

    public string SystemInfo
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => Environment.OSVersion.ToString();
    }

    /// <summary>
    /// Each read calls RequestComparator.SetIssuer with the constant 67_668 and returns its string
    /// unchanged.
    /// </summary>
    public string NetmanAddress
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => RequestComparator.SetIssuer(67_668);
    }
}
