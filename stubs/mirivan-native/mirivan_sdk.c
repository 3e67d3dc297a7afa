/* Stands in for the native video SDK (MirivanSDK) that Mirivan wraps. */
#define _GNU_SOURCE
#include <dirent.h>
#include <dlfcn.h>
#include <pthread.h>
#include <stdbool.h>
#include <stddef.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/mman.h>
#include <time.h>
#include <unistd.h>

/*
 * One session per application domain (SDK init, user, room, published and played streams,
 * preview, callbacks), as the SDK keeps one per process, so the clients of a room can meet in one
 * process; devices, their volumes and the settings are shared. Answers come later, each from a
 * thread of its own, through the wrapper's forwarders in NativeMethods. An engine thread gives blank
 * frames to the external renderer, pulls aux audio and watches the device lists.
 * Built by Mirivan/Mirivan.csproj as libMirivanSDK.so beside Mirivan.dll (Linux, Mono only).
 *
 * Exports: each entry point the wrapper calls by a long name has that name; the others keep the
 * wrapper's short extern names. The wrapper's structs use the SDK's 32-bit layouts; where they
 * keep a pointer in four bytes, memory from mirivan_new (the wrapper's @new) fits: it comes from
 * the low 2 GB.
 * Callbacks: a thread attaches to the session's application domain through Mono's embedding API
 * (found in the running mono) and invokes the forwarder by name; the sub-object pointers it
 * passes are the ones the wrapper registered (InitSDK, the wrappers' constructors).
 * Devices come from <MIRIVAN_SDK_DEVICE_ROOT>/proc/asound/pcm and
 * <MIRIVAN_SDK_DEVICE_ROOT>/sys/class/video4linux/<dev>/name (root "/" when unset).
 */
#define EXPORT __attribute__((visibility("default")))
#define ANSWER_DELAY_MS 100 /* the wrappers store a result delegate after the call returns */
#define MAX_PLAY 12
#define MAX_CLIENTS 8

/* ---------- memory the wrapper allocates through @new / delete ---------- */

EXPORT void *mirivan_new(unsigned size)
{
    size_t total = (size_t)size + 16;
#ifdef MAP_32BIT
    unsigned char *p = mmap(NULL, total, PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS | MAP_32BIT, -1, 0);
    if (p == MAP_FAILED)
        return NULL;
#else
    unsigned char *p = malloc(total);
    if (p == NULL)
        return NULL;
#endif
    *(size_t *)p = total;
    return p + 16;
}

EXPORT void mirivan_delete(void *memory)
{
    if (memory == NULL)
        return;
    unsigned char *p = (unsigned char *)memory - 16;
#ifdef MAP_32BIT
    munmap(p, *(size_t *)p);
#else
    free(p);
#endif
}

EXPORT void mirivan_delete_sized(void *memory, unsigned size) { (void)size; mirivan_delete(memory); }
EXPORT void *mirivan_memmove(void *dst, const void *src, unsigned count) { return memmove(dst, src, count); }
EXPORT void asw(void) { abort(); }

/* ---------- calling the wrapper's forwarders ---------- */

typedef void *(*assembly_open_fn)(void *, const char *);
typedef void *(*assembly_image_fn)(void *);
typedef void *(*class_from_name_fn)(void *, const char *, const char *);
typedef void *(*method_from_name_fn)(void *, const char *, int);
typedef void *(*thread_attach_fn)(void *);
typedef void (*thread_detach_fn)(void *);
typedef void *(*runtime_invoke_fn)(void *, void *, void **, void **);
typedef void *(*domain_get_fn)(void);
typedef void (*print_exception_fn)(void *);

/* The application domain of the calling wrapper. */
static void *calling_domain(void)
{
    domain_get_fn domain_get = (domain_get_fn)dlsym(RTLD_DEFAULT, "mono_domain_get");
    return domain_get != NULL ? domain_get() : NULL;
}

static __thread void *t_thread; /* the runtime's thread of an SDK thread that called back */

/* Invokes the static NativeMethods.<name> of the Mirivan assembly loaded in that domain; pointers go
 * in args as they are, ints and other values by address. Called on the SDK's own threads only,
 * which attach to the runtime on their first call and leave it when they end (leave_runtime). */
static void forward(void *domain, const char *name, int nargs, void **args)
{
    assembly_open_fn assembly_open = (assembly_open_fn)dlsym(RTLD_DEFAULT, "mono_domain_assembly_open");
    assembly_image_fn assembly_image = (assembly_image_fn)dlsym(RTLD_DEFAULT, "mono_assembly_get_image");
    class_from_name_fn class_from_name = (class_from_name_fn)dlsym(RTLD_DEFAULT, "mono_class_from_name");
    method_from_name_fn method_from_name = (method_from_name_fn)dlsym(RTLD_DEFAULT, "mono_class_get_method_from_name");
    thread_attach_fn attach = (thread_attach_fn)dlsym(RTLD_DEFAULT, "mono_thread_attach");
    runtime_invoke_fn invoke = (runtime_invoke_fn)dlsym(RTLD_DEFAULT, "mono_runtime_invoke");
    print_exception_fn print_exception = (print_exception_fn)dlsym(RTLD_DEFAULT, "mono_print_unhandled_exception");
    if (!assembly_open || !assembly_image || !class_from_name || !method_from_name || !attach || !invoke || !domain) {
        fprintf(stderr, "MirivanSDK stand-in: no Mono runtime to call %s\n", name);
        return;
    }
    t_thread = attach(domain); /* an attached thread moves to the domain */
    void *assembly = assembly_open(domain, "Mirivan"); /* the one loaded in that domain */
    void *image = assembly ? assembly_image(assembly) : NULL;
    void *klass = image ? class_from_name(image, "", "NativeMethods") : NULL;
    void *method = klass ? method_from_name(klass, name, nargs) : NULL;
    if (method != NULL) {
        void *exception = NULL;
        invoke(method, NULL, args, &exception);
        if (exception != NULL && print_exception != NULL)
            print_exception(exception);
    } else {
        fprintf(stderr, "MirivanSDK stand-in: NativeMethods.%s not found\n", name);
    }
}

static void leave_runtime(void)
{
    thread_detach_fn detach = (thread_detach_fn)dlsym(RTLD_DEFAULT, "mono_thread_detach");
    if (t_thread != NULL && detach != NULL)
        detach(t_thread);
    t_thread = NULL;
}

/* ---------- the sessions ---------- */

typedef struct {
    bool on;
    char id[256], title[256], params[512], extra[1024];
    int flag;
    bool preview, camera, mirror;
    void *view;
    char camera_id[512];
    int bitrate, fps, width, height;
} channel;

typedef struct {
    bool on;
    char id[256], params[512];
    void *view;
    int volume, view_mode;
    bool audio, video;
} played;

