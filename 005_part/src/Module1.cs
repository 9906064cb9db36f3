/*
 * Manages a linked list of ASIO driver records held in native memory, plus the module's startup
 * and shutdown bookkeeping. The driver functions read fixed byte offsets: a drivers object keeps
 * the list head at offset 0, the entry count at 4 and the current driver index at 12, and each
 * record keeps its id, CLSID, path, name, open instance and next link. Lookups by id go through
 * FindDriver, and the list functions report 0 for success or -5001, -5002 or -5003 for failure.
 * The startup side counts initializations in the shared counter bd, stores each stage's failure
 * text in a GCHandle-backed root before the stage runs, and on unload or cleanup runs the exit
 * callbacks plus a final step once that counter reaches zero. Lock helpers keep a reference count,
 * and the atexit helpers point fresh unmanaged tables at encoded pointers.
 */
using System;
using System.Runtime.InteropServices;

	internal partial class Module1
	{
		/// <summary>
		/// The attribute keeps each of these statics at one address that does not move, so native
		/// pointers taken to them stay valid; initialized and uninitialized are used as 0/1 flags,
		/// the latter flipped atomically in DomainUnload.
		/// </summary>
		[System.Runtime.CompilerServices.FixedAddressValueType]
		internal static int initialized = 0;

		[System.Runtime.CompilerServices.FixedAddressValueType]
		internal static int uninitialized;

		[System.Runtime.CompilerServices.FixedAddressValueType]
		internal static bool isDefaultDomain;

		[System.Runtime.CompilerServices.FixedAddressValueType]
		internal static b.Progress.State vtablesProgress;

		[System.Runtime.CompilerServices.FixedAddressValueType]
		internal static b.Progress.State nativeProgress;

		[System.Runtime.CompilerServices.FixedAddressValueType]
		internal static b.Progress.State perProcessProgress;

		[System.Runtime.CompilerServices.FixedAddressValueType]
		internal static b.Progress.State perAppDomainProgress;

		[System.Runtime.CompilerServices.FixedAddressValueType]
		internal static uint __exit_list_size_app_domain;

		/// <summary>
		/// Begin and end of the per-app-domain exit table; both hold values produced by
		/// _encode_pointer, and begin equal to end means no entries have been added yet.
		/// </summary>
		[System.Runtime.CompilerServices.FixedAddressValueType]
		internal unsafe static delegate*<void>* __onexitbegin_app_domain;

		[System.Runtime.CompilerServices.FixedAddressValueType]
		internal unsafe static delegate*<void>* __onexitend_app_domain;

		/// <summary>
		/// Raw GCHandle value for the shared lock object; null means no handle, in which case
		/// GetLockHandle returns null.
		/// </summary>
		[System.Runtime.CompilerServices.FixedAddressValueType]
		internal unsafe static void* lockHandle;

		/// <summary>
		/// Number of references added by AddLockReference and not yet dropped by ReleaseLock;
		/// reaching zero in ReleaseLock triggers du.
		/// </summary>
		[System.Runtime.CompilerServices.FixedAddressValueType]
		internal static int lockCount;

		/// <summary>
		/// The registry and string imports here are the ANSI variants, so their string arguments
		/// are byte strings (sbyte*) rather than UTF-16.
		/// </summary>
		[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true), System.Security.SuppressUnmanagedCodeSecurity]
		public unsafe static extern sbyte* strcpy(sbyte* p0, sbyte* p1);

		[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true), System.Security.SuppressUnmanagedCodeSecurity]
		public unsafe static extern void* @new(uint p0);

		[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true), System.Security.SuppressUnmanagedCodeSecurity]
		public unsafe static extern void delete(void* p0);

		[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true), System.Security.SuppressUnmanagedCodeSecurity]
		public unsafe static extern int strcmp(sbyte* p0, sbyte* p1);

		[DllImport("ADVAPI32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, SetLastError = true), System.Security.SuppressUnmanagedCodeSecurity]
		public unsafe static extern int RegCloseKey(HKEY__* p0);

		[DllImport("ADVAPI32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, SetLastError = true), System.Security.SuppressUnmanagedCodeSecurity]
		public unsafe static extern int RegEnumKeyA(HKEY__* p0, uint p1, sbyte* p2, uint p3);

		[DllImport("ADVAPI32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, SetLastError = true), System.Security.SuppressUnmanagedCodeSecurity]
		public unsafe static extern int RegOpenKeyA(HKEY__* p0, sbyte* p1, HKEY__** p2);

		[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, SetLastError = true), System.Security.SuppressUnmanagedCodeSecurity]
		public unsafe static extern int MultiByteToWideChar(uint p0, uint p1, sbyte* p2, int p3, char* p4, int p5);

		[DllImport("ADVAPI32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, SetLastError = true), System.Security.SuppressUnmanagedCodeSecurity]
		public unsafe static extern int RegOpenKeyExA(HKEY__* p0, sbyte* p1, uint p2, uint p3, HKEY__** p4);

		[DllImport("ole32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, SetLastError = true), System.Security.SuppressUnmanagedCodeSecurity]
		public unsafe static extern int CoInitialize(void* p0);

		[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true), System.Security.SuppressUnmanagedCodeSecurity]
		public unsafe static extern void* memset(void* p0, int p1, uint p2);

		[DllImport("ADVAPI32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, SetLastError = true), System.Security.SuppressUnmanagedCodeSecurity]
		public unsafe static extern int RegQueryValueExA(HKEY__* p0, sbyte* p1, uint* p2, uint* p3, byte* p4, uint* p5);

		[DllImport("USER32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, SetLastError = true), System.Security.SuppressUnmanagedCodeSecurity]
		public unsafe static extern uint CharLowerBuffA(sbyte* p0, uint p1);

		[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true), System.Security.SuppressUnmanagedCodeSecurity]
		public unsafe static extern uint strlen(sbyte* p0);

		[DllImport("ole32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, SetLastError = true), System.Security.SuppressUnmanagedCodeSecurity]
		public unsafe static extern int CLSIDFromString(char* p0, _GUID* p1);

		[DllImport("ole32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, SetLastError = true), System.Security.SuppressUnmanagedCodeSecurity]
		public static extern void CoUninitialize();

		[DllImport("ole32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, SetLastError = true), System.Security.SuppressUnmanagedCodeSecurity]
		public unsafe static extern int CoCreateInstance(_GUID* p0, IUnknown* p1, uint p2, _GUID* p3, void** p4);

		[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, SetLastError = true), System.Security.SuppressUnmanagedCodeSecurity]
		public unsafe static extern int OpenFile(sbyte* p0, _OFSTRUCT* p1, uint p2);

		[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true), System.Security.SuppressUnmanagedCodeSecurity]
		public unsafe static extern void* memcpy(void* p0, void* p1, uint p2);

		[DllImport("msvcrt.dll", PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true), System.Security.SuppressUnmanagedCodeSecurity]
		public unsafe static extern void* _getFiberPtrId();

		[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, SetLastError = true), System.Security.SuppressUnmanagedCodeSecurity]
		public static extern void Sleep(uint p0);

		[DllImport("_None_", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true), System.Security.SuppressUnmanagedCodeSecurity]
		public static extern void _amsg_exit(int p0);

		[DllImport("_None_", PreserveSig = true, CallingConvention = CallingConvention.Cdecl, ExactSpelling = true, SetLastError = true), System.Security.SuppressUnmanagedCodeSecurity]
		public static extern void __security_init_cookie();

		[DllImport("_None_", CallingConvention = CallingConvention.Cdecl, SetLastError = true), System.Security.SuppressUnmanagedCodeSecurity]
		public static extern void eb(string p0, System.Exception p1);

		[DllImport("_None_", CallingConvention = CallingConvention.Cdecl, SetLastError = true), System.Security.SuppressUnmanagedCodeSecurity]
		public static extern void eb(string p0);

		[DllImport("_None_", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true), System.Security.SuppressUnmanagedCodeSecurity]
		public static extern void ec();

		[DllImport("_None_", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true), System.Security.SuppressUnmanagedCodeSecurity]
		public static extern void ed(System.Exception p0, System.Exception p1);

		[DllImport("_None_", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true), System.Security.SuppressUnmanagedCodeSecurity]
		public static extern void ee(EventHandler p0);

		[DllImport("_None_", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true), System.Security.SuppressUnmanagedCodeSecurity]
		public static extern void _cexit();

		[DllImport("_None_", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true), System.Security.SuppressUnmanagedCodeSecurity]
		public unsafe static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

		[DllImport("_None_", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true), System.Security.SuppressUnmanagedCodeSecurity]
		public unsafe static extern void* _encode_pointer(void* p0);

		[DllImport("_None_", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true), System.Security.SuppressUnmanagedCodeSecurity]
		public unsafe static extern void* _decode_pointer(void* p0);

		[DllImport("_None_", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true), System.Security.SuppressUnmanagedCodeSecurity]
		public unsafe static extern void* _encoded_null();

		/// <summary>
		/// Clears the current driver only when theAsioDriver is set, then always clears
		/// theAsioDriver and returns 0, so calling it twice is harmless.
		/// </summary>
		internal unsafe static int ASIOExit()
		{
			if (theAsioDriver != null)
			{
				AsioDriversRemoveCurrentDriver(asioDrivers);
			}
			theAsioDriver = null;
			int result = 0;
			return result;
		}

		internal unsafe static void AsioDriversDestruct(AsioDrivers* drivers)
		{
			AsioDriverListDestruct((AsioDriverList*)drivers);
		}

		/// <summary>
		/// The index at offset 12 is negative when no driver is current; in that case the name
		/// buffer is set to an empty string and false is returned. Otherwise the name is fetched
		/// into a 32-byte buffer, which the caller must provide.
		/// </summary>
		internal unsafe static bool AsioDriversGetCurrentDriverName(AsioDrivers* drivers, sbyte* name)
		{
			bool result;
			if (*(int*)((long)drivers + 12L) >= 0)
			{
				if (AsioDriverListGetName((AsioDriverList*)drivers, *(int*)((long)drivers + 12L), name, 32) == 0)
				{
					result = true;
				}
				else
				{
					result = false;
				}
			}
			else
			{
				*name = 0;
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Each names[i] must point to a 32-byte buffer, and the loop index is passed as the driver
		/// id. Example: with 5 drivers and maxDrivers 3, ids 0 to 2 are filled and 3 is returned;
		/// with 2 drivers and maxDrivers 3, ids 0 and 1 are filled and 2 is returned. A failed
		/// lookup for one id is ignored, and that buffer is left unchanged.
		/// </summary>
		internal unsafe static int AsioDriversGetDriverNames(AsioDrivers* drivers, sbyte** names, int maxDrivers)
		{
			int num = 0;
			while (num < AsioDriverListCount((AsioDriverList*)drivers) && num < maxDrivers)
			{
				AsioDriverListGetName((AsioDriverList*)((long)drivers), num, names[num], 32);
				num++;
			}
			int count;
			if (AsioDriverListCount((AsioDriverList*)drivers) < maxDrivers)
			{
				count = AsioDriverListCount((AsioDriverList*)drivers);
			}
			else
			{
				count = maxDrivers;
			}
			int result = count;
			return result;
		}

		internal unsafe static void AsioDriversRemoveCurrentDriver(AsioDrivers* drivers)
		{
			// Setting -1 afterwards, even when nothing was current, leaves the drivers object in
			// the no-current-driver state that GetCurrentDriverName checks for.
			if (*(int*)((long)drivers + 12L) != -1)
			{
				ce((AsioDriverList*)drivers, *(int*)((long)drivers + 12L));
			}
			*(int*)((long)drivers + 12L) = -1;
		}

		/// <summary>
		/// Walks the singly linked records from the given head, comparing the int at offset 0 with
		/// driverId and following the next pointer at offset 664. Returns the first match, or null
		/// when the chain ends; a null head returns null straight away.
		/// </summary>
		internal unsafe static asiodrvstruct* FindDriver(int driverId, asiodrvstruct* driver)
		{
			asiodrvstruct* result;
			while (driver != null)
			{
				if (*(int*)((long)driver + 0L) == driverId)
				{
					result = driver;
					return result;
				}
				driver = *(asiodrvstruct**)((long)driver + 664L);
			}
			result = (asiodrvstruct*)0;
			return result;
		}

		internal unsafe static void AsioDriverListDestruct(AsioDriverList* driverList)
		{
			// Teardown runs only when the count at offset 4 is nonzero: the head record goes to bx
			// and COM is uninitialized. An empty list skips both, including CoUninitialize.
			if (*(int*)((long)driverList + 4L) != 0)
			{
				bx(*(asiodrvstruct**)driverList);
				CoUninitialize();
			}
		}

		internal unsafe static int AsioDriverListCount(AsioDriverList* driverList)
		{
			int count = *(int*)((long)driverList + 4L);
			int result = count;
			return result;
		}

		/// <summary>
		/// The int at offset 660 of a record marks whether it is open: zero lets CoCreateInstance
		/// run with the record's 16-byte GUID at offset 4 passed as both class id and interface id.
		/// On success the instance's low 32 bits are stored there, so a second open returns -5002.
		/// A failed CoCreateInstance returns its own HRESULT, an unknown id returns -5003 and a
		/// null out pointer returns -5001.
		/// </summary>
		internal unsafe static int AsioDriverListOpenDriver(AsioDriverList* driverList, int driverId, void** driverInstance)
		{
			asiodrvstruct* ptr = (asiodrvstruct*)0;
			int num;
			int result;
			if (driverInstance == null)
			{
				result = -5001;
			}
			else
			{
				ptr = FindDriver(driverId, *(asiodrvstruct**)driverList);
				if (ptr != null)
				{
					if (*(int*)((long)ptr + 660L) == 0)
					{
						num = CoCreateInstance((_GUID*)((long)ptr + 4L), (IUnknown*)0, 1u, (_GUID*)((long)ptr + 4L), driverInstance);
						if (num == 0)
						{
							*(int*)((long)ptr + 660L) = *(int*)driverInstance;
							result = 0;
							return result;
						}
					}
					else
					{
						num = -5002;
					}
				}
				else
				{
					num = -5003;
				}
				result = num;
			}
			return result;
		}

		internal unsafe static int AsioDriverListGetName(AsioDriverList* driverList, int driverId, sbyte* name, int size)
		{
			asiodrvstruct* ptr = (asiodrvstruct*)0;
			int num;
			if (name == null)
			{
				num = -5001;
			}
			else
			{
				ptr = FindDriver(driverId, *(asiodrvstruct**)driverList);
				if (ptr != null)
				{
					// The name at offset 532 is copied whole only when its length is less than
					// size, leaving room for the terminator; otherwise it is cut short and marked
					// with an ellipsis. Example with size 32 and a 40-character name: 28 bytes are
					// copied, bytes 28 to 30 become '.', and byte 31 becomes the terminator.
					if (strlen((sbyte*)((long)ptr + 532L)) < (long)size)
					{
						strcpy(name, (sbyte*)((long)ptr + 532L));
					}
					else
					{
						memcpy((void*)name, (void*)((long)ptr + 532L), (uint)(size - 4));
						*(sbyte*)((long)name + (long)(size - 4)) = 46;
						*(sbyte*)((long)name + (long)(size - 3)) = 46;
						*(sbyte*)((long)name + (long)(size - 2)) = 46;
						*(sbyte*)((long)name + (long)(size - 1)) = 0;
					}
					num = 0;
				}
				else
				{
					num = -5003;
				}
			}
			return num;
		}

		internal unsafe static int AsioDriverListGetPath(AsioDriverList* driverList, int driverId, sbyte* path, int size)
		{
			int num;
			asiodrvstruct* ptr;
			if (path == null)
			{
				num = -5001;
			}
			else
			{
				ptr = FindDriver(driverId, *(asiodrvstruct**)driverList);
				if (ptr != null)
				{
					// Unlike GetName, a path at offset 20 that does not fit is not truncated: the
					// buffer is emptied and -5001 is returned.
					if (strlen((sbyte*)((long)ptr + 20L)) < (long)size)
					{
						strcpy(path, (sbyte*)((long)ptr + 20L));
						num = 0;
					}
					else
					{
						*path = 0;
						num = -5001;
					}
				}
				else
				{
					num = -5003;
				}
			}
			return num;
		}

		internal unsafe static int AsioDriverListGetClsid(AsioDriverList* driverList, int driverId, _GUID* clsid)
		{
			int num;
			asiodrvstruct* ptr;
			if (clsid == null)
			{
				num = -5001;
			}
			else
			{
				ptr = FindDriver(driverId, *(asiodrvstruct**)driverList);
				if (ptr != null)
				{
					// Copies the 16-byte GUID stored at offset 4 of the record, the same bytes
					// OpenDriver hands to CoCreateInstance.
					memcpy((void*)clsid, (void*)((long)ptr + 4L), 16u);
					num = 0;
				}
				else
				{
					num = -5003;
				}
			}
			return num;
		}

		internal unsafe static int AsioDriversGetCurrentDriverIndex(AsioDrivers* drivers)
		{
			int index = *(int*)((long)drivers + 12L);
			int result = index;
			return result;
		}

		/// <summary>
		/// Bit 0 of flags decides whether the memory is also released through delete after
		/// destruction; either way the original pointer is returned, so the caller must not use it
		/// when that bit was set.
		/// </summary>
		internal unsafe static void* AsioDriversDelete(AsioDrivers* drivers, uint flags)
		{
			AsioDriversDestruct(drivers);
			if ((flags & 1u) != 0u)
			{
				delete(drivers);
			}
			void* result = drivers;
			return result;
		}

		internal static bool NativeInitializationNeeded()
		{
			bool result;
			// Returns false only when __native_dllmain_reason is 0 or 1 and
			// __native_vcclrit_reason is still uint.MaxValue. Example: dllmain reason 1 with
			// vcclrit reason MaxValue gives false; dllmain reason MaxValue, or any vcclrit reason
			// other than MaxValue, gives true.
			if (__native_dllmain_reason == uint.MaxValue || __native_vcclrit_reason != uint.MaxValue || (__native_dllmain_reason != 1u && __native_dllmain_reason != 0u))
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}

		internal unsafe static int NoOpCallback(void* cookie)
		{
			GC.KeepAlive(2147483647);
			return 0;
		}

		internal static bool ManagedInitializationNeeded()
		{
			bool result;
			// Initialization is needed either when cm() holds and ba is not set, or when cn()
			// holds, bc is not set and native startup has been returned to __uninitialized, which
			// NativeExitCallback does.
			if ((cm() && !ba) || (cn() && !bc && __native_startup_state == __enative_startup_state.__uninitialized))
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// These reset helpers return their fields to the values they have before any startup stage
		/// runs.
		/// </summary>
		internal static void ResetInitialized()
		{
			initialized = 0;
		}

		internal static void ResetUninitialized()
		{
			uninitialized = 0;
		}

		internal static void ResetIsDefaultDomain()
		{
			isDefaultDomain = false;
		}

		internal static void ResetVtablesProgress()
		{
			vtablesProgress = b.Progress.State.NotStarted;
		}

		internal static void ResetNativeProgress()
		{
			nativeProgress = b.Progress.State.NotStarted;
		}

		internal static void ResetPerProcessProgress()
		{
			perProcessProgress = b.Progress.State.NotStarted;
		}

		internal static void ResetPerAppDomainProgress()
		{
			perAppDomainProgress = b.Progress.State.NotStarted;
		}

		internal unsafe static void InitializeDefaultAppDomain(b.LanguageSupport* support)
		{
			// The message is stored before cp runs, so if cp throws, Initialize's catch reads this
			// text through GcRootGet and reports it.
			GcRootAssign((n*)support, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
			cp();
		}

		[System.Diagnostics.DebuggerStepThrough]
		internal unsafe static void RegisterUnloadHandler(b.LanguageSupport* support)
		{
			GcRootAssign((n*)support, "The C++ module failed to load during registration for the unload events.\n");
			// The unload message is stored before DomainUnload is handed to ee, so a failure
			// during registration is reported with it.
			ee(new EventHandler(DomainUnload));
		}

		internal static void ProcessAppExit()
		{
			_app_exit_callback();
		}

		internal unsafe static int NativeExitCallback(void* cookie)
		{
			// Runs the exit callbacks first and clears ba. _cexit runs only if bg was set, and
			// only then is native startup returned to __uninitialized, so
			// ManagedInitializationNeeded can report true again once bc is also cleared.
			_exit_callback();
			ba = false;
			if (bg)
			{
				_cexit();
				__native_startup_state = __enative_startup_state.__uninitialized;
				bg = false;
			}
			bc = false;
			return 0;
		}

		[System.Runtime.ConstrainedExecution.PrePrepareMethod]
		[System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
		internal static void DomainUnload(object source, EventArgs arguments)
		{
			// Does nothing until initialized is nonzero. The atomic exchange lets only the first
			// caller through, so repeated or concurrent unload events run the exit callbacks once.
			// The decrement result is taken before the callbacks, and dg runs only when that call
			// brought bd to zero.
			if (initialized != 0 && System.Threading.Interlocked.Exchange(ref uninitialized, 1) == 0)
			{
				bool flag = System.Threading.Interlocked.Decrement(ref bd) == 0;
				_app_exit_callback();
				if (flag)
				{
					dg();
				}
			}
		}

		[System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
		[System.Diagnostics.DebuggerStepThrough]
		internal unsafe static void Cleanup(b.LanguageSupport* support, Exception innerException)
		{
			// Undoes the increment made in Initialize and runs the app exit callbacks; dg runs
			// only for the call that brings bd to zero. Any exception from these steps goes to ed
			// together with the exception that caused the cleanup.
			try
			{
				bool flag = System.Threading.Interlocked.Decrement(ref bd) == 0;
				ProcessAppExit();
				if (flag)
				{
					dg();
				}
			}
			catch (Exception exception)
			{
				ed(innerException, (Exception)exception);
			}
		}

		[System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
		[System.Diagnostics.DebuggerStepThrough]
		internal unsafe static void Initialize(b.LanguageSupport* support)
		{
			bool flag = false;
			System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
				// Records the generic failure text first so that eb has a message even if dd fails
				// before any stage stores its own.
				GcRootAssign((n*)support, "The C++ module failed to load.\n");
				System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
				// The increment sits in the finally of an empty try so it is not interrupted
				// partway: bd and flag change together, and Cleanup decrements only when this
				// increment really happened.
				try
				{
				}
				finally
				{
					System.Threading.Interlocked.Increment(ref bd);
					flag = true;
				}
				dd(support);
			}
			catch (Exception exception)
			{
				// Cleanup runs only if bd was incremented; eb then receives whatever text was last
				// stored in the root, which may come from a later stage rather than the generic
				// message.
				if (flag)
				{
					Cleanup(support, exception);
				}
				eb(GcRootGet((n*)support), (Exception)exception);
			}
		}

		internal unsafe static b.LanguageSupport* LanguageSupportConstruct(b.LanguageSupport* support)
		{
			// The root must be constructed before any GcRootAssign or GcRootGet call and
			// destructed once afterwards.
			GcRootConstruct((n*)support);
			return support;
		}

		internal unsafe static void LanguageSupportDestruct(b.LanguageSupport* support)
		{
			GcRootDestruct((n*)support);
		}

		[System.Diagnostics.DebuggerStepThrough]
		internal unsafe static n* GcRootConstruct(n* root)
		{
			// Allocates a normal handle with no target yet and keeps its value as a 32-bit int in
			// the first four bytes of the root, where Destruct, Assign and Get read it back.
			IntPtr intPtr = (IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
			*(int*)root = (int)intPtr.ToPointer();
			return root;
		}

		[System.Diagnostics.DebuggerStepThrough]
		internal unsafe static void GcRootDestruct(n* root)
		{
			// Rebuilds the handle from the stored int, frees it and writes 0, so the root no
			// longer refers to a live handle.
			IntPtr value = new IntPtr(*(int*)((long)root + 0L));
			System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)value;
			handle.Free();
			*(int*)root = 0;
		}

		[System.Diagnostics.DebuggerStepThrough]
		internal unsafe static n* GcRootAssign(n* root, string text)
		{
			IntPtr value = new IntPtr(*(int*)((long)root + 0L));
			System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)value;
			// Replacing the target drops the previous text; the root itself is returned so calls
			// can be chained.
			handle.Target = text;
			return root;
		}

		internal unsafe static string GcRootGet(n* root)
		{
			IntPtr value = new IntPtr(*(int*)((long)root + 0L));
			System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)value;
			// Gives null when no text has been assigned since construction, because the handle
			// starts with a null target.
			return (string)handle.Target;
		}

		[System.Diagnostics.DebuggerStepThrough]
		internal unsafe static System.ValueType GetLockHandle()
		{
			if (lockHandle != null)
			{
				IntPtr value = new IntPtr(lockHandle);
				// Boxes the GCHandle rebuilt from the stored raw value; callers receive null when
				// lockHandle is null.
				return (System.ValueType)System.Runtime.InteropServices.GCHandle.FromIntPtr(value);
			}
			return null;
		}

	    [System.Diagnostics.DebuggerStepThrough]
		internal static bool LockExists()
		{
			bool result;
			if (dt() == null)
			{
				result = false;
			}
			else
			{
				result = true;
			}
			return result;
		}

		[System.Diagnostics.DebuggerStepThrough]
		internal unsafe static void AddLockReference()
		{
			// When no lock exists yet, a new object is created, lockHandle is cleared and the
			// object is passed to ds, with the count restarted at zero before this call's
			// reference is added. Example: first call leaves lockCount 1, a second call leaves 2.
			bool flag = LockExists();
			if (!flag)
			{
				object lockObject = new object();
				lockHandle = null;
				ds(lockObject);
				lockCount = 0;
			}
			lockCount++;
		}

		[System.Diagnostics.DebuggerStepThrough]
		internal static bool EnterLock()
		{
			// Always adds a reference, then reports whether the lock exists afterwards; a false
			// result still leaves lockCount raised.
			AddLockReference();
			bool result = LockExists();
			return result;
		}

		[System.Diagnostics.DebuggerStepThrough]
		internal static void ReleaseLock()
		{
			// Example: with lockCount 1 the count drops to 0 and du runs; with 2 it drops to 1 and
			// nothing else happens.
			int num = lockCount - 1;
			lockCount = num;
			if (num == 0)
			{
				du();
			}
		}

		[System.Diagnostics.DebuggerStepThrough]
		internal unsafe static int _initatexit_m()
		{
			// The table is set up only when EnterLock reports a lock; then 128 bytes are allocated
			// and stored encoded in bl and bm, with bk set to 32. Returns 1 in that case and 0
			// otherwise.
			bool flag = true;
			int result = 0;
			bool flag2 = EnterLock();
			bool flag3 = flag2 == flag;
			if (flag3)
			{
				IntPtr intPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(128);
				bl = (delegate*<void>*)_encode_pointer(intPtr.ToPointer());
				bm = bl;
				bk = 32u;
				result = 1;
			}
			return result;
		}

		[System.Diagnostics.DebuggerStepThrough]
		internal unsafe static int _initatexit_app_domain()
		{
			bool flag = true;
			bool flag2 = EnterLock();
			bool flag3 = flag2 == flag;
			if (flag3)
			{
				// Same setup as _initatexit_m, but for the per-app-domain table fields, and it
				// returns 1 even when EnterLock reports no lock and nothing is allocated.
				IntPtr intPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(128);
				__onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(intPtr.ToPointer());
				__onexitend_app_domain = __onexitbegin_app_domain;
				__exit_list_size_app_domain = 32u;
			}
			int result = 1;
			return result;
		}

		[System.Diagnostics.DebuggerStepThrough]
		internal static System.ModuleHandle GetThisModuleHandle()
		{
			// Uses the module that defines b.ThisModule, so method tokens are resolved against
			// this assembly module.
			Type typeFromHandle = typeof(b.ThisModule);
			return typeFromHandle.Module.ModuleHandle;
		}

		[System.Diagnostics.DebuggerStepThrough]
		internal unsafe static delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
		{
			// The pointer argument's value is taken as a metadata method token, resolved within
			// this module, and the method's native entry point is returned as a function pointer.
			System.RuntimeMethodHandle handle = GetThisModuleHandle().ResolveMethodHandle((int)(void*)methodToken);
			return (delegate*<void*>)handle.GetFunctionPointer().ToPointer();
		}
	}
