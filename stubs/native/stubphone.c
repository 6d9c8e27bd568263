/*
 * StubPhone: a stand-in telephony device in the legacy connector ABI that CTIPluginLegacy binds,
 * built as plugins/StubPhone.dll beside the client. There is no telephony device on this machine:
 * its devices come from STUBPHONE_DEVICES (a comma list, "201" when unset), and incoming calls are
 * lines appended to the file named by STUBPHONE_CALLS: "<caller> [<ddi>]" rings its first device,
 * "answer" asks for the screenpop when that licence was granted. Strings from the client arrive as
 * UTF-16; strings written into the client's buffers are UTF-8, as Mono's PtrToStringAuto reads them.
 */
#include <pthread.h>
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

typedef void (*callback_t)(void);

#define TEXT_SIZE 1024
#define SETTINGS_SIZE 8192
#define MAX_DEVICES 16

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_mutex_t event_lock = PTHREAD_MUTEX_INITIALIZER;

static callback_t on_call_info_changed, on_new_log_line, on_perform_screenpop, on_show_balloon,
    on_state_changed, on_user_settings_changed;

static int plugin_id, language_id, active, licence_click_to_dial, licence_screenpop;
static char devices[MAX_DEVICES][64];
static int device_count;
static char user_settings[SETTINGS_SIZE], client_settings[SETTINGS_SIZE], custom_settings[SETTINGS_SIZE];
static char product[TEXT_SIZE], security_token[TEXT_SIZE], client_info[TEXT_SIZE], username[TEXT_SIZE];
static char log_line[TEXT_SIZE], balloon_header[TEXT_SIZE], balloon_body[TEXT_SIZE];
static unsigned int balloon_flags;
static char call_lookup[TEXT_SIZE], call_cli[TEXT_SIZE], call_ddi[TEXT_SIZE], call_device[TEXT_SIZE];

static pthread_t calls_thread;
static volatile int calls_running;

/* UTF-16 from the client into UTF-8. */
static void from_client(char *out, size_t size, const uint16_t *in)
{
    size_t n = 0;
    if (in != NULL) {
        for (; *in != 0; in++) {
            uint32_t c = *in;
            if (c >= 0xD800 && c < 0xDC00 && in[1] >= 0xDC00 && in[1] < 0xE000) {
                c = 0x10000 + ((c - 0xD800) << 10) + (in[1] - 0xDC00);
                in++;
            }
            char buf[4];
            size_t len;
            if (c < 0x80) { buf[0] = (char)c; len = 1; }
            else if (c < 0x800) { buf[0] = (char)(0xC0 | (c >> 6)); buf[1] = (char)(0x80 | (c & 0x3F)); len = 2; }
            else if (c < 0x10000) { buf[0] = (char)(0xE0 | (c >> 12)); buf[1] = (char)(0x80 | ((c >> 6) & 0x3F)); buf[2] = (char)(0x80 | (c & 0x3F)); len = 3; }
            else { buf[0] = (char)(0xF0 | (c >> 18)); buf[1] = (char)(0x80 | ((c >> 12) & 0x3F)); buf[2] = (char)(0x80 | ((c >> 6) & 0x3F)); buf[3] = (char)(0x80 | (c & 0x3F)); len = 4; }
            if (n + len >= size)
                break;
            memcpy(out + n, buf, len);
            n += len;
        }
    }
    out[n] = 0;
}

/* A UTF-8 string into the client's buffer of aSize units. */
static void to_client(char *buffer, int size, const char *value)
{
    pthread_mutex_lock(&lock);
    snprintf(buffer, (size_t)size, "%s", value);
    pthread_mutex_unlock(&lock);
}

static void copy_locked(char *target, size_t size, const char *value)
{
    pthread_mutex_lock(&lock);
    snprintf(target, size, "%s", value);
    pthread_mutex_unlock(&lock);
}

static void fire(callback_t callback)
{
    if (callback != NULL)
        callback();
}

/* The client reads the line (and the balloon and call info below) inside the callback. */
static void log_text(const char *format, ...)
{
    va_list args;
    pthread_mutex_lock(&event_lock);
    va_start(args, format);
    pthread_mutex_lock(&lock);
    vsnprintf(log_line, sizeof log_line, format, args);
    pthread_mutex_unlock(&lock);
    va_end(args);
    fire(on_new_log_line);
    pthread_mutex_unlock(&event_lock);
}