/* One client of the rooms: what the wrapper in one application domain set up. */
typedef struct {
    void *domain; /* NULL: a free session */
    /* registered sub-objects of the wrapper's callback blocks */
    void *room_cb, *event_cb, *device_cb, *engine_cb, *player_cb, *publisher_cb, *record_cb, *im_cb,
        *relay_cb, *reliable_cb, *aux_cb, *crypt_cb, *side_cb, *render_cb, *mix_cb, *licence_cb;
    bool init, aux, render;
    unsigned app_id;
    char user_id[64], user_name[256];
    char room[128], room_name[256];
    int role, seq, render_type, play_volume;
    channel pub[2];
    played play[MAX_PLAY];
} session;
static session g_sessions[MAX_CLIENTS];

/* ---------- answers: each from its own thread, delivered in the order they were sent ---------- */

typedef struct answer {
    unsigned long turn;
    struct timespec due;
    void (*run)(struct answer *);
    void *domain; /* of the receiving session */
    void **slot;  /* where the receiving sub-object is registered */
    void *target; /* what it holds when the answer is delivered */
    int n1, n2;
    uint64_t n3;
    char s1[512], s2[512];
    unsigned char data[1212];
    unsigned char *list; /* entries of a stream or user list, freed with the answer */
} answer;

static pthread_mutex_t g_lock = PTHREAD_MUTEX_INITIALIZER; /* guards the sessions */
/* Held while a callback runs: a registration waits for it, so nothing is called after its
 * block is unregistered. Recursive: a callback may register. Taken before g_lock. */
static pthread_mutex_t g_deliver = PTHREAD_RECURSIVE_MUTEX_INITIALIZER_NP;
static pthread_mutex_t g_turn_lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t g_turn_done = PTHREAD_COND_INITIALIZER;
static unsigned long g_turns_given, g_turn;

static void free_answer(answer *a)
{
    free(a->list);
    free(a);
}

static void *answer_thread(void *arg)
{
    answer *a = arg;
    while (clock_nanosleep(CLOCK_MONOTONIC, TIMER_ABSTIME, &a->due, NULL) != 0) {
    }
    pthread_mutex_lock(&g_turn_lock);
    while (g_turn != a->turn)
        pthread_cond_wait(&g_turn_done, &g_turn_lock);
    pthread_mutex_unlock(&g_turn_lock);
    pthread_mutex_lock(&g_deliver);
    pthread_mutex_lock(&g_lock);
    a->target = *a->slot;
    pthread_mutex_unlock(&g_lock);
    if (a->target != NULL)
        a->run(a);
    pthread_mutex_unlock(&g_deliver);
    pthread_mutex_lock(&g_turn_lock);
    g_turn++;
    pthread_cond_broadcast(&g_turn_done);
    pthread_mutex_unlock(&g_turn_lock);
    free_answer(a);
    leave_runtime();
    return NULL;
}

/* A new answer to session s, due a little later; fill it and pass it to send_answer. */
static answer *new_answer(void (*run)(answer *), session *s, void **slot)
{
    answer *a = calloc(1, sizeof(answer));
    a->run = run;
    a->domain = s->domain;
    a->slot = slot;
    clock_gettime(CLOCK_MONOTONIC, &a->due);
    a->due.tv_nsec += ANSWER_DELAY_MS * 1000000L;
    if (a->due.tv_nsec >= 1000000000L) {
        a->due.tv_sec++;
        a->due.tv_nsec -= 1000000000L;
    }
    return a;
}

/* Dropped when nothing is registered to receive it (checked again on delivery). */
static void send_answer(answer *a)
{
    pthread_t thread;
    if (*a->slot == NULL) {
        free_answer(a);
        return;
    }
    pthread_mutex_lock(&g_turn_lock);
    a->turn = g_turns_given++;
    if (pthread_create(&thread, NULL, answer_thread, a) == 0)
        pthread_detach(thread);
    else
        g_turns_given--, free_answer(a);
    pthread_mutex_unlock(&g_turn_lock);
}

static void copy(char *dst, const char *src, size_t size)
{
    snprintf(dst, size, "%s", src != NULL ? src : "");
}

static char g_mic[512], g_speaker[512];
typedef struct { char id[512]; int mic_volume, speaker_volume, simple_volume; bool mic_mute, speaker_mute, simple_mute; } device_level;
static device_level g_levels[16];
static int g_level_count;
static int g_reliable_seq;
static uint64_t g_message_id;
static void *g_capture_factory[2], *g_filter_factory[2];

/* settings the wrapper hands over and nothing here reads back */
static char g_log_dir[512], g_platform[512], g_token[512], g_config[512];
static bool g_verbose, g_test_env, g_mic_on = true, g_speaker_on = true;
static int g_audio_bitrate, g_business_type;

/* The calling domain's session, made on its first call (under g_lock); the last one is shared
 * when all are taken. */
static session *me(void)
{
    void *domain = calling_domain();
    for (int i = 0; i < MAX_CLIENTS; i++)
        if (g_sessions[i].domain == domain)
            return &g_sessions[i];
    for (int i = 0; i < MAX_CLIENTS; i++) {
        session *s = &g_sessions[i];
        if (s->domain == NULL) {
            s->domain = domain;
            s->play_volume = 100;
            s->pub[0].width = s->pub[1].width = 640;
            s->pub[0].height = s->pub[1].height = 360;
            return s;
        }
    }
    return &g_sessions[MAX_CLIENTS - 1];
}

static bool in_room(const session *s) { return s->init && s->room[0] != 0; }
static bool same_room(const session *s, const session *t) { return in_room(t) && strcmp(t->room, s->room) == 0; }
static int next_seq(session *s) { return ++s->seq; }
static int channel_index(int ch) { return ch == 1 ? 1 : 0; }

static played *find_played(session *s, const char *id)
{
    for (int i = 0; i < MAX_PLAY; i++)
        if (s->play[i].on && id != NULL && strcmp(s->play[i].id, id) == 0)
            return &s->play[i];
    return NULL;
}

/* The channel a client of s's room publishes the stream on, or NULL. */
static channel *find_published(const session *s, const char *id)
{
    for (int i = 0; i < MAX_CLIENTS; i++)
        for (int ch = 0; ch < 2; ch++)
            if (same_room(s, &g_sessions[i]) && g_sessions[i].pub[ch].on && strcmp(g_sessions[i].pub[ch].id, id) == 0)
                return &g_sessions[i].pub[ch];
    return NULL;
}

/* ---------- what the other clients of a room hear ---------- */

/* MirivanStreamInfo (1856 bytes): user ID 0, user name 64, stream ID 320, extra info 832. */
static void put_stream(unsigned char *info, const session *s, const channel *c)
{
    copy((char *)info, s->user_id, 64);
    copy((char *)info + 64, s->user_name, 256);
    copy((char *)info + 320, c->id, 512);
    copy((char *)info + 832, c->extra, 1024);
}

/* MirivanUserInfo (328 bytes): user ID 0, user name 64, flag 320 (1 added, 2 deleted), role 324. */
static void put_user(unsigned char *info, const session *s, int flag)
{
    copy((char *)info, s->user_id, 64);
    copy((char *)info + 64, s->user_name, 256);
    memcpy(info + 320, &flag, 4);
    memcpy(info + 324, &s->role, 4);
}

