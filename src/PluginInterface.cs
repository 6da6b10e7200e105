/*
 * Wraps functions of the native PluginNative library: encrypting and decrypting strings and
 * fetching database credential strings, each called with a version number. The public methods copy
 * managed strings into unmanaged memory as ANSI, call the native function, and read the returned
 * pointer back as an ANSI string. Encrypt and Decrypt pass keyVersionNumber, the credential
 * getters pass dbVersionNumber, and ShutdownPlugin forwards to the native Shutdown.
 */
using System;
using UnityEngine;
using System.Runtime.InteropServices;

public class PluginInterface {
	
	[DllImport ("PluginNative")]
	private static extern void Shutdown ();	
	
	[DllImport ("PluginNative")]
	private static extern System.IntPtr Encrypt (System.IntPtr text, int versionNumber );		
	
	[DllImport ("PluginNative")]
	private static extern System.IntPtr Decrypt (System.IntPtr text, int versionNumber );
	
	[DllImport ("PluginNative")]
	private static extern System.IntPtr GetMatchmakerDBKeyNative(int versionNumber);
	
	[DllImport ("PluginNative")]
	private static extern System.IntPtr GetMatchmakerDBPassNative(int versionNumber);
	
	[DllImport ("PluginNative")]
	private static extern System.IntPtr GetPlayerstatsDBKeyNative(int versionNumber);
	
	[DllImport ("PluginNative")]
	private static extern System.IntPtr GetPlayerstatsDBPassNative(int versionNumber);	
	
	/// <summary>
	/// Both versions start at 1 and are passed unchanged to every native call.
	/// </summary>
	private static int keyVersionNumber = 1;
	private static int dbVersionNumber = 1;
	
	public static string Encrypt( string value)
	{
		// The string is converted to the system's ANSI code page, so characters it can't represent
		// may not survive.
		IntPtr ptr = Marshal.StringToHGlobalAnsi( value );
		// The result is read up to the first null byte; a null pointer from native code yields a
		// null string.
		string strPtr = Marshal.PtrToStringAnsi( Encrypt ( ptr, keyVersionNumber ) );
		return strPtr;
	}
	
	public static string Decrypt( string value)
	{
		IntPtr ptr = Marshal.StringToHGlobalAnsi( value );
		string strPtr = Marshal.PtrToStringAnsi( Decrypt ( ptr, keyVersionNumber ) );
		return strPtr;
	}
	
	public static string GetMatchmakerDBKey()
	{
		// The empty default is overwritten at once, so the result is whatever the native getter
		// returns.
		string toRet = string.Empty;
		toRet = Marshal.PtrToStringAnsi( GetMatchmakerDBKeyNative(dbVersionNumber) );
		return toRet;	
	}
	
	public static string GetMatchmakerDBPass()
	{
		string toRet = string.Empty;
		toRet = Marshal.PtrToStringAnsi( GetMatchmakerDBPassNative(dbVersionNumber) );
		return toRet;
	}
	
	public static string GetPlayerStatsDBKey()
	{
		string toRet = string.Empty;
		toRet = Marshal.PtrToStringAnsi( GetPlayerstatsDBKeyNative(dbVersionNumber) );
		return toRet;	
	}
	
	public static string GetPlayerStatsDBPass()
	{
		string toRet = string.Empty;
		toRet = Marshal.PtrToStringAnsi( GetPlayerstatsDBPassNative(dbVersionNumber) );
		return toRet;	
	}
	
	public static void ShutdownPlugin(){
		Shutdown ();
	}
}