static void show_balloon(unsigned int flags, const char *header, const char *body)
{
    pthread_mutex_lock(&event_lock);
    copy_locked(balloon_header, sizeof balloon_header, header);
    copy_locked(balloon_body, sizeof balloon_body, body);
    balloon_flags = flags;
    fire(on_show_balloon);
    pthread_mutex_unlock(&event_lock);
}

static void call_info(const char *lookup, const char *cli, const char *ddi, const char *device)
{
    pthread_mutex_lock(&event_lock);
    copy_locked(call_lookup, sizeof call_lookup, lookup);
    copy_locked(call_cli, sizeof call_cli, cli);
    copy_locked(call_ddi, sizeof call_ddi, ddi);
    copy_locked(call_device, sizeof call_device, device);
    fire(on_call_info_changed);
    pthread_mutex_unlock(&event_lock);
}

static void read_devices(void)
{
    const char *list = getenv("STUBPHONE_DEVICES");
    char copy[1024], *save = NULL, *item;
    snprintf(copy, sizeof copy, "%s", (list != NULL && *list != 0) ? list : "201");
    device_count = 0;
    for (item = strtok_r(copy, ",", &save); item != NULL && device_count < MAX_DEVICES; item = strtok_r(NULL, ",", &save)) {
        while (*item == ' ')
            item++;
        if (*item != 0)
            snprintf(devices[device_count++], sizeof devices[0], "%s", item);
    }
}

static void handle_call_line(char *line)
{
    char caller[TEXT_SIZE] = "", ddi[TEXT_SIZE] = "";
    line[strcspn(line, "\r\n")] = 0;
    if (sscanf(line, "%1023s %1023s", caller, ddi) < 1 || !active)
        return;
    if (strcmp(caller, "answer") == 0) {
        if (licence_screenpop) {
            log_text("Call answered, screenpop");
            fire(on_perform_screenpop);
        } else {
            log_text("Call answered, screenpop is not licensed");
        }
        return;
    }
    log_text("Incoming call from %s on %s", caller, devices[0]);
    call_info(caller, caller, ddi, devices[0]);
}

/* Reads the lines appended to STUBPHONE_CALLS while the plugin runs. */
static void *read_calls(void *unused)
{
    const char *path = getenv("STUBPHONE_CALLS");
    long offset = -1;
    char line[TEXT_SIZE];
    while (calls_running) {
        FILE *file = path != NULL ? fopen(path, "r") : NULL;
        if (file != NULL) {
            fseek(file, 0, SEEK_END);
            long end = ftell(file);
            if (offset < 0 || end < offset)
                offset = end;
            fseek(file, offset, SEEK_SET);
            while (fgets(line, sizeof line, file) != NULL && strchr(line, '\n') != NULL) {
                offset = ftell(file);
                handle_call_line(line);
            }
            fclose(file);
        } else if (offset < 0) {
            offset = 0;
        }
        usleep(200000);
    }
    return unused;
}

void GetName(char *buffer, int size) { to_client(buffer, size, "StubPhone"); }
void GetDescription(char *buffer, int size) { to_client(buffer, size, "Stand-in telephony device"); }
unsigned int GetMajorVersion(void) { return 1; }
unsigned int GetMinorVersion(void) { return 0; }
unsigned int GetConnectionState(void) { return active ? 0 : 1; }
int GetDeviceCount(void) { return device_count; }

void GetDeviceId(char *buffer, int size, int index)
{
    to_client(buffer, size, (index >= 0 && index < device_count) ? devices[index] : "");
}

void GetNumberName(char *buffer, int size, const uint16_t *number)
{
    char text[TEXT_SIZE], name[TEXT_SIZE] = "";
    int i;
    from_client(text, sizeof text, number);
    for (i = 0; i < device_count; i++)
        if (strcmp(text, devices[i]) == 0)
            snprintf(name, sizeof name, "StubPhone extension %s", text);
    to_client(buffer, size, name);
}

void GetCurrentLogLine(char *buffer, int size) { to_client(buffer, size, log_line); }
void GetBalloonHeader(char *buffer, int size) { to_client(buffer, size, balloon_header); }
void GetBalloonBody(char *buffer, int size) { to_client(buffer, size, balloon_body); }
unsigned int GetBalloonFlags(void) { return balloon_flags; }
void GetCallInfoLookupNumber(char *buffer, int size) { to_client(buffer, size, call_lookup); }
void GetCallInfoCli(char *buffer, int size) { to_client(buffer, size, call_cli); }
void GetCallInfoDdi(char *buffer, int size) { to_client(buffer, size, call_ddi); }
void GetCallInfoDevice(char *buffer, int size) { to_client(buffer, size, call_device); }
void GetCallInfoCallRecordingId(char *buffer, int size) { to_client(buffer, size, ""); }
void GetUserSettings(char *buffer, int size) { to_client(buffer, size, user_settings); }