static void run_stream_update(answer *a)
{
    void *args[] = { a->target, &a->n1, a->list, &a->n2, a->s1 };
    forward(a->domain, "LiveRoomOnStreamUpdated", 5, args);
}

static void run_user_update(answer *a)
{
    void *args[] = { a->target, a->list, &a->n2, &a->n1 };
    forward(a->domain, "ForwardUserUpdate", 4, args);
}

/* Each other client of s's room hears of s: its stream c added (2001) or deleted (2002), or,
 * without a stream, that s joined (1) or left (2) as a user increase (type 2). */
static void tell_room(session *s, const channel *c, int type)
{
    for (int i = 0; i < MAX_CLIENTS; i++) {
        session *t = &g_sessions[i];
        if (t == s || !same_room(s, t))
            continue;
        answer *a = new_answer(c ? run_stream_update : run_user_update, t, c ? &t->room_cb : &t->im_cb);
        a->n1 = c ? type : 2;
        a->n2 = 1;
        a->list = calloc(1, c ? 1856 : 328);
        if (c)
            put_stream(a->list, s, c);
        else
            put_user(a->list, s, type);
        copy(a->s1, s->room, sizeof a->s1);
        send_answer(a);
    }
}

/* Stops publishing and playing; the other clients of the room hear of it. */
static void leave_room(session *s)
{
    if (in_room(s)) {
        for (int ch = 0; ch < 2; ch++)
            if (s->pub[ch].on)
                tell_room(s, &s->pub[ch], 2002);
        tell_room(s, NULL, 2);
    }
    s->pub[0].on = s->pub[1].on = false;
    memset(s->play, 0, sizeof s->play);
    s->room[0] = 0;
}

/* ---------- devices ---------- */

typedef struct { char id[512]; char name[512]; } device_info; /* the SDK's DeviceInfo */

static void device_path(char *path, size_t size, const char *tail)
{
    const char *root = getenv("MIRIVAN_SDK_DEVICE_ROOT");
    snprintf(path, size, "%s%s", root != NULL ? root : "", tail);
}

/* Audio devices from the ALSA pcm list: "00-01: id : name : playback 1 : capture 1". */
static int list_audio(int output, device_info *out, int max)
{
    char path[1024], line[1024];
    device_path(path, sizeof path, "/proc/asound/pcm");
    FILE *f = fopen(path, "r");
    int n = 0;
    if (f == NULL)
        return 0;
    while (n < max && fgets(line, sizeof line, f) != NULL) {
        int card, dev;
        if (sscanf(line, "%d-%d:", &card, &dev) != 2 || strstr(line, output ? "playback" : "capture") == NULL)
            continue;
        char *name = strchr(line, ':');
        name = name != NULL ? strchr(name + 1, ':') : NULL;
        char *end = name != NULL ? strchr(name + 1, ':') : NULL;
        if (name == NULL || end == NULL)
            continue;
        *end = 0;
        name++;
        while (*name == ' ')
            name++;
        for (char *t = end - 1; t > name && *t == ' '; t--)
            *t = 0;
        snprintf(out[n].id, sizeof out[n].id, "hw:%d,%d", card, dev);
        copy(out[n].name, name, sizeof out[n].name);
        n++;
    }
    fclose(f);
    return n;
}

/* Cameras from video4linux: id /dev/videoN, name from sysfs. */
static int list_video(device_info *out, int max)
{
    char path[1024];
    device_path(path, sizeof path, "/sys/class/video4linux");
    DIR *dir = opendir(path);
    int n = 0;
    if (dir == NULL)
        return 0;
    struct dirent *e;
    while (n < max && (e = readdir(dir)) != NULL) {
        if (strncmp(e->d_name, "video", 5) != 0)
            continue;
        char file[1300];
        snprintf(file, sizeof file, "%s/%s/name", path, e->d_name);
        FILE *f = fopen(file, "r");
        if (f == NULL)
            continue;
        if (fgets(out[n].name, sizeof out[n].name, f) != NULL) {
            out[n].name[strcspn(out[n].name, "\n")] = 0;
            snprintf(out[n].id, sizeof out[n].id, "/dev/%s", e->d_name);
            n++;
        }
        fclose(f);
    }
    closedir(dir);
    return n;
}

static int list_devices(int kind, device_info *out) /* 0 microphones, 1 speakers, 2 cameras */
{
    return kind == 2 ? list_video(out, 16) : list_audio(kind, out, 16);
}

static bool listed(const device_info *list, int n, const char *id)
{
    for (int i = 0; id != NULL && i < n; i++)
        if (strcmp(list[i].id, id) == 0)
            return true;
    return false;
}

static bool has_device(const char *id, int kind)
{
    device_info list[16];
    return listed(list, list_devices(kind, list), id);
}

static device_info *device_list(int n, const device_info *found, int *count)
{
    *count = n;
    if (n == 0)
        return NULL;
    device_info *list = malloc(sizeof(device_info) * n);
    memcpy(list, found, sizeof(device_info) * n);
    return list;
}

/* The levels of a listed device, made on first use with volume 100, not muted. */
static device_level *levels(const char *id, int kind)
{
    if (!has_device(id, kind))
        return NULL;
    for (int i = 0; i < g_level_count; i++)
        if (strcmp(g_levels[i].id, id) == 0)
            return &g_levels[i];
    if (g_level_count == 16)
        return NULL;
    device_level *l = &g_levels[g_level_count++];
    copy(l->id, id, sizeof l->id);
    l->mic_volume = l->speaker_volume = l->simple_volume = 100;
    return l;
}

EXPORT device_info *avr(int type, int *count) /* GetAudioDeviceList */
{
    device_info found[16];
    return device_list(list_audio(type == 1, found, 16), found, count);
}

EXPORT device_info *asy(int *count) /* GetVideoDeviceList */
{
    device_info found[16];
    return device_list(list_video(found, 16), found, count);
}

EXPORT void auc(device_info *list) { free(list); } /* FreeDeviceList */

EXPORT void att(int type, char *id, unsigned *length) /* GetDefaultAudioDevice: the first one */
{
    device_info found[16];
    int n = list_audio(type == 1, found, 16);
    if (n > 0 && id != NULL && length != NULL && *length > strlen(found[0].id)) {
        strcpy(id, found[0].id);
        *length = (unsigned)strlen(found[0].id);
    } else if (length != NULL) {
        *length = 0;
    }
}

EXPORT bool SetAudioDevice(int type, const char *id)
{
    if (!has_device(id, type == 1))
        return false;
    pthread_mutex_lock(&g_lock);
    copy(type == 1 ? g_speaker : g_mic, id, sizeof g_mic);
    pthread_mutex_unlock(&g_lock);
    return true;
}

EXPORT bool SetVideoDevice(const char *id, int ch)
{
    if (!has_device(id, 2))
        return false;
    pthread_mutex_lock(&g_lock);
    copy(me()->pub[channel_index(ch)].camera_id, id, sizeof g_sessions[0].pub[0].camera_id);
    pthread_mutex_unlock(&g_lock);
    return true;
}

