/* Stand-in for the three kernel32 calls that ProcessUtil makes on Windows (OpenProcess,
   ReadProcessMemory, CloseHandle), so that the reader runs on Linux. .NET loads it for
   DllImport("kernel32.dll") as libkernel32.dll.so from LD_LIBRARY_PATH. The handle is the process
   id, and a read succeeds only when every byte asked for was read, as on Windows. */
#define _GNU_SOURCE
#include <stdint.h>
#include <sys/types.h>
#include <sys/uio.h>

void *OpenProcess(uint32_t desiredAccess, int inheritHandle, uint32_t processId)
{
    return (void *)(uintptr_t)processId;
}

int ReadProcessMemory(void *process, const void *baseAddress, void *buffer, size_t size, size_t *numberOfBytesRead)
{
    struct iovec local = { buffer, size };
    struct iovec remote = { (void *)baseAddress, size };
    ssize_t read = process_vm_readv((pid_t)(uintptr_t)process, &local, 1, &remote, 1, 0);
    if (numberOfBytesRead)
    {
        *numberOfBytesRead = read < 0 ? 0 : (size_t)read;
    }
    return read >= 0 && (size_t)read == size;
}

int CloseHandle(void *handle)
{
    return 1;
}
