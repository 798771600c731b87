/*
 * Exposes a node object from a COM server as a late-bound IDispatch interface, so each member is
 * reached by its DispId. Members marked PreserveSig return the zReturnCode status directly instead
 * of raising exceptions.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace femap
{
	[Guid("43752AF6-E669-11D4-9441-001083FFF11C")]
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface INode
	{
		/// <summary>
		/// Typed as object so the value travels as a VARIANT; the getter and setter share DispId
		/// 10011 because they are one dispatch property.
		/// </summary>
		[DispId(10011)]
		object xyz
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10011)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10011)]
			set;
		}

		/// <summary>
		/// The entID and xyz results arrive as VARIANT objects that the caller must cast.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(20000)]
		zReturnCode GetCoordArray([In] int setID, out int numNode, [MarshalAs(UnmanagedType.Struct)] out object entID, [MarshalAs(UnmanagedType.Struct)] out object xyz);

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(20005)]
		zReturnCode Put([In] int entID);

		[DispId(29004)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		zReturnCode Get([In] int nID);

		/// <summary>
		/// Returns a plain int, not a zReturnCode status.
		/// </summary>
		[DispId(29016)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		int NextEmptyID();
	}
}
