/*
 * Stand-in for the Windows kernel's named events (kernel32.dll CreateEvent and SetEvent), which Mono
 * lacks. Each event name is one named POSIX semaphore, "/<name>", so another process can wait on it
 * with sem_open and sem_wait. An event is either set or not: SetEvent posts only when the count is 0.
 * Brimeto.GNSSDirect.dll.config maps kernel32.dll to this library where the OS isn't Windows.
 */
#include <fcntl.h>
#include <semaphore.h>
#include <stdio.h>

void *CreateEvent(void *attributes, int manualReset, int initialState, const char *name)
{
    char semaphoreName[256];
    snprintf(semaphoreName, sizeof semaphoreName, "/%s", name);
    sem_t *semaphore = sem_open(semaphoreName, O_CREAT, 0600, initialState ? 1 : 0);
    return semaphore == SEM_FAILED ? NULL : semaphore;
}

int SetEvent(void *event)
{
    int count = 0;
    if (event == NULL || sem_getvalue((sem_t *)event, &count) != 0)
        return 0;
    return count > 0 || sem_post((sem_t *)event) == 0;
}
