/*
 * Stand-in for the few Windows API functions that agentui.exe calls (kernel32, shell32, user32),
 * mapped for agentui.exe under Mono by the dllmap entries in its config.
 *
 * Named pipes are Mono's Unix sockets $TMPDIR/CoreFxPipe_<name>; WaitNamedPipe fails at once when
 * there is none. A named event is a FIFO $TMPDIR/<name> (backslashes as underscores) that the
 * waiting process made and reads from: OpenEvent fails when the FIFO is missing or nobody reads
 * it, SetEvent writes a line to it. The icon functions find no icon, so the caller falls back to
 * its own.
 */
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

static void temp_path(char *path, size_t size, const char *prefix, const char *name)
{
    const char *tmp = getenv("TMPDIR");
    int n = snprintf(path, size, "%s/%s", tmp && *tmp ? tmp : "/tmp", prefix);
    for (char *p = path + n; *name && p < path + size - 1; ++name, ++p) {
        *p = *name == '\\' ? '_' : *name;
        p[1] = 0;
    }
}

int WaitNamedPipe(const char *name, uint32_t timeout_ms)
{
    const char *prefix = "\\\\.\\pipe\\";
    char path[4096];
    struct stat st;
    if (strncmp(name, prefix, strlen(prefix)) == 0) {
        name += strlen(prefix);
    }
    temp_path(path, sizeof path, "CoreFxPipe_", name);
    /* A listening socket takes connections at once, so only a missing pipe fails, with no wait. */
    return stat(path, &st) == 0 && S_ISSOCK(st.st_mode);
}

void *OpenEvent(uint32_t access, int inherit, const char *name)
{
    char path[4096];
    temp_path(path, sizeof path, "", name);
    int fd = open(path, O_WRONLY | O_NONBLOCK);
    return fd < 0 ? NULL : (void *)(intptr_t)(fd + 1);
}

int SetEvent(void *handle)
{
    return write((int)(intptr_t)handle - 1, "set\n", 4) == 4;
}

int CloseHandle(void *handle)
{
    return close((int)(intptr_t)handle - 1) == 0;
}

int SHGetStockIconInfo(int siid, uint32_t flags, void *info)
{
    return (int)0x80004005; /* E_FAIL */
}

uint32_t ExtractIconEx(const char *file, int index, void **large, void **small, uint32_t count)
{
    return 0;
}

int DestroyIcon(void *icon)
{
    return 1;
}
