/*
 * Declares the Windows virtual desktop manager COM interface so managed code can check a top-level
 * window's desktop, read its desktop id or move it; each method returns the HRESULT as an int.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace JaltaVio.OTSClient.Business.VirtualDesktop
{
    /// <summary>
    /// ComImport with this Guid binds to the native interface, so method order must match its
    /// vtable.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("a5cd92ff-29be-454c-8d04-d82879fb3f1b")]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public interface IVirtualDesktopManager
    {
        /// <summary>
        /// PreserveSig returns failure codes instead of throwing, so callers must check the result.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int IsWindowOnCurrentVirtualDesktop(
            [In] IntPtr TopLevelWindow,
            [Out] out int OnCurrentDesktop);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetWindowDesktopId(
            [In] IntPtr TopLevelWindow,
            [Out] out Guid CurrentDesktop);

        /// <summary>
        /// LPStruct passes the Guid as a pointer, as the native method expects.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int MoveWindowToDesktop(
            [In] IntPtr TopLevelWindow,
            [In, MarshalAs(UnmanagedType.LPStruct)] Guid CurrentDesktop);
    }
}