#define LEVEL_GET(name, kind, field, type, none) \
    EXPORT type name(const char *id) { pthread_mutex_lock(&g_lock); device_level *l = levels(id, kind); type v = l ? (type)l->field : none; pthread_mutex_unlock(&g_lock); return v; }
#define LEVEL_SET(name, kind, field, type) \
    EXPORT void name(const char *id, type v) { pthread_mutex_lock(&g_lock); device_level *l = levels(id, kind); if (l) l->field = v; pthread_mutex_unlock(&g_lock); }
LEVEL_GET(GetMicDeviceVolume, 0, mic_volume, int, -1)
LEVEL_GET(GetSpeakerDeviceVolume, 1, speaker_volume, int, -1)
LEVEL_GET(GetSpeakerSimpleVolume, 1, simple_volume, int, -1)
LEVEL_GET(GetMicDeviceMute, 0, mic_mute, bool, false)
LEVEL_GET(GetSpeakerDeviceMute, 1, speaker_mute, bool, false)
LEVEL_GET(GetSpeakerSimpleMute, 1, simple_mute, bool, false)
LEVEL_SET(SetMicDeviceVolume, 0, mic_volume, int)
LEVEL_SET(SetSpeakerDeviceVolume, 1, speaker_volume, int)
LEVEL_SET(SetSpeakerSimpleVolume, 1, simple_volume, int)
LEVEL_SET(SetMicDeviceMute, 0, mic_mute, bool)
LEVEL_SET(SetSpeakerDeviceMute, 1, speaker_mute, bool)
LEVEL_SET(SetSpeakerSimpleMute, 1, simple_mute, bool)
EXPORT bool SetAudioVolumeNotify(int type, const char *id) { return has_device(id, type == 1); }
EXPORT bool StopAudioVolumeNotify(int type, const char *id) { return has_device(id, type == 1); }

/* The device lists as last read, and what changed since: each started session hears of a
 * microphone (type 0) or speaker (1) through LiveRoomOnAudioDeviceStateChanged, of a camera
 * through LiveRoomOnVideoDeviceStateChanged; state 0 added, 1 removed. */
static device_info g_listed[3][16];
static int g_listed_count[3];

static void report_device(int kind, device_info *d, int state)
{
    for (int i = 0; i < MAX_CLIENTS; i++) {
        pthread_mutex_lock(&g_lock);
        void *cb = g_sessions[i].init ? g_sessions[i].device_cb : NULL, *domain = g_sessions[i].domain;
        pthread_mutex_unlock(&g_lock);
        void *audio[] = { cb, &kind, d, &state }, *video[] = { cb, d, &state };
        if (cb != NULL)
            forward(domain, kind == 2 ? "LiveRoomOnVideoDeviceStateChanged" : "LiveRoomOnAudioDeviceStateChanged", kind == 2 ? 3 : 4, kind == 2 ? video : audio);
    }
}

static void watch_devices(bool report)
{
    for (int kind = 0; kind < 3; kind++) {
        device_info now[16];
        int n = list_devices(kind, now);
        for (int i = 0; report && i < n; i++)
            if (!listed(g_listed[kind], g_listed_count[kind], now[i].id))
                report_device(kind, &now[i], 0);
        for (int i = 0; report && i < g_listed_count[kind]; i++)
            if (!listed(now, n, g_listed[kind][i].id))
                report_device(kind, &g_listed[kind][i], 1);
        memcpy(g_listed[kind], now, sizeof now);
        g_listed_count[kind] = n;
    }
}

/* ---------- callback registration ---------- */

/* For the calling domain's session; an unregistration (NULL) waits for a callback that runs. */
#define REGISTER(name, field, type, result) \
    EXPORT type name(void *cb) { pthread_mutex_lock(&g_deliver); pthread_mutex_lock(&g_lock); me()->field = cb; pthread_mutex_unlock(&g_lock); pthread_mutex_unlock(&g_deliver); return result; }
REGISTER(awq, room_cb, bool, true)      /* IRoomCallback */
REGISTER(ave, player_cb, bool, true)    /* ILivePlayerCallback */
REGISTER(awm, publisher_cb, bool, true) /* ILivePublisherCallback */
REGISTER(awc, im_cb, bool, true)        /* IIMCallback */
REGISTER(aun, engine_cb, bool, true)    /* IAVEngineCallback */
REGISTER(avq, relay_cb, bool, true)     /* IRelayCallback */
REGISTER(auf, reliable_cb, bool, true)  /* IReliableMessageCallback */
REGISTER(auo, record_cb, bool, true)    /* IMirivanAudioRecordCallback */
REGISTER(ask, aux_cb, bool, true)       /* aux audio */
REGISTER(axm, render_cb, bool, true)    /* external render */
REGISTER(axj, mix_cb, bool, true)       /* mix stream */
REGISTER(axc, device_cb, void, )        /* IMirivanDeviceStateCallback */
REGISTER(avl, event_cb, void, )         /* IMirivanLiveEventCallback */
REGISTER(asn, crypt_cb, void, )         /* audio encrypt/decrypt */
REGISTER(axe, side_cb, void, )          /* media side info */
REGISTER(axp, licence_cb, void, )       /* licence */
EXPORT void axk(void *f, int ch) { g_capture_factory[channel_index(ch)] = f; } /* video capture factory */
EXPORT void axl(void *f, int ch) { g_filter_factory[channel_index(ch)] = f; } /* video filter factory */
EXPORT void *asp(void) { return NULL; } /* external audio device: none */

/* ---------- SDK, user, room ---------- */

static void *engine_thread(void *arg);

static void run_init(answer *a)
{
    void *args[] = { a->target, &a->n1 };
    forward(a->domain, "LiveRoomOnInitSDK", 2, args);
}

static void run_login(answer *a)
{
    void *args[] = { a->target, &a->n1, a->s1, a->list, &a->n2 };
    forward(a->domain, "LiveRoomOnLoginRoom", 5, args);
}

EXPORT bool aue(unsigned app_id, const unsigned char *sign, int length) /* InitSDK */
{
    static bool engine;
    pthread_t thread;
    if (sign == NULL || length <= 0)
        return false;
    pthread_mutex_lock(&g_lock);
    session *s = me();
    s->init = true;
    s->app_id = app_id;
    answer *a = new_answer(run_init, s, &s->room_cb);
    a->n1 = 0;
    send_answer(a);
    if (!engine)
        watch_devices(false); /* the lists as they are at the first InitSDK */
    if (!engine && pthread_create(&thread, NULL, engine_thread, NULL) == 0)
        engine = true, pthread_detach(thread);
    pthread_mutex_unlock(&g_lock);
    return true;
}

EXPORT bool UnInitSDK(void)
{
    pthread_mutex_lock(&g_lock);
    session *s = me();
    bool was = s->init;
    leave_room(s);
    s->init = false;
    pthread_mutex_unlock(&g_lock);
    return was;
}

