/*
 * Stand-in for the native video SDK (MirivanSDK) that 006_Mirivan wraps. No real video, audio,
 * network or licence server: it keeps one process-wide session (SDK init, user, room, published
 * and played streams, preview, devices and their volumes, settings) and answers the way the SDK
 * does, later and each answer from a thread of its own, by calling the wrapper's forwarders in
 * Module1.
 * Built by 006_Mirivan/Mirivan.csproj as libMirivanSDK.so beside Mirivan.dll (Linux, Mono only).
 *
 * Exports: each entry point the wrapper calls by a long name has that name; the others keep the
 * wrapper's short extern names. The wrapper's structs use the SDK's 32-bit layouts; where they
 * keep a pointer in four bytes, memory from mirivan_new (the wrapper's @new) fits: it comes from
 * the low 2 GB.
 * Callbacks: an answer thread attaches to the calling application domain through Mono's
 * embedding API (found in the running mono) and invokes the forwarder by name; the sub-object
 * pointers it passes are the ones the wrapper registered (InitSDK, the wrappers' constructors).
 * Devices come from <MIRIVAN_SDK_DEVICE_ROOT>/proc/asound/pcm and
 * <MIRIVAN_SDK_DEVICE_ROOT>/sys/class/video4linux/<dev>/name (root "/" when unset).
 */
#define _GNU_SOURCE
#include <dirent.h>
#include <dlfcn.h>
#include <pthread.h>
#include <stdbool.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/mman.h>
#include <time.h>
#include <unistd.h>

#define EXPORT __attribute__((visibility("default")))
#define ANSWER_DELAY_MS 100 /* the wrappers store a result delegate after the call returns */
#define MAX_PLAY 12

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

static void *g_domain; /* the wrapper's application domain, taken when it registers its callbacks */

static void remember_domain(void)
{
    domain_get_fn domain_get = (domain_get_fn)dlsym(RTLD_DEFAULT, "mono_domain_get");
    if (domain_get != NULL)
        g_domain = domain_get();
}

/* Invokes the static Module1.<name> of the Mirivan assembly loaded in that domain; pointers go
 * in args as they are, ints and other values by address. Called on answer threads only. */
static void forward(const char *name, int nargs, void **args)
{
    assembly_open_fn assembly_open = (assembly_open_fn)dlsym(RTLD_DEFAULT, "mono_domain_assembly_open");
    assembly_image_fn assembly_image = (assembly_image_fn)dlsym(RTLD_DEFAULT, "mono_assembly_get_image");
    class_from_name_fn class_from_name = (class_from_name_fn)dlsym(RTLD_DEFAULT, "mono_class_from_name");
    method_from_name_fn method_from_name = (method_from_name_fn)dlsym(RTLD_DEFAULT, "mono_class_get_method_from_name");
    thread_attach_fn attach = (thread_attach_fn)dlsym(RTLD_DEFAULT, "mono_thread_attach");
    thread_detach_fn detach = (thread_detach_fn)dlsym(RTLD_DEFAULT, "mono_thread_detach");
    runtime_invoke_fn invoke = (runtime_invoke_fn)dlsym(RTLD_DEFAULT, "mono_runtime_invoke");
    print_exception_fn print_exception = (print_exception_fn)dlsym(RTLD_DEFAULT, "mono_print_unhandled_exception");
    if (!assembly_open || !assembly_image || !class_from_name || !method_from_name || !attach || !detach || !invoke || !g_domain) {
        fprintf(stderr, "MirivanSDK stand-in: no Mono runtime to call %s\n", name);
        return;
    }
    void *thread = attach(g_domain);
    void *assembly = assembly_open(g_domain, "Mirivan"); /* the one loaded in that domain */
    void *image = assembly ? assembly_image(assembly) : NULL;
    void *klass = image ? class_from_name(image, "", "Module1") : NULL;
    void *method = klass ? method_from_name(klass, name, nargs) : NULL;
    if (method != NULL) {
        void *exception = NULL;
        invoke(method, NULL, args, &exception);
        if (exception != NULL && print_exception != NULL)
            print_exception(exception);
    } else {
        fprintf(stderr, "MirivanSDK stand-in: Module1.%s not found\n", name);
    }
    detach(thread);
}

