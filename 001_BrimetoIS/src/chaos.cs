/*
 * Declares interop enums and sequential, 4-byte-packed ANSI structures for exchanging data with
 * native code. Fixed-length strings are embedded inline as ByValTStr with a terminating null. Each
 * field order and size must match the native layout exactly.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;

public enum VLS_FILE_TYPE
{
	VLS_LSERVRC = 0,
	VLS_LSERVRCCNF
	}

public enum VLS_ERR_FILE
{
	VLS_NULL = 0,
	VLS_STDOUT = 1,
	VLS_STDERR = 2
}

public enum VLS_LOC_UPD_STAT
{
	VLS_LOCAL_UPD_ENABLE = 0,
	VLS_LOCAL_UPD_DISABLE = 1
}

/// <summary>
/// Five inline 64-byte strings come first, then thirteen 4-byte fields, so Marshal.SizeOf gives 5 ×
/// 64 + 13 × 4 = 372 bytes. Each string holds at most 63 characters plus the null.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Ansi)]
public struct VLSqueuedClientInfo
{
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public string user_name;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public string host_name;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public string x_display_name;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public string shared_id_name;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public string group_name;
	public uint host_id;
	public int server_start_time;
	public int server_end_time;
	public uint qkey_id;
	public int num_units;
	public int num_resvd_default;
	public int num_resvd_native;
	public int wait_time;
	public int hold_time;
	public int priority_num;
	public int absPosition;
	public int grpPosition;
	public int availabilityTime;
}

/// <summary>
/// The two shorts share the first 4 bytes, then come 4 + 64 + 4 + 4 + 8 + 4 + 4 bytes, for 96 bytes
/// in total. pool_name holds at most 7 characters.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Ansi)]
public struct VLSdiscoverInfo
{
	public short protocol;
	public short isRedundant;
	public int num_clients;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public string ip_address;
	public int num_units_available;
	public int is_served;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
	public string pool_name;
	public int reserved1;
	public int reserved2;
}


/// <summary>
/// Three uints take 12 bytes and the 30-byte string brings the total to 42, which Pack 4 pads to 44
/// bytes. ChallengeData holds at most 29 characters.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Ansi)]
public struct CHALLENGE
{
public uint ulReserved;
  public uint ulChallengedSecret;
  public uint ulChallengeSize;
  [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 30)]
  public string ChallengeData;
};

/// <summary>
/// One uint plus a 16-byte inline string gives 20 bytes, so ResponseData holds at most 15
/// characters.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Ansi)]
public struct CHALLENGERESPONSE
{
	public uint ulResponseSize;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
	public string ResponseData;
};

/// <summary>
/// One uint plus five 32-byte strings gives 164 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Ansi)]
public struct LS_LIBVERSION
{
	public uint ulInfoCode;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
	public string szVersion;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
	public string szProtocol;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
	public string szPlatform;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
	public string szLocale;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
	public string szUnused2;
};

/// <summary>
/// Five ints make 20 bytes with no padding.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Ansi)]
public struct VLSqueuePreference
{
	public int wait_time;
	public int hold_time;
	public int priority_numl;
	public int absPosition;
	public int grpPosition;
}

/// <summary>
/// The 25-byte cpu_id ends at offset 305, so unused2 is aligned to 308 and the struct is 312 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Ansi)]
public struct VLSmachineID
{
	public uint id_prom;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public string ip_addr;
	public uint disk_id;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public string host_name;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public string ethernet;
	public uint nw_ipx;
	public uint nw_serial;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public string portserv_addr;
	public uint custom;
	public uint reserved;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 25)]
	public string cpu_id;
	public uint unused2;
}

/// <summary>
/// Four 64-byte strings and ten 4-byte fields are laid out without padding, giving 356 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Ansi)]
public struct VLSClientInfo
{
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public string user_name;
	public uint host_id;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public string group;
	public int start_time;
	public int hold_time;
	public int end_time;
	public int key_id;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public string host_name;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public string x_display_name;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public string shared_id_name;
	public int q_wait_time;
	public int is_holding;
	public int is_sharing;
	public int is_commuted;
}