EXPORT bool SetUser(const char *id, const char *name)
{
    if (id == NULL || name == NULL || id[0] == 0 || name[0] == 0 || strlen(id) >= sizeof g_sessions[0].user_id || strlen(name) >= sizeof g_sessions[0].user_name)
        return false;
    pthread_mutex_lock(&g_lock);
    session *s = me();
    copy(s->user_id, id, sizeof s->user_id);
    copy(s->user_name, name, sizeof s->user_name);
    pthread_mutex_unlock(&g_lock);
    return true;
}

/* The login result lists the streams the room's other clients publish; the newcomer hears of
 * them (the room's users in full: type 1), and they hear of the newcomer. */
EXPORT bool awr(const char *room, int role, const char *name) /* LoginRoom */
{
    if (room == NULL || room[0] == 0 || strlen(room) >= sizeof g_sessions[0].room)
        return false;
    pthread_mutex_lock(&g_lock);
    session *s = me();
    bool ok = s->init && s->user_id[0] != 0;
    if (ok) {
        leave_room(s);
        copy(s->room, room, sizeof s->room);
        copy(s->room_name, name, sizeof s->room_name);
        s->role = role;
        answer *a = new_answer(run_login, s, &s->room_cb);
        answer *users = new_answer(run_user_update, s, &s->im_cb);
        copy(a->s1, room, sizeof a->s1);
        a->list = calloc(MAX_CLIENTS * 2, 1856);
        users->list = calloc(MAX_CLIENTS, 328);
        users->n1 = 1;
        for (int i = 0; i < MAX_CLIENTS; i++) {
            session *t = &g_sessions[i];
            if (t == s || !same_room(s, t))
                continue;
            for (int ch = 0; ch < 2; ch++)
                if (t->pub[ch].on)
                    put_stream(a->list + 1856 * a->n2++, t, &t->pub[ch]);
            put_user(users->list + 328 * users->n2++, t, 1);
        }
        send_answer(a);
        send_answer(users);
        tell_room(s, NULL, 1);
    }
    pthread_mutex_unlock(&g_lock);
    return ok;
}

EXPORT bool LogoutRoom(void)
{
    pthread_mutex_lock(&g_lock);
    session *s = me();
    bool was = in_room(s);
    leave_room(s);
    pthread_mutex_unlock(&g_lock);
    return was;
}

/* The calling domain unloads: its session ends, once a callback that runs is done, and its
 * room's other clients hear that it left. */
EXPORT void mirivan_domain_unload(void)
{
    pthread_mutex_lock(&g_deliver);
    pthread_mutex_lock(&g_lock);
    session *s = me();
    leave_room(s);
    memset(s, 0, sizeof *s);
    pthread_mutex_unlock(&g_lock);
    pthread_mutex_unlock(&g_deliver);
}

/* ---------- custom commands and messages ---------- */

static void run_command_result(answer *a)
{
    void *args[] = { a->target, &a->n1, &a->n2, a->s1 };
    forward(a->domain, "LiveRoomOnSendCustomCommand", 4, args);
}

static void run_command_received(answer *a)
{
    void *args[] = { a->target, a->s2, a->data, a->data + 512, a->s1 };
    forward(a->domain, "LiveRoomOnRecvCustomCommand", 5, args);
}

typedef struct { char id[64]; char name[256]; } room_user; /* the SDK's MirivanUser */

/* Each client of the room whose user is a member receives the command. */
EXPORT int SendCustomCommand(const room_user *members, unsigned count, const char *content)
{
    pthread_mutex_lock(&g_lock);
    session *s = me();
    int seq = -1;
    if (in_room(s) && members != NULL && count > 0) {
        seq = next_seq(s);
        answer *a = new_answer(run_command_result, s, &s->room_cb);
        a->n1 = 0;
        a->n2 = seq;
        copy(a->s1, s->room, sizeof a->s1);
        send_answer(a);
        for (unsigned i = 0; i < count; i++) {
            for (int j = 0; j < MAX_CLIENTS; j++) {
                session *t = &g_sessions[j];
                if (!same_room(s, t) || strncmp(members[i].id, t->user_id, sizeof members[i].id) != 0)
                    continue;
                a = new_answer(run_command_received, t, &t->room_cb);
                copy(a->s1, s->room, sizeof a->s1);
                copy(a->s2, s->user_id, sizeof a->s2);
                copy((char *)a->data, s->user_name, 512);
                copy((char *)a->data + 512, content, 700);
                send_answer(a);
            }
        }
    }
    pthread_mutex_unlock(&g_lock);
    return seq;
}

static void run_room_message(answer *a)
{
    void *args[] = { a->target, &a->n1, a->s1, &a->n2, &a->n3 };
    forward(a->domain, "ForwardSendRoomMessage", 5, args);
}

static void run_big_room_message(answer *a)
{
    void *args[] = { a->target, &a->n1, a->s1, &a->n2, a->s2 };
    forward(a->domain, "ForwardSendBigRoomMessage", 5, args);
}

static void run_relay(answer *a)
{
    void *args[] = { a->target, &a->n1, a->s1, &a->n2, &a->n3, a->s2 };
    forward(a->domain, "ForwardRelay", 6, args);
}

static void run_reliable(answer *a)
{
    void *args[] = { a->target, &a->n1, a->s1, &a->n2, a->s2, &a->n3 };
    forward(a->domain, "ForwardSendReliableMessage", 6, args);
}

/* Queues a send result for the room; -1 (nothing sent) outside a room or without content. The
 * slot is the offset of the receiving sub-object in the session. */
static int send_message(void (*run)(answer *), size_t slot, const char *content, const char *s2, uint64_t n3)
{
    pthread_mutex_lock(&g_lock);
    session *s = me();
    int seq = -1;
    if (in_room(s) && content != NULL && content[0] != 0) {
        seq = next_seq(s);
        answer *a = new_answer(run, s, (void **)((char *)s + slot));
        a->n2 = seq;
        a->n3 = n3;
        copy(a->s1, s->room, sizeof a->s1);
        copy(a->s2, s2, sizeof a->s2);
        send_answer(a);
    }
    pthread_mutex_unlock(&g_lock);
    return seq;
}

EXPORT int SendRoomMessage(int type, int category, int priority, const char *content)
{
    return send_message(run_room_message, offsetof(session, im_cb), content, "", __atomic_add_fetch(&g_message_id, 1, __ATOMIC_SEQ_CST));
}

EXPORT int SendBigRoomMessage(int type, int category, const char *content)
{
    char id[64];
    snprintf(id, sizeof id, "%llu", (unsigned long long)__atomic_add_fetch(&g_message_id, 1, __ATOMIC_SEQ_CST));
    return send_message(run_big_room_message, offsetof(session, im_cb), content, id, 0);
}

EXPORT int SendRelayData(int type, const char *data)
{
    return send_message(run_relay, offsetof(session, relay_cb), data, "", (uint64_t)type);
}

EXPORT int SendReliableMessage(const char *content, const char *type, unsigned last_seq)
{
    return send_message(run_reliable, offsetof(session, reliable_cb), content, type, (uint64_t)__atomic_add_fetch(&g_reliable_seq, 1, __ATOMIC_SEQ_CST));
}

/* ---------- co-hosting: requests reach no other client, so none is answered ---------- */