/* ---------- answers: each from its own thread, delivered in the order they were sent ---------- */

typedef struct answer {
    unsigned long turn;
    struct timespec due;
    void (*run)(struct answer *);
    void **slot;  /* where the receiving sub-object is registered */
    void *target; /* what it holds when the answer is delivered */
    int n1, n2;
    uint64_t n3;
    char s1[512], s2[512];
    unsigned char data[1212];
} answer;

static pthread_mutex_t g_lock = PTHREAD_MUTEX_INITIALIZER; /* guards the session */
static pthread_mutex_t g_turn_lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t g_turn_done = PTHREAD_COND_INITIALIZER;
static unsigned long g_turns_given, g_turn;

static void *answer_thread(void *arg)
{
    answer *a = arg;
    while (clock_nanosleep(CLOCK_MONOTONIC, TIMER_ABSTIME, &a->due, NULL) != 0) {
    }
    pthread_mutex_lock(&g_turn_lock);
    while (g_turn != a->turn)
        pthread_cond_wait(&g_turn_done, &g_turn_lock);
    pthread_mutex_unlock(&g_turn_lock);
    pthread_mutex_lock(&g_lock);
    a->target = *a->slot;
    pthread_mutex_unlock(&g_lock);
    if (a->target != NULL)
        a->run(a);
    pthread_mutex_lock(&g_turn_lock);
    g_turn++;
    pthread_cond_broadcast(&g_turn_done);
    pthread_mutex_unlock(&g_turn_lock);
    free(a);
    return NULL;
}

/* A new answer, due a little later; fill it and pass it to send_answer. */
static answer *new_answer(void (*run)(answer *), void **slot)
{
    answer *a = calloc(1, sizeof(answer));
    a->run = run;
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
        free(a);
        return;
    }
    pthread_mutex_lock(&g_turn_lock);
    a->turn = g_turns_given++;
    if (pthread_create(&thread, NULL, answer_thread, a) == 0)
        pthread_detach(thread);
    else
        g_turns_given--, free(a);
    pthread_mutex_unlock(&g_turn_lock);
}

static void copy(char *dst, const char *src, size_t size)
{
    snprintf(dst, size, "%s", src != NULL ? src : "");
}

/* ---------- the session ---------- */

/* registered sub-objects of the wrapper's callback blocks */
static void *g_room_cb, *g_event_cb, *g_device_cb, *g_engine_cb, *g_player_cb, *g_publisher_cb,
    *g_record_cb, *g_im_cb, *g_relay_cb, *g_reliable_cb, *g_aux_cb, *g_crypt_cb, *g_side_cb,
    *g_render_cb, *g_mix_cb, *g_licence_cb, *g_capture_factory[2], *g_filter_factory[2];

static bool g_init;
static unsigned g_app_id;
static char g_user_id[64], g_user_name[256];
static char g_room[128], g_room_name[256];
static int g_role;
static int g_seq;

typedef struct {
    bool on;
    char id[256], title[256], params[512], extra[1024];
    int flag;
    bool preview, camera, mirror;
    void *view;
    char camera_id[512];
    int bitrate, fps, width, height;
} channel;
static channel g_pub[2];

typedef struct {
    bool on;
    char id[256], params[512];
    void *view;
    int volume, view_mode;
    bool audio, video;
} played;
static played g_play[MAX_PLAY];

static char g_mic[512], g_speaker[512];
typedef struct { char id[512]; int mic_volume, speaker_volume, simple_volume; bool mic_mute, speaker_mute, simple_mute; } device_level;
static device_level g_levels[16];
static int g_level_count;
static int g_reliable_seq;
static uint64_t g_message_id;

/* settings the wrapper hands over and nothing here reads back */
static char g_log_dir[512], g_platform[512], g_token[512], g_config[512];
static bool g_verbose, g_test_env, g_mic_on = true, g_speaker_on = true;
static int g_audio_bitrate, g_business_type, g_play_volume = 100;

static bool in_room(void) { return g_init && g_room[0] != 0; }
static int next_seq(void) { return ++g_seq; }
static int channel_index(int ch) { return ch == 1 ? 1 : 0; }

