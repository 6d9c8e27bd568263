/*
 * Stand-in for the user32.dll and kernel32.dll calls that Mono lacks on this machine, mapped in the
 * client's App.config with <dllmap ... os="!windows">. There is no global hotkey, keyboard or
 * clipboard-message service here: hotkeys are kept in a table (a combination taken by another
 * registration is refused, as Windows refuses it), and the key and message calls do nothing.
 * LoadLibrary, GetProcAddress and FreeLibrary go over dlopen, dlsym and dlclose, the handle being
 * dlopen's own pointer.
 */
#include <dlfcn.h>
#include <stdint.h>
#include <pthread.h>

#define MAX_HOTKEYS 64

typedef struct { void *hwnd; int id; int modifiers; int vk; int used; } hotkey_t;

static hotkey_t hotkeys[MAX_HOTKEYS];
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

int SendMessage(void *hwnd, int msg, intptr_t wparam, intptr_t lparam)
{
    return 0;
}

int RegisterHotKey(void *hwnd, int id, int modifiers, int vk)
{
    int i, free_slot = -1, result = 0;
    pthread_mutex_lock(&lock);
    for (i = 0; i < MAX_HOTKEYS; i++) {
        if (hotkeys[i].used && hotkeys[i].modifiers == modifiers && hotkeys[i].vk == vk) {
            free_slot = -2;
            break;
        }
        if (!hotkeys[i].used && free_slot == -1)
            free_slot = i;
    }
    if (free_slot >= 0) {
        hotkeys[free_slot] = (hotkey_t){ hwnd, id, modifiers, vk, 1 };
        result = 1;
    }
    pthread_mutex_unlock(&lock);
    return result;
}

int UnregisterHotKey(void *hwnd, int id)
{
    int i, result = 0;
    pthread_mutex_lock(&lock);
    for (i = 0; i < MAX_HOTKEYS; i++) {
        if (hotkeys[i].used && hotkeys[i].hwnd == hwnd && hotkeys[i].id == id) {
            hotkeys[i].used = 0;
            result = 1;
        }
    }
    pthread_mutex_unlock(&lock);
    return result;
}

short GetAsyncKeyState(int vk)
{
    return 0;
}

void keybd_event(unsigned char vk, unsigned char scan, unsigned int flags, uintptr_t extra)
{
}

intptr_t AddClipboardFormatListener(void *hwnd)
{
    return 1;
}

void *LoadLibrary(const char *path)
{
    return dlopen(path, RTLD_NOW | RTLD_LOCAL);
}

void *GetProcAddress(void *module, const char *name)
{
    return module == NULL ? NULL : dlsym(module, name);
}

int FreeLibrary(void *module)
{
    return module != NULL && dlclose(module) == 0;
}
