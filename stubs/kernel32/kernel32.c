/* Stand-in for the Windows kernel32.dll calls with which Setup (176) learns the processor and the Windows product
   type (GetNativeSystemInfo, GetVersionEx), and OutputDebugString, with which update_database (178) logs; this
   machine has no Windows. Built as libkernel32.so beside Setup.exe and update_database.exe, where Mono looks for
   "kernel32.dll". The debug output goes to standard error. The processor is this machine's, the version numbers the
   running kernel's, and the product type none of Windows' (workstation 1, server 3): 0. */
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <sys/utsname.h>

typedef struct
{
    uint16_t wProcessorArchitecture, wReserved;
    uint32_t dwPageSize;
    void *lpMinimumApplicationAddress, *lpMaximumApplicationAddress;
    uintptr_t dwActiveProcessorMask;
    uint32_t dwNumberOfProcessors, dwProcessorType, dwAllocationGranularity;
    uint16_t wProcessorLevel, wProcessorRevision;
} SYSTEM_INFO;

typedef struct
{
    int32_t dwOSVersionInfoSize, dwMajorVersion, dwMinorVersion, dwBuildNumber, dwPlatformId;
    char szCSDVersion[128];
    int16_t wServicePackMajor, wServicePackMinor, wSuiteMask;
    uint8_t wProductType, wReserved;
} OSVERSIONINFOEX;

/* PROCESSOR_ARCHITECTURE_AMD64 9, _INTEL 0, _IA64 6, _UNKNOWN 0xFFFF */
void GetNativeSystemInfo(SYSTEM_INFO *info)
{
    struct utsname name;
    memset(info, 0, sizeof *info);
    uname(&name);
    if (strcmp(name.machine, "x86_64") == 0)
        info->wProcessorArchitecture = 9;
    else if (name.machine[0] == 'i' && strcmp(name.machine + 2, "86") == 0)
        info->wProcessorArchitecture = 0;
    else if (strcmp(name.machine, "ia64") == 0)
        info->wProcessorArchitecture = 6;
    else
        info->wProcessorArchitecture = 0xFFFF;
}

int GetVersionEx(OSVERSIONINFOEX *info)
{
    struct utsname name;
    int32_t size = info->dwOSVersionInfoSize;
    memset(info, 0, sizeof *info);
    info->dwOSVersionInfoSize = size;
    uname(&name);
    sscanf(name.release, "%d.%d.%d", &info->dwMajorVersion, &info->dwMinorVersion, &info->dwBuildNumber);
    return 1;
}

void OutputDebugString(const char *message)
{
    fprintf(stderr, "%s\n", message);
}
