/*
 * A stand-in for the one kernel32.dll entry point that the model reaches on every start under
 * Mono: IsWow64Process (BNCModelInitialization.SetWindowsOSTypeAndBonjourSetupFile). BNCModel.dll.config maps only
 * this entry point here for Mono. Built by build.sh into libkernel32stub.so.
 *
 * IsWow64Process reports whether a process is a 32-bit process running on a 64-bit system.
 * The model only asks about its own process, so this answers for the calling process: the
 * handle is not used. Returns nonzero on success, as the Windows call does.
 */
#include <string.h>
#include <sys/utsname.h>

int IsWow64Process(void *hProcess, int *wow64)
{
    struct utsname system;

    (void)hProcess;
    if (uname(&system) != 0)
    {
        return 0;
    }

    *wow64 = sizeof(void *) == 4 && strstr(system.machine, "64") != NULL;
    return 1;
}