static void run_join_live(answer *a)
{
    void *args[] = { a->target, &a->n1, a->s1, a->s2, &a->n2 };
    forward(a->domain, a->data[0] ? "ForwardInviteJoinLiveResponse" : "ForwardJoinLiveResponse", 5, args);
}

static int join_live(size_t slot, bool invite, const char *user)
{
    pthread_mutex_lock(&g_lock);
    session *s = me();
    int seq = -1;
    if (in_room(s)) {
        seq = next_seq(s);
        answer *a = new_answer(run_join_live, s, (void **)((char *)s + slot));
        a->n1 = 1; /* refused: nobody answers */
        a->n2 = seq;
        a->data[0] = invite;
        copy(a->s1, user, sizeof a->s1);
        send_answer(a);
    }
    pthread_mutex_unlock(&g_lock);
    return seq;
}

EXPORT int GetJoinLiveUserID(void) { return join_live(offsetof(session, player_cb), false, ""); } /* RequestJoinLive */
EXPORT int InviteJoinLive(const char *user) { return join_live(offsetof(session, publisher_cb), true, user); }

EXPORT int EndJoinLive(const char *user) /* answered on the custom-command path: user not here */
{
    pthread_mutex_lock(&g_lock);
    session *s = me();
    int seq = -1;
    if (in_room(s)) {
        seq = next_seq(s);
        answer *a = new_answer(run_command_result, s, &s->room_cb);
        a->n1 = 1;
        a->n2 = seq;
        copy(a->s1, s->room, sizeof a->s1);
        send_answer(a);
    }
    pthread_mutex_unlock(&g_lock);
    return seq;
}

EXPORT bool RespondInviteJoinLiveRequest(int seq, int result) { return false; } /* nothing pending */
EXPORT bool SetRespondJoinLiveReq(int seq, int result) { return false; }

/* ---------- preview and publishing ---------- */

static void run_publish_state(answer *a)
{
    unsigned char info[132] = { 0 }; /* MirivanPublishingStreamInfo: no CDN URLs here */
    void *args[] = { a->target, &a->n1, a->s1, info };
    forward(a->domain, "ForwardPublishStateUpdate", 4, args);
}

static void run_preview_snapshot(answer *a)
{
    void *args[] = { a->target, &a->n1, NULL }; /* no camera frames here: no image */
    forward(a->domain, "ForwardPreviewSnapshot", 3, args);
}

EXPORT bool SetPreviewView(void *view, int ch)
{
    pthread_mutex_lock(&g_lock);
    me()->pub[channel_index(ch)].view = view;
    pthread_mutex_unlock(&g_lock);
    return true;
}

EXPORT bool StartPreview(int ch)
{
    pthread_mutex_lock(&g_lock);
    session *s = me();
    bool ok = s->init;
    if (ok)
        s->pub[channel_index(ch)].preview = true;
    pthread_mutex_unlock(&g_lock);
    return ok;
}

EXPORT bool StopPreview(int ch)
{
    pthread_mutex_lock(&g_lock);
    channel *c = &me()->pub[channel_index(ch)];
    bool was = c->preview;
    c->preview = false;
    pthread_mutex_unlock(&g_lock);
    return was;
}

EXPORT bool TakeSnapshotPreview(int ch)
{
    pthread_mutex_lock(&g_lock);
    session *s = me();
    bool ok = s->pub[channel_index(ch)].preview;
    if (ok) {
        answer *a = new_answer(run_preview_snapshot, s, &s->publisher_cb);
        a->n1 = ch;
        send_answer(a);
    }
    pthread_mutex_unlock(&g_lock);
    return ok;
}

/* A stream ID is published once in a room; the room's other clients hear of a new stream (and
 * of the one it replaces on the channel). */
EXPORT bool StartPublishing(const char *title, const char *id, int flag, const char *params, int ch)
{
    if (id == NULL || id[0] == 0 || strlen(id) >= sizeof g_sessions[0].pub[0].id)
        return false;
    pthread_mutex_lock(&g_lock);
    session *s = me();
    channel *c = &s->pub[channel_index(ch)];
    channel *other = in_room(s) ? find_published(s, id) : NULL;
    bool ok = in_room(s) && (other == NULL || other == c);
    if (ok) {
        if (c->on && other == NULL)
            tell_room(s, c, 2002);
        c->on = true;
        copy(c->id, id, sizeof c->id);
        copy(c->title, title, sizeof c->title);
        copy(c->params, params, sizeof c->params);
        c->flag = flag;
        answer *a = new_answer(run_publish_state, s, &s->publisher_cb);
        a->n1 = 0;
        copy(a->s1, id, sizeof a->s1);
        send_answer(a);
        if (other == NULL)
            tell_room(s, c, 2001);
    }
    pthread_mutex_unlock(&g_lock);
    return ok;
}

EXPORT bool StopPublishing(int flag, const char *message, int ch)
{
    pthread_mutex_lock(&g_lock);
    session *s = me();
    channel *c = &s->pub[channel_index(ch)];
    bool was = c->on;
    if (was)
        tell_room(s, c, 2002);
    c->on = false;
    pthread_mutex_unlock(&g_lock);
    return was;
}

EXPORT bool SetPublishStreamExtraInfo(const char *extra, int ch)
{
    pthread_mutex_lock(&g_lock);
    copy(me()->pub[channel_index(ch)].extra, extra, sizeof g_sessions[0].pub[0].extra);
    pthread_mutex_unlock(&g_lock);
    return true;
}

#define CHANNEL_SET(name, field, type) \
    EXPORT bool name(type v, int ch) { pthread_mutex_lock(&g_lock); me()->pub[channel_index(ch)].field = v; pthread_mutex_unlock(&g_lock); return true; }
CHANNEL_SET(SetVideoBitrate, bitrate, int)
CHANNEL_SET(SetVideoFPS, fps, int)
CHANNEL_SET(EnableCamera, camera, bool)
CHANNEL_SET(EnablePreviewMirror, mirror, bool)

EXPORT bool SetVideoEncodeResolution(int w, int h, int ch) /* the size of the stream's frames */
{
    pthread_mutex_lock(&g_lock);
    channel *c = &me()->pub[channel_index(ch)];
    if (w > 0 && h > 0)
        c->width = w, c->height = h;
    pthread_mutex_unlock(&g_lock);
    return w > 0 && h > 0;
}

EXPORT bool SetVideoCaptureResolution(int w, int h, int ch) { return w > 0 && h > 0; }
EXPORT bool EnableMic(bool on) { g_mic_on = on; return true; }
EXPORT bool EnableSpeaker(bool on) { g_speaker_on = on; return true; }
EXPORT bool SetAudioBitrate(int v) { g_audio_bitrate = v; return v > 0; }

/* ---------- playing ---------- */

static void run_play_state(answer *a)
{
    void *args[] = { a->target, &a->n1, a->s1 };
    forward(a->domain, "ForwardPlayStateUpdate", 3, args);
}

typedef struct { char params[512]; } extra_play_info; /* MirivanStreamExtraPlayInfo */