static played *find_played(const char *id)
{
    for (int i = 0; i < MAX_PLAY; i++)
        if (g_play[i].on && id != NULL && strcmp(g_play[i].id, id) == 0)
            return &g_play[i];
    return NULL;
}

static bool is_published(const char *id)
{
    for (int i = 0; i < 2; i++)
        if (g_pub[i].on && strcmp(g_pub[i].id, id) == 0)
            return true;
    return false;
}

static void leave_room(void) /* stops publishing and playing */
{
    g_pub[0].on = g_pub[1].on = false;
    memset(g_play, 0, sizeof g_play);
    g_room[0] = 0;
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

static bool has_device(const char *id, int kind) /* 0 mic, 1 speaker, 2 camera */
{
    device_info list[16];
    int n = kind == 2 ? list_video(list, 16) : list_audio(kind, list, 16);
    for (int i = 0; id != NULL && i < n; i++)
        if (strcmp(list[i].id, id) == 0)
            return true;
    return false;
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
    copy(g_pub[channel_index(ch)].camera_id, id, sizeof g_pub[0].camera_id);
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

/* ---------- callback registration ---------- */

#define REGISTER(name, slot, type) \
    EXPORT type name(void *cb) { pthread_mutex_lock(&g_lock); slot = cb; remember_domain(); pthread_mutex_unlock(&g_lock); return (type)1; }
REGISTER(awq, g_room_cb, bool)      /* IRoomCallback */
REGISTER(ave, g_player_cb, bool)    /* ILivePlayerCallback */
REGISTER(awm, g_publisher_cb, bool) /* ILivePublisherCallback */
REGISTER(awc, g_im_cb, bool)        /* IIMCallback */
REGISTER(aun, g_engine_cb, bool)    /* IAVEngineCallback */
REGISTER(avq, g_relay_cb, bool)     /* IRelayCallback */
REGISTER(auf, g_reliable_cb, bool)  /* IReliableMessageCallback */
REGISTER(auo, g_record_cb, bool)    /* IMirivanAudioRecordCallback */
REGISTER(ask, g_aux_cb, bool)       /* aux audio */
REGISTER(axm, g_render_cb, bool)    /* external render */
REGISTER(axj, g_mix_cb, bool)       /* mix stream */
EXPORT void axc(void *cb) { pthread_mutex_lock(&g_lock); g_device_cb = cb; pthread_mutex_unlock(&g_lock); } /* IMirivanDeviceStateCallback */
EXPORT void avl(void *cb) { pthread_mutex_lock(&g_lock); g_event_cb = cb; pthread_mutex_unlock(&g_lock); } /* IMirivanLiveEventCallback */
EXPORT void asn(void *cb) { pthread_mutex_lock(&g_lock); g_crypt_cb = cb; pthread_mutex_unlock(&g_lock); } /* audio encrypt/decrypt */
EXPORT void axe(void *cb) { pthread_mutex_lock(&g_lock); g_side_cb = cb; pthread_mutex_unlock(&g_lock); } /* media side info */
EXPORT void axp(void *cb) { pthread_mutex_lock(&g_lock); g_licence_cb = cb; pthread_mutex_unlock(&g_lock); } /* licence */
EXPORT void axk(void *f, int ch) { g_capture_factory[channel_index(ch)] = f; } /* video capture factory */
EXPORT void axl(void *f, int ch) { g_filter_factory[channel_index(ch)] = f; } /* video filter factory */
EXPORT void *asp(void) { return NULL; } /* external audio device: none */

/* ---------- SDK, user, room ---------- */

static void run_init(answer *a)
{
    void *args[] = { a->target, &a->n1 };
    forward("LiveRoomOnInitSDK", 2, args);
}

static void run_login(answer *a)
{
    unsigned count = 0; /* this process holds the only session: no one else's streams */
    void *args[] = { a->target, &a->n1, a->s1, NULL, &count };
    forward("LiveRoomOnLoginRoom", 5, args);
}

EXPORT bool aue(unsigned app_id, const unsigned char *sign, int length) /* InitSDK */
{
    if (sign == NULL || length <= 0)
        return false;
    pthread_mutex_lock(&g_lock);
    remember_domain();
    g_init = true;
    g_app_id = app_id;
    answer *a = new_answer(run_init, &g_room_cb);
    a->n1 = 0;
    send_answer(a);
    pthread_mutex_unlock(&g_lock);
    return true;
}

EXPORT bool UnInitSDK(void)
{
    pthread_mutex_lock(&g_lock);
    bool was = g_init;
    leave_room();
    g_init = false;
    pthread_mutex_unlock(&g_lock);
    return was;
}

EXPORT bool SetUser(const char *id, const char *name)
{
    if (id == NULL || name == NULL || id[0] == 0 || name[0] == 0 || strlen(id) >= sizeof g_user_id || strlen(name) >= sizeof g_user_name)
        return false;
    pthread_mutex_lock(&g_lock);
    copy(g_user_id, id, sizeof g_user_id);
    copy(g_user_name, name, sizeof g_user_name);
    pthread_mutex_unlock(&g_lock);
    return true;
}

EXPORT bool awr(const char *room, int role, const char *name) /* LoginRoom */
{
    if (room == NULL || room[0] == 0 || strlen(room) >= sizeof g_room)
        return false;
    pthread_mutex_lock(&g_lock);
    bool ok = g_init && g_user_id[0] != 0;
    if (ok) {
        leave_room();
        copy(g_room, room, sizeof g_room);
        copy(g_room_name, name, sizeof g_room_name);
        g_role = role;
        answer *a = new_answer(run_login, &g_room_cb);
        copy(a->s1, room, sizeof a->s1);
        send_answer(a);
    }
    pthread_mutex_unlock(&g_lock);
    return ok;
}

EXPORT bool LogoutRoom(void)
{
    pthread_mutex_lock(&g_lock);
    bool was = in_room();
    leave_room();
    pthread_mutex_unlock(&g_lock);
    return was;
}

/* ---------- custom commands and messages ---------- */

static void run_command_result(answer *a)
{
    void *args[] = { a->target, &a->n1, &a->n2, a->s1 };
    forward("LiveRoomOnSendCustomCommand", 4, args);
}

static void run_command_received(answer *a)
{
    void *args[] = { a->target, a->s2, a->data, a->data + 512, a->s1 };
    forward("LiveRoomOnRecvCustomCommand", 5, args);
}

typedef struct { char id[64]; char name[256]; } room_user; /* the SDK's MirivanUser */

EXPORT int SendCustomCommand(const room_user *members, unsigned count, const char *content)
{
    pthread_mutex_lock(&g_lock);
    int seq = -1;
    if (in_room() && members != NULL && count > 0) {
        seq = next_seq();
        answer *a = new_answer(run_command_result, &g_room_cb);
        a->n1 = 0;
        a->n2 = seq;
        copy(a->s1, g_room, sizeof a->s1);
        send_answer(a);
        for (unsigned i = 0; i < count; i++) {
            if (strncmp(members[i].id, g_user_id, sizeof members[i].id) != 0)
                continue;
            a = new_answer(run_command_received, &g_room_cb); /* the only member here is this user */
            copy(a->s1, g_room, sizeof a->s1);
            copy(a->s2, g_user_id, sizeof a->s2);
            copy((char *)a->data, g_user_name, 512);
            copy((char *)a->data + 512, content, 700);
            send_answer(a);
        }
    }
    pthread_mutex_unlock(&g_lock);
    return seq;
}

static void run_room_message(answer *a)
{
    void *args[] = { a->target, &a->n1, a->s1, &a->n2, &a->n3 };
    forward("ForwardSendRoomMessage", 5, args);
}

static void run_big_room_message(answer *a)
{
    void *args[] = { a->target, &a->n1, a->s1, &a->n2, a->s2 };
    forward("ForwardSendBigRoomMessage", 5, args);
}

static void run_relay(answer *a)
{
    void *args[] = { a->target, &a->n1, a->s1, &a->n2, &a->n3, a->s2 };
    forward("ForwardRelay", 6, args);
}

static void run_reliable(answer *a)
{
    void *args[] = { a->target, &a->n1, a->s1, &a->n2, a->s2, &a->n3 };
    forward("ForwardSendReliableMessage", 6, args);
}

/* Queues a send result for the room; -1 (nothing sent) outside a room or without content. */
static int send_message(void (*run)(answer *), void **slot, const char *content, const char *s2, uint64_t n3)
{
    pthread_mutex_lock(&g_lock);
    int seq = -1;
    if (in_room() && content != NULL && content[0] != 0) {
        seq = next_seq();
        answer *a = new_answer(run, slot);
        a->n2 = seq;
        a->n3 = n3;
        copy(a->s1, g_room, sizeof a->s1);
        copy(a->s2, s2, sizeof a->s2);
        send_answer(a);
    }
    pthread_mutex_unlock(&g_lock);
    return seq;
}

EXPORT int SendRoomMessage(int type, int category, int priority, const char *content)
{
    return send_message(run_room_message, &g_im_cb, content, "", __atomic_add_fetch(&g_message_id, 1, __ATOMIC_SEQ_CST));
}

EXPORT int SendBigRoomMessage(int type, int category, const char *content)
{
    char id[64];
    snprintf(id, sizeof id, "%llu", (unsigned long long)__atomic_add_fetch(&g_message_id, 1, __ATOMIC_SEQ_CST));
    return send_message(run_big_room_message, &g_im_cb, content, id, 0);
}

EXPORT int SendRelayData(int type, const char *data)
{
    return send_message(run_relay, &g_relay_cb, data, "", (uint64_t)type);
}

EXPORT int SendReliableMessage(const char *content, const char *type, unsigned last_seq)
{
    return send_message(run_reliable, &g_reliable_cb, content, type, (uint64_t)__atomic_add_fetch(&g_reliable_seq, 1, __ATOMIC_SEQ_CST));
}

/* ---------- co-hosting: no other user is in the room to answer ---------- */

static void run_join_live(answer *a)
{
    void *args[] = { a->target, &a->n1, a->s1, a->s2, &a->n2 };
    forward(a->data[0] ? "ForwardInviteJoinLiveResponse" : "ForwardJoinLiveResponse", 5, args);
}

static int join_live(void **slot, bool invite, const char *user)
{
    pthread_mutex_lock(&g_lock);
    int seq = -1;
    if (in_room()) {
        seq = next_seq();
        answer *a = new_answer(run_join_live, slot);
        a->n1 = 1; /* refused: nobody answers */
        a->n2 = seq;
        a->data[0] = invite;
        copy(a->s1, user, sizeof a->s1);
        send_answer(a);
    }
    pthread_mutex_unlock(&g_lock);
    return seq;
}

EXPORT int GetJoinLiveUserID(void) { return join_live(&g_player_cb, false, ""); } /* RequestJoinLive */
EXPORT int InviteJoinLive(const char *user) { return join_live(&g_publisher_cb, true, user); }

EXPORT int EndJoinLive(const char *user) /* answered on the custom-command path: user not here */
{
    pthread_mutex_lock(&g_lock);
    int seq = -1;
    if (in_room()) {
        seq = next_seq();
        answer *a = new_answer(run_command_result, &g_room_cb);
        a->n1 = 1;
        a->n2 = seq;
        copy(a->s1, g_room, sizeof a->s1);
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
    forward("ForwardPublishStateUpdate", 4, args);
}

static void run_preview_snapshot(answer *a)
{
    void *args[] = { a->target, &a->n1, NULL }; /* no camera frames here: no image */
    forward("ForwardPreviewSnapshot", 3, args);
}

EXPORT bool SetPreviewView(void *view, int ch)
{
    pthread_mutex_lock(&g_lock);
    g_pub[channel_index(ch)].view = view;
    pthread_mutex_unlock(&g_lock);
    return true;
}

EXPORT bool StartPreview(int ch)
{
    pthread_mutex_lock(&g_lock);
    bool ok = g_init;
    if (ok)
        g_pub[channel_index(ch)].preview = true;
    pthread_mutex_unlock(&g_lock);
    return ok;
}

EXPORT bool StopPreview(int ch)
{
    pthread_mutex_lock(&g_lock);
    bool was = g_pub[channel_index(ch)].preview;
    g_pub[channel_index(ch)].preview = false;
    pthread_mutex_unlock(&g_lock);
    return was;
}

EXPORT bool TakeSnapshotPreview(int ch)
{
    pthread_mutex_lock(&g_lock);
    bool ok = g_pub[channel_index(ch)].preview;
    if (ok) {
        answer *a = new_answer(run_preview_snapshot, &g_publisher_cb);
        a->n1 = ch;
        send_answer(a);
    }
    pthread_mutex_unlock(&g_lock);
    return ok;
}

EXPORT bool StartPublishing(const char *title, const char *id, int flag, const char *params, int ch)
{
    if (id == NULL || id[0] == 0 || strlen(id) >= sizeof g_pub[0].id)
        return false;
    pthread_mutex_lock(&g_lock);
    channel *c = &g_pub[channel_index(ch)];
    bool ok = in_room() && !(is_published(id) && strcmp(c->id, id) != 0);
    if (ok) {
        c->on = true;
        copy(c->id, id, sizeof c->id);
        copy(c->title, title, sizeof c->title);
        copy(c->params, params, sizeof c->params);
        c->flag = flag;
        answer *a = new_answer(run_publish_state, &g_publisher_cb);
        a->n1 = 0;
        copy(a->s1, id, sizeof a->s1);
        send_answer(a);
    }
    pthread_mutex_unlock(&g_lock);
    return ok;
}

EXPORT bool StopPublishing(int flag, const char *message, int ch)
{
    pthread_mutex_lock(&g_lock);
    bool was = g_pub[channel_index(ch)].on;
    g_pub[channel_index(ch)].on = false;
    pthread_mutex_unlock(&g_lock);
    return was;
}

EXPORT bool SetPublishStreamExtraInfo(const char *extra, int ch)
{
    pthread_mutex_lock(&g_lock);
    copy(g_pub[channel_index(ch)].extra, extra, sizeof g_pub[0].extra);
    pthread_mutex_unlock(&g_lock);
    return true;
}

#define CHANNEL_SET(name, field) \
    EXPORT bool name(int v, int ch) { pthread_mutex_lock(&g_lock); g_pub[channel_index(ch)].field = v; pthread_mutex_unlock(&g_lock); return true; }
CHANNEL_SET(SetVideoBitrate, bitrate)
CHANNEL_SET(SetVideoFPS, fps)
EXPORT bool EnableCamera(bool on, int ch) { g_pub[channel_index(ch)].camera = on; return true; }
EXPORT bool EnablePreviewMirror(bool on, int ch) { g_pub[channel_index(ch)].mirror = on; return true; }
EXPORT bool SetVideoEncodeResolution(int w, int h, int ch) { g_pub[channel_index(ch)].width = w; g_pub[channel_index(ch)].height = h; return w > 0 && h > 0; }
EXPORT bool SetVideoCaptureResolution(int w, int h, int ch) { return w > 0 && h > 0; }
EXPORT bool EnableMic(bool on) { g_mic_on = on; return true; }
EXPORT bool EnableSpeaker(bool on) { g_speaker_on = on; return true; }
EXPORT bool SetAudioBitrate(int v) { g_audio_bitrate = v; return v > 0; }

/* ---------- playing ---------- */

static void run_play_state(answer *a)
{
    void *args[] = { a->target, &a->n1, a->s1 };
    forward("ForwardPlayStateUpdate", 3, args);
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
    if (id == NULL || id[0] == 0 || strlen(id) >= sizeof g_play[0].id)
        return false;
    pthread_mutex_lock(&g_lock);
    played *p = find_played(id);
    for (int i = 0; p == NULL && i < MAX_PLAY; i++)
        if (!g_play[i].on)
            p = &g_play[i];
    bool ok = in_room() && p != NULL;
    if (ok) {
        memset(p, 0, sizeof *p);
        p->on = p->audio = p->video = true;
        p->view = view;
        p->volume = g_play_volume;
        copy(p->id, id, sizeof p->id);
        copy(p->params, info != NULL ? info->params : "", sizeof p->params);
        answer *a = new_answer(run_play_state, &g_player_cb);
        a->n1 = is_published(id) ? 0 : 1;
        copy(a->s1, id, sizeof a->s1);
        send_answer(a);
    }
    pthread_mutex_unlock(&g_lock);
    return ok;
}

EXPORT bool StopPlayingStream(const char *id)
{
    pthread_mutex_lock(&g_lock);
    played *p = find_played(id);
    if (p != NULL)
        p->on = false;
    pthread_mutex_unlock(&g_lock);
    return p != NULL;
}

EXPORT bool UpdatePlayView(void *view, const char *id)
{
    pthread_mutex_lock(&g_lock);
    played *p = find_played(id);
    if (p != NULL)
        p->view = view;
    pthread_mutex_unlock(&g_lock);
    return p != NULL;
}

EXPORT bool SetPlayVolume(int volume, const char *id) /* every stream when id is null */
{
    pthread_mutex_lock(&g_lock);
    played *p = find_played(id);
    if (id == NULL) {
        g_play_volume = volume;
        for (int i = 0; i < MAX_PLAY; i++)
            g_play[i].volume = volume;
    } else if (p != NULL) {
        p->volume = volume;
    }
    pthread_mutex_unlock(&g_lock);
    return id == NULL || p != NULL;
}

EXPORT bool SetViewMode(int mode, const char *id)
{
    pthread_mutex_lock(&g_lock);
    played *p = find_played(id);
    if (p != NULL)
        p->view_mode = mode;
    pthread_mutex_unlock(&g_lock);
    return p != NULL;
}

EXPORT int ActivateAudioPlayStream(const char *id, bool on)
{
    pthread_mutex_lock(&g_lock);
    played *p = find_played(id);
    if (p != NULL)
        p->audio = on;
    pthread_mutex_unlock(&g_lock);
    return p != NULL;
}

EXPORT int ActivateVideoPlayStream(const char *id, bool on, int layer)
{
    pthread_mutex_lock(&g_lock);
    played *p = find_played(id);
    if (p != NULL)
        p->video = on;
    pthread_mutex_unlock(&g_lock);
    return p != NULL;
}

EXPORT float GetSoundLevel(const char *id) { return 0.0f; }  /* no audio here */
EXPORT float GetCaptureSoundLevel(void) { return 0.0f; }
EXPORT int GetMaxPlayChannelCount(void) { return MAX_PLAY; }

/* ---------- mix stream ---------- */

static void run_mix(answer *a)
{
    void *args[] = { a->target, a->data, a->s1, &a->n2 };
    forward("alo", 4, args);
}

/* The config's input list (4-byte pointer at 540, count at 544; 532-byte entries with the
 * stream ID first). Result error 0 when every input is published in the room, else 1. */
EXPORT bool axi(const unsigned char *config, int seq) /* MixStream */
{
    pthread_mutex_lock(&g_lock);
    bool ok = in_room() && config != NULL && config[0] != 0;
    if (ok) {
        const unsigned char *inputs = (const unsigned char *)(uintptr_t) * (const uint32_t *)(config + 540);
        int count = *(const int *)(config + 544);
        int error = count > 0 ? 0 : 1;
        for (int i = 0; i < count; i++) {
            char id[512];
            copy(id, (const char *)inputs + i * 532, sizeof id);
            if (!is_published(id))
                error = 1;
        }
        answer *a = new_answer(run_mix, &g_mix_cb);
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
EXPORT bool asl(bool on) { return g_aux_cb != NULL; } /* EnableAux: needs a registered aux block */
EXPORT bool asr(bool on, int angle) { return true; } /* EnableVirtualStereo */
EXPORT bool ass(bool on, int mode) { return true; }  /* EnableReverb */
EXPORT void aso(bool on) {}                          /* EnableAudioEncryptDecrypt */
EXPORT void SetMediaSideFlags(bool start, bool audio_only, int type, int sei, int ch) {}
EXPORT void axg(const unsigned char *data, int length, bool packet, int ch) {} /* SendMediaSideInfo */
EXPORT int EnableMixEnginePlayout(bool on) { return 0; }
EXPORT bool EnableExternalRender(bool on, int type) { return true; }
EXPORT bool awl(const char *text) { return false; } /* unclaimed entry points */
EXPORT void atm(const char *text) {}
EXPORT void aws(const char *text) {}