void RegisterCallInfoChangedCallback(callback_t callback) { on_call_info_changed = callback; }
void RegisterNewLogLineCallback(callback_t callback) { on_new_log_line = callback; }
void RegisterPerformScreenpopCallback(callback_t callback) { on_perform_screenpop = callback; }
void RegisterShowBalloonCallback(callback_t callback) { on_show_balloon = callback; }
void RegisterStateChangedCallback(callback_t callback) { on_state_changed = callback; }
void RegisterUserSettingsChangedCallback(callback_t callback) { on_user_settings_changed = callback; }

void PluginStart(void)
{
    read_devices();
    active = 0;
    calls_running = 1;
    pthread_create(&calls_thread, NULL, read_calls, NULL);
}

void PluginStop(void)
{
    if (calls_running) {
        calls_running = 0;
        pthread_join(calls_thread, NULL);
    }
    active = 0;
}

void PluginActivate(uint8_t flag)
{
    active = flag != 0;
    log_text("StubPhone %s", active ? "switched on" : "switched off");
    fire(on_state_changed);
    if (active)
        show_balloon(1, "StubPhone", "Connected to the stand-in telephony device");
}

void MakeCall(const uint16_t *number, const uint16_t *device)
{
    char text[TEXT_SIZE], from[TEXT_SIZE];
    from_client(text, sizeof text, number);
    from_client(from, sizeof from, device);
    if (!licence_click_to_dial) {
        log_text("Click to dial is not licensed: call to %s refused", text);
        return;
    }
    log_text("Calling %s from %s", text, from);
    call_info(text, text, "", from);
}

void SetLicences(uint8_t click_to_dial, uint8_t screenpop)
{
    licence_click_to_dial = click_to_dial != 0;
    licence_screenpop = screenpop != 0;
}

void UpdateSettings(uint8_t enabled, uint8_t click_to_dial, uint8_t screenpop, const uint16_t *settings, const uint16_t *portal_settings)
{
    char text[SETTINGS_SIZE];
    SetLicences(click_to_dial, screenpop);
    from_client(text, sizeof text, settings);
    copy_locked(user_settings, sizeof user_settings, text);
    from_client(text, sizeof text, portal_settings);
    copy_locked(custom_settings, sizeof custom_settings, text);
    if ((enabled != 0) != active)
        PluginActivate(enabled);
}

void SetUserSettings(const uint16_t *settings)
{
    char text[SETTINGS_SIZE];
    from_client(text, sizeof text, settings);
    copy_locked(user_settings, sizeof user_settings, text);
}

/* There is no configuration dialog here: the kept settings are handed back as they are. */
void ShowConfiguration(void)
{
    log_text("StubPhone has no configuration dialog here; settings kept: %s", user_settings);
    fire(on_user_settings_changed);
}

static void keep(char *target, size_t size, const uint16_t *value)
{
    char text[SETTINGS_SIZE];
    from_client(text, sizeof text, value);
    copy_locked(target, size, text);
}

void SetClientSettings(const uint16_t *value) { keep(client_settings, sizeof client_settings, value); }
void SetCustomSettings(const uint16_t *value) { keep(custom_settings, sizeof custom_settings, value); }
void SetProduct(const uint16_t *value) { keep(product, sizeof product, value); }
void SetSecurityToken(const uint16_t *value) { keep(security_token, sizeof security_token, value); }
void SetId(int id) { plugin_id = id; }
void SetLanguageId(int id) { language_id = id; }

void SetClientInfo(const uint16_t *identifier, const uint16_t *value)
{
    char name[TEXT_SIZE], text[TEXT_SIZE];
    from_client(name, sizeof name, identifier);
    from_client(text, sizeof text, value);
    pthread_mutex_lock(&lock);
    snprintf(client_info, sizeof client_info, "%s=%s", name, text);
    pthread_mutex_unlock(&lock);
}

void SignIn(const uint16_t *user, const uint16_t *password)
{
    keep(username, sizeof username, user);
}