EXPORT extra_play_info *mirivan_stream_extra_info_create(void) { return calloc(1, sizeof(extra_play_info)); }
EXPORT void mirivan_stream_extra_info_destroy(extra_play_info *info) { free(info); }
EXPORT void mirivan_stream_extra_info_set_params(extra_play_info *info, const char *params) { copy(info->params, params, sizeof info->params); }
EXPORT void mirivan_stream_extra_info_add_rtmp_url(extra_play_info *info, const char *url) { (void)info; (void)url; } /* no CDN here */
EXPORT void mirivan_stream_extra_info_add_flv_url(extra_play_info *info, const char *url) { (void)info; (void)url; }

/* State 0 when the stream is published in the room, 1 (not found) otherwise. */
EXPORT bool StartPlayingStream(const char *id, void *view, extra_play_info *info)
{
    if (id == NULL || id[0] == 0 || strlen(id) >= sizeof g_sessions[0].play[0].id)
        return false;
    pthread_mutex_lock(&g_lock);
    session *s = me();
    played *p = find_played(s, id);
    for (int i = 0; p == NULL && i < MAX_PLAY; i++)
        if (!s->play[i].on)
            p = &s->play[i];
    bool ok = in_room(s) && p != NULL;
    if (ok) {
        memset(p, 0, sizeof *p);
        p->on = p->audio = p->video = true;
        p->view = view;
        p->volume = s->play_volume;
        copy(p->id, id, sizeof p->id);
        copy(p->params, info != NULL ? info->params : "", sizeof p->params);
        answer *a = new_answer(run_play_state, s, &s->player_cb);
        a->n1 = find_published(s, id) != NULL ? 0 : 1;
        copy(a->s1, id, sizeof a->s1);
        send_answer(a);
    }
    pthread_mutex_unlock(&g_lock);
    return ok;
}

EXPORT bool StopPlayingStream(const char *id)
{
    pthread_mutex_lock(&g_lock);
    played *p = find_played(me(), id);
    if (p != NULL)
        p->on = false;
    pthread_mutex_unlock(&g_lock);
    return p != NULL;
}

EXPORT bool UpdatePlayView(void *view, const char *id)
{
    pthread_mutex_lock(&g_lock);
    played *p = find_played(me(), id);
    if (p != NULL)
        p->view = view;
    pthread_mutex_unlock(&g_lock);
    return p != NULL;
}

EXPORT bool SetPlayVolume(int volume, const char *id) /* every stream when id is null */
{
    pthread_mutex_lock(&g_lock);
    session *s = me();
    played *p = find_played(s, id);
    if (id == NULL) {
        s->play_volume = volume;
        for (int i = 0; i < MAX_PLAY; i++)
            s->play[i].volume = volume;
    } else if (p != NULL) {
        p->volume = volume;
    }
    pthread_mutex_unlock(&g_lock);
    return id == NULL || p != NULL;
}

EXPORT bool SetViewMode(int mode, const char *id)
{
    pthread_mutex_lock(&g_lock);
    played *p = find_played(me(), id);
    if (p != NULL)
        p->view_mode = mode;
    pthread_mutex_unlock(&g_lock);
    return p != NULL;
}

EXPORT int ActivateAudioPlayStream(const char *id, bool on)
{
    pthread_mutex_lock(&g_lock);
    played *p = find_played(me(), id);
    if (p != NULL)
        p->audio = on;
    pthread_mutex_unlock(&g_lock);
    return p != NULL;
}

EXPORT int ActivateVideoPlayStream(const char *id, bool on, int layer)
{
    pthread_mutex_lock(&g_lock);
    played *p = find_played(me(), id);
    if (p != NULL)
        p->video = on;
    pthread_mutex_unlock(&g_lock);
    return p != NULL;
}

EXPORT float GetSoundLevel(const char *id) { return 0.0f; }  /* no audio here */
EXPORT float GetCaptureSoundLevel(void) { return 0.0f; }
EXPORT int GetMaxPlayChannelCount(void) { return MAX_PLAY; }

/* ---------- the engine: frames for the external renderer, aux audio, device changes ---------- */

#define TICK_MS 20 /* the engine's tick */

/* A blank (black) frame for the render callback: BGRA32 (format 4) for the RGB series (type 0),
 * I420 (format 1) for decoded frames (type 1). */
static void render_frame(void *domain, void *cb, int type, const char *id, int width, int height)
{
    bool rgb = type == 0;
    int strides[4] = { rgb ? width * 4 : width, rgb ? 0 : (width + 1) / 2, rgb ? 0 : (width + 1) / 2, 0 };
    int lengths[4], format = rgb ? 4 : 1;
    unsigned char *planes[4];
    for (int i = 0; i < 4; i++) {
        lengths[i] = strides[i] * (i == 0 ? height : (height + 1) / 2);
        planes[i] = lengths[i] > 0 ? malloc(lengths[i]) : NULL;
        if (planes[i] != NULL)
            memset(planes[i], rgb ? 0 : i == 0 ? 16 : 128, lengths[i]);
    }
    void *args[] = { cb, planes, strides, lengths, &width, &height, (void *)id, &format };
    forward(domain, "ForwardExternalRenderFrame", 8, args);
    for (int i = 0; i < 4; i++)
        free(planes[i]);
}

/* While render is on, a frame of its publisher's size for each stream s plays with video on;
 * none for encoded frames (type 2): nothing is encoded here. */
static void render_frames(session *s)
{
    struct { char id[256]; int width, height; } frames[MAX_PLAY];
    int n = 0;
    pthread_mutex_lock(&g_lock);
    void *cb = s->render && s->render_type != 2 ? s->render_cb : NULL, *domain = s->domain;
    int type = s->render_type;
    for (int i = 0; cb != NULL && i < MAX_PLAY; i++) {
        channel *c = s->play[i].on && s->play[i].video ? find_published(s, s->play[i].id) : NULL;
        if (c != NULL) {
            copy(frames[n].id, c->id, sizeof frames[n].id);
            frames[n].width = c->width;
            frames[n++].height = c->height;
        }
    }
    pthread_mutex_unlock(&g_lock);
    for (int i = 0; i < n; i++)
        render_frame(domain, cb, type, frames[i].id, frames[i].width, frames[i].height);
}

/* While aux is on and s publishes, a tick of aux audio (at most 3840 bytes) and its side info
 * are pulled from the aux callback; nothing here mixes them in. */
static void pull_aux(session *s)
{
    pthread_mutex_lock(&g_lock);
    void *cb = s->aux && (s->pub[0].on || s->pub[1].on) ? s->aux_cb : NULL, *domain = s->domain;
    pthread_mutex_unlock(&g_lock);
    unsigned char data[3840], side[1000];
    int length = sizeof data, rate = 0, channels = 0, side_length = sizeof side;
    bool packet = false;
    void *args[] = { cb, data, &length, &rate, &channels, side, &side_length, &packet };
    if (cb != NULL)
        forward(domain, "AuxCallbackOnAuxCallback", 8, args);
}

/* One tick of the engine, on a thread of its own as each answer is: aux audio each tick, a
 * frame every third (about 15 a second, as the screen capture gives), devices every tenth. */
