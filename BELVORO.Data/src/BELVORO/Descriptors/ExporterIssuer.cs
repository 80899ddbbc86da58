/*
 * Internal class holding a private static flag, with an empty static Initialize method and an
 * empty constructor.
 */
using System.Runtime.CompilerServices;

namespace BELVORO.Descriptors
{
	internal class ExporterIssuer
	{
		private static bool factoryIssuer;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Initialize()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ExporterIssuer()
		{
		}
	}
}
