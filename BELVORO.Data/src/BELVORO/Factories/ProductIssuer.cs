/*
 * Defines an attribute that may be stacked on assemblies, types, members and parameters, each
 * instance holding three boolean settings and one string, read and written through paired methods.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace BELVORO.Factories
{
	/// <summary>
	/// Inherited = false keeps instances on a base class from showing on derived classes, and
	/// AllowMultiple permits several per target.
	/// </summary>
	[AttributeUsage(AttributeTargets.Delegate | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Assembly, AllowMultiple = true, Inherited = false)]
	[ComVisible(true)]
	internal sealed class ProductIssuer : Attribute
	{
		private bool m_TokenIssuer;

		private bool _ServiceIssuer;

		private bool _ObserverIssuer;

		/// <summary>
		/// Stays null until ManageIssuer sets it, just as the three flags stay false until their
		/// setters run.
		/// </summary>
		private string _BridgeIssuer;

		/// <summary>
		/// Pairs: FillIssuer/ForgotIssuer for m_TokenIssuer, RegisterIssuer/LoginIssuer for
		/// _ServiceIssuer, RemoveIssuer/ManageIssuer for _BridgeIssuer, IncludeIssuer/DefineIssuer
		/// for _ObserverIssuer.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public bool FillIssuer()
		{
			return this.m_TokenIssuer;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public void ForgotIssuer(bool c)
		{
			this.m_TokenIssuer = c;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public bool RegisterIssuer()
		{
			return this._ServiceIssuer;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public void LoginIssuer(bool c)
		{
			this._ServiceIssuer = c;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public string RemoveIssuer()
		{
			return this._BridgeIssuer;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public void ManageIssuer(string c)
		{
			this._BridgeIssuer = c;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public bool IncludeIssuer()
		{
			return this._ObserverIssuer;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public void DefineIssuer(bool c)
		{
			this._ObserverIssuer = c;
		}

		/// <summary>
		/// Returns a constant true, independent of any instance.
		/// </summary>
		internal static bool RestartModel()
		{
			return true;
		}

		internal static bool AddModel()
		{
			return false;
		}
	}
}