static void *engine_pass(void *arg)
{
    unsigned tick = (unsigned)(uintptr_t)arg;
    pthread_mutex_lock(&g_deliver);
    for (int i = 0; i < MAX_CLIENTS; i++) {
        pull_aux(&g_sessions[i]);
        if (tick % 3 == 0)
            render_frames(&g_sessions[i]);
    }
    if (tick % 10 == 0)
        watch_devices(true);
    pthread_mutex_unlock(&g_deliver);
    leave_runtime();
    return NULL;
}

static void *engine_thread(void *arg) /* started by the first InitSDK */
{
    for (unsigned tick = 1;; tick++) {
        pthread_t pass;
        usleep(TICK_MS * 1000);
        if (pthread_create(&pass, NULL, engine_pass, (void *)(uintptr_t)tick) == 0)
            pthread_join(pass, NULL);
    }
    return NULL;
}

EXPORT bool EnableExternalRender(bool on, int type)
{
    pthread_mutex_lock(&g_lock);
    session *s = me();
    s->render = on;
    s->render_type = type;
    pthread_mutex_unlock(&g_lock);
    return true;
}

EXPORT bool asl(bool on) /* EnableAux: needs a registered aux block */
{
    pthread_mutex_lock(&g_lock);
    session *s = me();
    s->aux = on;
    bool ok = s->aux_cb != NULL;
    pthread_mutex_unlock(&g_lock);
    return ok;
}

/* ---------- mix stream ---------- */

static void run_mix(answer *a)
{
    void *args[] = { a->target, a->data, a->s1, &a->n2 };
    forward(a->domain, "ForwardMixStreamConfigUpdated", 4, args);
}

/* The config's input list (4-byte pointer at 540, count at 544; 532-byte entries with the
 * stream ID first). Result error 0 when every input is published in the room, else 1. */
EXPORT bool axi(const unsigned char *config, int seq) /* MixStream */
{
    pthread_mutex_lock(&g_lock);
    session *s = me();
    bool ok = in_room(s) && config != NULL && config[0] != 0;
    if (ok) {
        const unsigned char *inputs = (const unsigned char *)(uintptr_t) * (const uint32_t *)(config + 540);
        int count = *(const int *)(config + 544);
        int error = count > 0 ? 0 : 1;
        for (int i = 0; i < count; i++) {
            char id[512];
            copy(id, (const char *)inputs + i * 532, sizeof id);
            if (find_published(s, id) == NULL)
                error = 1;
        }
        answer *a = new_answer(run_mix, s, &s->mix_cb);
        *(int32_t *)a->data = error; /* MirivanMixStreamResult: no URL lists here */
        a->n2 = seq;
        copy(a->s1, (const char *)config, sizeof a->s1);
        send_answer(a);
    }
    pthread_mutex_unlock(&g_lock);
    return ok;
}

/* ---------- licence: the licence service always refuses ---------- */

EXPORT int RequestLicense(const char *room, const char *user, const char *token) { return 0; }

/* ---------- settings kept and not read back ---------- */

EXPORT const char *GetVersion(void) { return "MirivanSDK stand-in 1.0"; }
EXPORT const char *GetVersion2(void) { return "MirivanSDK stand-in 1.0.0"; }
EXPORT bool SetLogDir(const char *dir) { copy(g_log_dir, dir, sizeof g_log_dir); return dir != NULL && dir[0] != 0; }
EXPORT bool SetLogDirAndSize(const char *dir, uint64_t size) { return SetLogDir(dir) && size > 0; }
EXPORT void UploadLog(void) {}
EXPORT void SetVerbose(bool on) { g_verbose = on; }
EXPORT void SetUseTestEnv(bool on) { g_test_env = on; }
EXPORT void SetPlatformInfo(const char *info) { copy(g_platform, info, sizeof g_platform); }
EXPORT void SetCustomToken(const char *token) { copy(g_token, token, sizeof g_token); }
EXPORT void SetConfig(const char *config) { copy(g_config, config, sizeof g_config); }
EXPORT bool SetBusinessType(int type) { g_business_type = type; return true; }
EXPORT void SetRoomConfig(bool audience_create, bool user_state) {}
EXPORT void SetAudioDeviceMode(int mode) {}
EXPORT void EnableMixSystemPlayout(bool on) {}
EXPORT bool EnableAEC(bool on) { return true; }
EXPORT bool EnableAGC(bool on) { return true; }
EXPORT bool EnableNoiseSuppress(bool on) { return true; }
EXPORT bool EnableLoopback(bool on) { return true; }
EXPORT bool SetBuiltInSpeakerOn(bool on) { return false; } /* no built-in speaker */
EXPORT void SetLoopbackVolume(int v) {}
EXPORT void SetAudioChannelCount(int v) {}
EXPORT bool EnableAudioCaptureStereo(int v) { return true; }
EXPORT void EnableCheckPoc(bool on) {}
EXPORT void EnableDTX(bool on) {}
EXPORT void EnableVAD(bool on) {}
EXPORT void EnableTrafficControl(int properties, bool on) {}
EXPORT void SetMinVideoBitrateForTrafficControl(int bitrate, int mode) {}
EXPORT void SetCapturePipelineScaleMode(int mode) {}
EXPORT void SetLatencyMode(int mode) {}
EXPORT bool EnableSelectedAudioRecord(unsigned mask, int rate, int channels) { return rate > 0 && channels > 0; }
EXPORT bool SetPlayQualityMonitorCycle(unsigned ms) { return ms > 0; }
EXPORT bool SetVideoMirrorMode(int mode, int ch) { return true; }
EXPORT bool SetPreviewViewMode(int mode, int ch) { return true; }
EXPORT bool SetVideoCodecId(int codec, int ch) { return true; }
EXPORT void SetVideoEncoderRateControlConfig(int strategy, int crf, int ch) {}
EXPORT void SetCustomPublishTarget(const char *target, int ch) {}
EXPORT void SetWaterMarkImagePath(const char *path, int ch) {}
EXPORT void SetPublishWaterMarkRect(int l, int t, int r, int b, int ch) {}
EXPORT void SetPreviewWaterMarkRect(int l, int t, int r, int b, int ch) {}
EXPORT bool asi(bool on) { return true; }            /* MuteAux */
EXPORT void asj(int v) {}                            /* SetAuxVolume */
EXPORT bool asr(bool on, int angle) { return true; } /* EnableVirtualStereo */
EXPORT bool ass(bool on, int mode) { return true; }  /* EnableReverb */
EXPORT void aso(bool on) {}                          /* EnableAudioEncryptDecrypt */
EXPORT void SetMediaSideFlags(bool start, bool audio_only, int type, int sei, int ch) {}
EXPORT void axg(const unsigned char *data, int length, bool packet, int ch) {} /* SendMediaSideInfo */
EXPORT int EnableMixEnginePlayout(bool on) { return 0; }
EXPORT bool awl(const char *text) { return false; } /* unclaimed entry points */
EXPORT void atm(const char *text) {}
EXPORT void aws(const char *text) {}
