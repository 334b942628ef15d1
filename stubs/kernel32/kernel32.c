/* Stand-in for kernel32.dll, which Windows alone has: the four functions that Form1's disk
 * benchmark imports. Mono loads it as libkernel32.so through the dllmap in src/App.config.
 * Mono's FileStream takes only handles that its own file layer opened, so CreateFile and
 * CloseHandle go through System.IO.MonoIO; the mono_* symbols come from the running mono. */
#include <stdint.h>
#include <time.h>
#include <mono/metadata/appdomain.h>
#include <mono/metadata/debug-helpers.h>

/* A monotonic clock in nanoseconds. */
short QueryPerformanceCounter(int64_t *x)
{
	struct timespec now;
	clock_gettime(CLOCK_MONOTONIC, &now);
	*x = now.tv_sec * 1000000000LL + now.tv_nsec;
	return 1;
}

short QueryPerformanceFrequency(int64_t *x)
{
	*x = 1000000000LL;
	return 1;
}

static void *InvokeMonoIO(const char *signature, void **args)
{
	MonoClass *monoio = mono_class_from_name(mono_get_corlib(), "System.IO", "MonoIO");
	MonoMethodDesc *desc = mono_method_desc_new(signature, 1);
	MonoMethod *method = mono_method_desc_search_in_class(desc, monoio);
	mono_method_desc_free(desc);
	return mono_object_unbox(mono_runtime_invoke(method, NULL, args, NULL));
}

/* The creation disposition, share mode and flags have the numbers of FileMode, FileShare and FileOptions. */
intptr_t CreateFile(const char *lpFileName, uint32_t dwDesiredAccess, uint32_t dwShareMode, void *lpSecurityAttributes,
	uint32_t dwCreationDisposition, uint32_t dwFlagsAndAttributes, void *hTemplateFile)
{
	int32_t access = (dwDesiredAccess & 0x80000000 ? 1 : 0) | (dwDesiredAccess & 0x40000000 ? 2 : 0), error;
	void *args[] = { mono_string_new(mono_domain_get(), lpFileName), &dwCreationDisposition, &access,
		&dwShareMode, &dwFlagsAndAttributes, &error };
	return *(intptr_t *)InvokeMonoIO("System.IO.MonoIO:Open(string,System.IO.FileMode,System.IO.FileAccess,"
		"System.IO.FileShare,System.IO.FileOptions,System.IO.MonoIOError&)", args);
}

int CloseHandle(intptr_t hObject)
{
	int32_t error;
	void *args[] = { &hObject, &error };
	return *(uint8_t *)InvokeMonoIO("System.IO.MonoIO:Close(intptr,System.IO.MonoIOError&)", args);
}
