/*
 * Stand-in for user32.dll, the Windows desktop, which these machines lack.
 * Built into libuser32.so, which Mono loads for HotKey's DllImport("user32.dll").
 * It keeps Windows' rules for RegisterHotKey and UnregisterHotKey: a key combination
 * (modifiers and key) is held by one registration at a time, and unregistering a
 * window and id that hold none fails. Nothing is sent to a window: there is none.
 */
#include <errno.h>
#include <pthread.h>

#define MAX_HOTKEYS 256
#define ERROR_HOTKEY_ALREADY_REGISTERED 1409
#define ERROR_HOTKEY_NOT_REGISTERED 1419

struct hotkey { void *hwnd; int id; unsigned int modifiers; unsigned int vk; int used; };

static struct hotkey hotkeys[MAX_HOTKEYS];
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

int RegisterHotKey(void *hwnd, int id, unsigned int modifiers, unsigned int vk)
{
    int i, free_slot = -1;
    pthread_mutex_lock(&lock);
    for (i = 0; i < MAX_HOTKEYS; i++) {
        if (!hotkeys[i].used) {
            if (free_slot < 0) free_slot = i;
        } else if (hotkeys[i].modifiers == modifiers && hotkeys[i].vk == vk) {
            pthread_mutex_unlock(&lock);
            errno = ERROR_HOTKEY_ALREADY_REGISTERED;
            return 0;
        }
    }
    if (free_slot < 0) {
        pthread_mutex_unlock(&lock);
        errno = ENOMEM;
        return 0;
    }
    hotkeys[free_slot] = (struct hotkey){ hwnd, id, modifiers, vk, 1 };
    pthread_mutex_unlock(&lock);
    return 1;
}

int UnregisterHotKey(void *hwnd, int id)
{
    int i;
    pthread_mutex_lock(&lock);
    for (i = 0; i < MAX_HOTKEYS; i++) {
        if (hotkeys[i].used && hotkeys[i].hwnd == hwnd && hotkeys[i].id == id) {
            hotkeys[i].used = 0;
            pthread_mutex_unlock(&lock);
            return 1;
        }
    }
    pthread_mutex_unlock(&lock);
    errno = ERROR_HOTKEY_NOT_REGISTERED;
    return 0;
}
