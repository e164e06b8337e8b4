/* Stand-in for the Windows host (user32, wininet, rasapi32, shell32, shlwapi, winmm, gdi32's
 * CreateRoundRectRgn): only the entry points the program calls, answering as Windows would on a
 * machine with no other window of the program. Online state, phone-book entries and whether a dial
 * succeeds come from the settings file named by WINHOST_SETTINGS (else ~/.winhost). */
#include <ctype.h>
#include <dlfcn.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define MAX_ENTRIES 32
static int online = 1, dial_ok = 1, entry_count = 0;
static char entries[MAX_ENTRIES][257];

static void load_settings(void)
{
    char path[1024], line[256];
    const char *file = getenv("WINHOST_SETTINGS");
    online = 1; dial_ok = 1; entry_count = 0;
    if (!file) {
        snprintf(path, sizeof path, "%s/.winhost", getenv("HOME") ? getenv("HOME") : ".");
        file = path;
    }
    FILE *f = fopen(file, "r");
    if (!f) return;
    while (fgets(line, sizeof line, f)) {
        line[strcspn(line, "\r\n")] = 0;
        if (!strncmp(line, "online=", 7)) online = atoi(line + 7);
        else if (!strncmp(line, "dial=", 5)) dial_ok = atoi(line + 5);
        else if (!strncmp(line, "entry=", 6) && entry_count < MAX_ENTRIES)
            snprintf(entries[entry_count++], 257, "%s", line + 6);
    }
    fclose(f);
}

static int has_entry(const char *name)
{
    for (int i = 0; name && i < entry_count; i++)
        if (!strcmp(entries[i], name)) return 1;
    return 0;
}

/* user32 */
intptr_t SendMessage(intptr_t hwnd, unsigned msg, intptr_t wparam, intptr_t lparam) { return 0; }
intptr_t FindWindow(const char *class_name, const char *title) { return 0; }
int ShowWindow(intptr_t hwnd, int command) { return 0; }
int SetForegroundWindow(intptr_t hwnd) { return hwnd != 0; }
int BringWindowToTop(intptr_t hwnd) { return hwnd != 0; }
int DestroyIcon(intptr_t icon) { return 1; }

/* wininet */
int InternetGetConnectedState(int *flags, int reserved)
{
    load_settings();
    *flags = online ? 0x02 /* LAN */ : 0x20 /* offline */ | (entry_count ? 0x01 /* modem */ : 0);
    return online;
}
int InternetAttemptConnect(unsigned reserved) { load_settings(); return online ? 0 : 668; }
int InternetDial(intptr_t parent, const char *entry, unsigned flags, int *connection, unsigned reserved)
{
    load_settings();
    if (!has_entry(entry) || !dial_ok) return 668; /* ERROR_NO_CONNECTION */
    *connection = 1;
    return 0;
}
int InternetHangUp(int connection, int reserved) { return 0; }
int InternetAutodialHangup(int reserved) { return 1; }

/* rasapi32; strings are 8-bit under Mono (CharSet.Auto) */
struct ras_entry_name { int size; char name[257]; };
struct ras_dial_params { int size; char entry[257], phone[129], callback[129], user[257], password[257], domain[16]; };

unsigned RasEnumEntries(const char *reserved, const char *phonebook, struct ras_entry_name *buffer, int *buffer_size, int *count)
{
    load_settings();
    int need = entry_count * (int)sizeof(struct ras_entry_name);
    *count = entry_count;
    if (*buffer_size < need) { *buffer_size = need; return 603; /* ERROR_BUFFER_TOO_SMALL */ }
    for (int i = 0; i < entry_count; i++) memcpy(buffer[i].name, entries[i], 257);
    return 0;
}
int RasDial(intptr_t extensions, const char *phonebook, struct ras_dial_params *params, int notifier_type, intptr_t notifier, intptr_t *connection)
{
    load_settings();
    if (!has_entry(params->entry) || !dial_ok) return 678; /* ERROR_NO_ANSWER */
    *connection = 1;
    return 0;
}
unsigned RasHangUp(intptr_t connection) { return 0; }

/* shell32: a type name as Windows gives for an extension with no registered program */
/* A function of libgdiplus, the GDI+ that Mono's System.Drawing runs on (already loaded in the process). */
static void *gdiplus(const char *name)
{
    static void *library;
    if (!library) library = dlopen("libgdiplus.so.0", RTLD_LAZY);
    return library ? dlsym(library, name) : NULL;
}

struct shell_file_info { intptr_t icon; int icon_index; unsigned attributes; char display_name[260]; char type_name[80]; };
intptr_t SHGetFileInfo(const char *path, unsigned attributes, struct shell_file_info *info, unsigned size, unsigned flags)
{
    memset(info, 0, sizeof *info);
    const char *base = path ? strrchr(path, '/') : NULL;
    if (path && (!base || strrchr(path, '\\') > base)) base = strrchr(path, '\\');
    base = base ? base + 1 : (path ? path : "");
    snprintf(info->display_name, sizeof info->display_name, "%s", base);
    const char *dot = strrchr(base, '.');
    if (dot && dot[1]) {
        int n = 0;
        for (const char *c = dot + 1; *c && n < 60; c++) info->type_name[n++] = (char)toupper((unsigned char)*c);
        snprintf(info->type_name + n, sizeof info->type_name - n, " File");
    } else snprintf(info->type_name, sizeof info->type_name, "File");
    if (flags & 0x100) { /* SHGFI_ICON: a blank icon (a GDI+ bitmap, as Mono's Icon.FromHandle takes), small with SHGFI_SMALLICON */
        static int (*create)(int, int, int, int, void *, void **), (*to_icon)(void *, void **), (*dispose)(void *);
        void *bitmap = NULL, *icon = NULL;
        int side = (flags & 0x1) ? 16 : 32;
        if (!create) {
            create = (int (*)(int, int, int, int, void *, void **))gdiplus("GdipCreateBitmapFromScan0");
            to_icon = (int (*)(void *, void **))gdiplus("GdipCreateHICONFromBitmap");
            dispose = (int (*)(void *))gdiplus("GdipDisposeImage");
        }
        if (create && create(side, side, 0, 0x26200A, NULL, &bitmap) == 0) { /* PixelFormat32bppARGB */
            to_icon(bitmap, &icon);
            dispose(bitmap);
        }
        info->icon = (intptr_t)icon;
    }
    return 1;
}

/* shlwapi: no program is associated with anything */
unsigned AssocQueryString(int flags, int kind, const char *assoc, const char *extra, char *out, unsigned *out_size)
{
    return 0x80070483u; /* HRESULT_FROM_WIN32(ERROR_NO_ASSOCIATION) */
}

/* winmm: success, without sound */
int PlaySound(const char *sound, intptr_t module, unsigned flags) { return 1; }

/* gdi32: Mono's Region.FromHrgn takes a GDI+ region, so hand back a plain rectangular one */
intptr_t CreateRoundRectRgn(int left, int top, int right, int bottom, int width, int height)
{
    static int (*create)(const float *, void **);
    void *region = NULL;
    if (!create) create = (int (*)(const float *, void **))gdiplus("GdipCreateRegionRect");
    float rect[4] = { (float)left, (float)top, (float)(right - left), (float)(bottom - top) };
    if (create) create(rect, &region);
    return (intptr_t)region;
}
