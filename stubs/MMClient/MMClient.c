/* Stand-in for the native media engine's client library MMClient.dll, for the calls with which 061's
   SnapshotProvider opens and closes its monitor container and with which garvito.ngp.mmss's MonitorContainer (for
   116's monitor window) connects and disconnects the live sources of its views, and for the list of installed add-on
   packs that 047's AddonPathHelper reads, and for what the client calls when it logs in: the server's TLS common name
   and root certificate (038's GrpcConnectionFactory) and the root object that 095's Monitor makes for the server's gRPC
   address and session token. There is no media engine here: the container only keeps what it was opened
   with and which source each view shows, and no add-on pack is installed, so the add-on list is empty. Built as libMMClient.so beside
   NotificationManager.dll and MONITOR_UI.dll, where Mono looks for "MMClient.dll". Below: the monitor, groups and time
   compressor of 095's Monitor, drawn as test pictures (for NVMP, 126, and the client's video models, 083); at the
   end, the sound cards (none here) and the audio tunnel to a speaker (none can be made). */
#include <stdlib.h>
#include <string.h>

typedef struct
{
    char *sponsorHost;
    int port;
    int viewsCount;
    char **sources;
} MonitorContainer;

/* Opens a container for the naming service at sponsorHost:port and returns it through *container; the result is
   the error text, NULL when there is none. */
char *Monitor_CreateContainer(const char *sponsorHost, int port, int viewsCount, void *display, void *hwnd, void **container)
{
    MonitorContainer *c = malloc(sizeof *c);
    if (c == NULL)
        return strdup("out of memory");
    c->sponsorHost = strdup(sponsorHost != NULL ? sponsorHost : "");
    c->port = port;
    c->viewsCount = viewsCount;
    c->sources = calloc(viewsCount > 0 ? viewsCount : 1, sizeof *c->sources);
    *container = c;
    return NULL;
}

/* The view (port) shows the live stream of the source instanceId; a port outside the container's views is ignored. */
void Monitor_ConnectLive(void *container, int port, const char *instanceId, int preroll)
{
    MonitorContainer *c = container;
    if (c == NULL || port < 0 || port >= c->viewsCount)
        return;
    free(c->sources[port]);
    c->sources[port] = strdup(instanceId != NULL ? instanceId : "");
}

void Monitor_Disconnect(void *container, const int *ports, int length)
{
    MonitorContainer *c = container;
    for (int i = 0; c != NULL && i < length; i++)
    {
        if (ports[i] >= 0 && ports[i] < c->viewsCount)
        {
            free(c->sources[ports[i]]);
            c->sources[ports[i]] = NULL;
        }
    }
}

void Monitor_DestroyContainer(void *container)
{
    MonitorContainer *c = container;
    if (c != NULL)
    {
        for (int i = 0; i < c->viewsCount; i++)
            free(c->sources[i]);
        free(c->sources);
        free(c->sponsorHost);
        free(c);
    }
}

/* One installed add-on pack: its key and folder, as null-terminated UTF-16 strings. */
typedef struct
{
    unsigned short *key;
    unsigned short *path;
} AddonInfo;

/* The list of the add-on packs installed with the engine: here an empty one (its count). */
void *AddonHelper_CreateList(void)
{
    return calloc(1, sizeof(int));
}

int AddonHelper_GetCount(void *list)
{
    return list != NULL ? *(int *)list : 0;
}

/* No pack stands at any index of the empty list. */
AddonInfo AddonHelper_GetAddon(void *list, int index)
{
    AddonInfo none = { NULL, NULL };
    return none;
}

void AddonHelper_DestroyList(void *list)
{
    free(list);
}

/* The common name of the server's TLS certificate: that of the server stand-in (stubs/NgpServer). */
const char *SslAuthentication_GetServerCommonName(void)
{
    return "ngp-server";
}

/* No root certificate is built in here: the client takes the server stand-in's from NGP_SERVER_ROOT_CERTIFICATE_PATH. */
const char *SslAuthentication_GetServerRootCertificate(void)
{
    return "";
}

/* The root object of the engine: the gRPC connections (one a domain) over which it would fetch media. */
typedef struct GrpcConnection
{
    char *domain;
    char *url;
    char *tokenKey;
    char *tokenValue;
    struct GrpcConnection *next;
} GrpcConnection;

typedef struct
{
    int logLevel;
    GrpcConnection *connections;
} RootContainer;

static char *copy(const char *text)
{
    return strdup(text != NULL ? text : "");
}

void *RootContainer_CreateForGrpc(const unsigned short *logfilePathUtf16, int logLevel)
{
    RootContainer *root = calloc(1, sizeof *root);
    if (root != NULL)
        root->logLevel = logLevel;
    return root;
}

void RootContainer_ChangeLogLevel(void *root, int logLevel)
{
    if (root != NULL)
        ((RootContainer *)root)->logLevel = logLevel;
}

/* The stand-in writes no logs, so there are none to drop. */
void RootContainer_DropLogs(void *root)
{
}

static GrpcConnection **findConnection(RootContainer *root, const char *domain)
{
    GrpcConnection **c = &root->connections;
    while (*c != NULL && strcmp((*c)->domain, domain != NULL ? domain : "") != 0)
        c = &(*c)->next;
    return c;
}

static void freeConnection(GrpcConnection *c)
{
    free(c->domain);
    free(c->url);
    free(c->tokenKey);
    free(c->tokenValue);
    free(c);
}

void RootContainer_RemoveGrpcConnection(void *root, const char *domain)
{
    if (root == NULL)
        return;
    GrpcConnection **c = findConnection(root, domain);
    if (*c != NULL)
    {
        GrpcConnection *removed = *c;
        *c = removed->next;
        freeConnection(removed);
    }
}

/* The connection of a domain to the server at grpcUrl with its session token (the first of the lists); one added
   again for the same domain replaces the earlier. */
void RootContainer_AddGrpcConnection(void *root, const char *domain, const char *grpcUrl, const char **tokenKeys,
    const char **tokenValues, unsigned int tokensLength, const char *authenticationRealm, const char *certificate,
    int tunelledMMTransportOnly)
{
    if (root == NULL)
        return;
    RootContainer_RemoveGrpcConnection(root, domain);
    GrpcConnection *c = calloc(1, sizeof *c);
    if (c == NULL)
        return;
    c->domain = copy(domain);
    c->url = copy(grpcUrl);
    c->tokenKey = copy(tokensLength > 0 ? tokenKeys[0] : NULL);
    c->tokenValue = copy(tokensLength > 0 ? tokenValues[0] : NULL);
    c->next = ((RootContainer *)root)->connections;
    ((RootContainer *)root)->connections = c;
}

void RootContainer_UpdateGrpcCredentials(void *root, const char *domain, const char *tokenKey, const char *tokenValue)
{
    if (root == NULL)
        return;
    GrpcConnection *c = *findConnection(root, domain);
    if (c == NULL)
        return;
    free(c->tokenKey);
    free(c->tokenValue);
    c->tokenKey = copy(tokenKey);
    c->tokenValue = copy(tokenValue);
}

void RootContainer_Release(void *root)
{
    if (root == NULL)
        return;
    while (((RootContainer *)root)->connections != NULL)
    {
        GrpcConnection *c = ((RootContainer *)root)->connections;
        ((RootContainer *)root)->connections = c->next;
        freeConnection(c);
    }
    free(root);
}

/* Ends the engine at the client's exit; the stand-in has nothing running. */
void Monitor_Shutdown(void)
{
}

/* The monitor that 095's Monitor makes (Monitor_CreateMonitor) and the groups that feed its ports: a live (jitter)
   group shows a source as it comes, an archive group plays a source, here the time compressor's endpoint
   (CreateTimeCompressorEndpointByAccessPoints), at its playback speed or a frame at a time (ArchiveGroup_Advance).
   There is no media: Monitor_Render_QueryResults draws into each video port's texture a test picture of the port's
   frame (a grey field crossed by a light bar at a place set by the frame number, and a dark band for each of the
   low bits of the number, so that a still, a playing and a stepped port look different) and tells it among the
   rendering results. The monitor starts with an empty MonitorContainer, so the container calls above leave it be. */
#include <dlfcn.h>
#include <pthread.h>
#include <stdio.h>
#include <time.h>

#define MONITOR_PORTS 512
#define FRAME_MS 40
#define FRAME_W 320
#define FRAME_H 240

/* An archive group plays from startUs (microseconds since 1970, UTC; set by the sequence it connects and by
   ArchiveGroup_ResetPlayback); a live group shows the clock. */
typedef struct Group
{
    int archive;
    int speedMul, speedDiv;
    double frame;
    struct timespec last;
    unsigned long long startUs;
    int reset; /* set by ArchiveGroup_ResetPlayback: the next Advance shows the frame at the position itself */
} Group;

/* A port shows its group's source (instanceId), answers with the cookie of the last request and keeps its audio. */
typedef struct
{
    Group *group;
    int texture, width, height;
    char source[256];
    int cookie;
    int volume, balance;
} MonitorPort;

typedef struct
{
    MonitorContainer base;
    MonitorPort ports[MONITOR_PORTS];
} Monitor;

static pthread_mutex_t s_monitorLock = PTHREAD_MUTEX_INITIALIZER;

void *Monitor_CreateMonitor(void *root)
{
    Monitor *m = calloc(1, sizeof *m);
    if (m == NULL)
        return NULL;
    m->base.sponsorHost = strdup("");
    m->base.sources = calloc(1, sizeof *m->base.sources);
    return m;
}

static MonitorPort *monitorPort(void *monitor, int port)
{
    return monitor != NULL && port >= 0 && port < MONITOR_PORTS ? &((Monitor *)monitor)->ports[port] : NULL;
}

void Monitor_SetVideoRenderToTextureParams(void *monitor, int port, int width, int height, int texture, int scaling, int streamType)
{
    pthread_mutex_lock(&s_monitorLock);
    MonitorPort *p = monitorPort(monitor, port);
    if (p != NULL)
    {
        p->texture = texture;
        p->width = width;
        p->height = height;
    }
    pthread_mutex_unlock(&s_monitorLock);
}

void Monitor_SetVideoRenderToTextureParamsEx(void *monitor, int port, int width, int height, int texture, int scaling, int streamType,
    int screenWidth, int screenHeight, float greenStreamRatio)
{
    Monitor_SetVideoRenderToTextureParams(monitor, port, width, height, texture, scaling, streamType);
}

/* Application data (object boxes) and the other kinds of port: there is no such data here. */
void Monitor_SetAppDataParams(void *monitor, int port, int magic, int appDataPort)
{
}

void Monitor_SetEmptyParams(void *monitor, int port)
{
}

void Monitor_SetTextDataParams(void *monitor, int port, int textLength)
{
}

/* A video port fed from a storage source (the time compressor's composite picture). */
void Monitor_SetCompositeVideoRenderToTextureParams(void *monitor, int port, const char *storageSourceAP, int width, int height,
    int texture, int scaling, int streamType)
{
    Monitor_SetVideoRenderToTextureParams(monitor, port, width, height, texture, scaling, streamType);
}

/* An audio port's volume and balance, kept as set; there is no sound here. */
void Monitor_SetAudioParams(void *monitor, int port, int volume, int balance)
{
    pthread_mutex_lock(&s_monitorLock);
    MonitorPort *p = monitorPort(monitor, port);
    if (p != NULL)
    {
        p->volume = volume;
        p->balance = balance;
    }
    pthread_mutex_unlock(&s_monitorLock);
}

void Monitor_GetAudioParams(void *monitor, int port, short *volume, short *balance)
{
    pthread_mutex_lock(&s_monitorLock);
    MonitorPort *p = monitorPort(monitor, port);
    *volume = p != NULL ? (short)p->volume : 0;
    *balance = p != NULL ? (short)p->balance : 0;
    pthread_mutex_unlock(&s_monitorLock);
}

/* The ports' media statistics: no port receives media from a network here, so the list is empty. */
void Monitor_GetPortsMediaStatistics(void *monitor, void *(*allocate)(long length))
{
    allocate(0);
}

static void connectGroup(Group *g, void *monitor, const int *ports, int length, const char *instanceId, int cookie)
{
    pthread_mutex_lock(&s_monitorLock);
    for (int i = 0; i < length; i++)
    {
        MonitorPort *p = monitorPort(monitor, ports[i]);
        if (p != NULL)
        {
            p->group = g;
            p->cookie = cookie;
            strncpy(p->source, instanceId != NULL ? instanceId : "", sizeof p->source - 1);
        }
    }
    pthread_mutex_unlock(&s_monitorLock);
}

/* Microseconds since 1970 (UTC) of a posix time text, "yyyyMMddTHHmmss[.ffffff]"; 0 when it is none. */
static unsigned long long parsePosixTime(const char *text)
{
    struct tm t = {0};
    double seconds = 0;
    if (text == NULL || sscanf(text, "%4d%2d%2dT%2d%2d%lf", &t.tm_year, &t.tm_mon, &t.tm_mday, &t.tm_hour, &t.tm_min, &seconds) != 6)
        return 0;
    t.tm_year -= 1900;
    t.tm_mon -= 1;
    return (unsigned long long)timegm(&t) * 1000000ULL + (unsigned long long)(seconds * 1000000.0);
}

/* The recorded intervals of the archive's storage sources, as the server's stand-in (stubs/NgpServer) answers them:
   it writes them to archive-intervals.txt beside the certificate the client is given (NGP_SERVER_ROOT_CERTIFICATE_PATH),
   a line "<storage source> <begin> <end>" each, in microseconds since 1970 (UTC), end 0 for the one still being
   recorded. Read again at each archive connection. */
#define MAX_INTERVALS 256
typedef struct
{
    char source[160];
    unsigned long long begin, end;
} RecordedInterval;

static RecordedInterval s_intervals[MAX_INTERVALS];
static int s_intervalCount = -1;

/* Called with the lock held. */
static void readIntervals(void)
{
    const char *certificate = getenv("NGP_SERVER_ROOT_CERTIFICATE_PATH");
    const char *slash = certificate != NULL ? strrchr(certificate, '/') : NULL;
    char path[1024];
    snprintf(path, sizeof path, "%.*sarchive-intervals.txt", slash != NULL ? (int)(slash - certificate + 1) : 0,
        certificate != NULL ? certificate : "");
    FILE *f = certificate != NULL ? fopen(path, "r") : NULL;
    s_intervalCount = f != NULL ? 0 : -1;
    while (f != NULL && s_intervalCount < MAX_INTERVALS && fscanf(f, "%159s %llu %llu", s_intervals[s_intervalCount].source,
        &s_intervals[s_intervalCount].begin, &s_intervals[s_intervalCount].end) == 3)
        s_intervalCount++;
    if (f != NULL)
        fclose(f);
}

/* Whether the live source (instanceId) is the stream of a camera that the server's stand-in marks off (not activated):
   it writes those streams to cameras-off.txt beside the certificate, a line each, as archive-intervals.txt; such a
   source gives no frame. */
static int isCameraOff(const char *instanceId)
{
    const char *certificate = getenv("NGP_SERVER_ROOT_CERTIFICATE_PATH");
    const char *slash = certificate != NULL ? strrchr(certificate, '/') : NULL;
    char path[1024], line[256];
    snprintf(path, sizeof path, "%.*scameras-off.txt", slash != NULL ? (int)(slash - certificate + 1) : 0,
        certificate != NULL ? certificate : "");
    FILE *f = certificate != NULL && instanceId != NULL ? fopen(path, "r") : NULL;
    int off = 0;
    while (f != NULL && !off && fscanf(f, "%255s", line) == 1)
        off = strstr(instanceId, line) != NULL;
    if (f != NULL)
        fclose(f);
    return off;
}

/* The first time from timeUs on at which the sequence's source (instanceId "<begin time> <source>") has a frame:
   timeUs inside a recorded interval, else the next interval's begin; 0 when none follows (nothing recorded after it,
   or after now). With no intervals known for the source (another server, or a source that is no storage source, such
   as the time compressor's), timeUs itself. Called with the lock held. */
static unsigned long long recordedFrom(const char *instanceId, unsigned long long timeUs)
{
    if (s_intervalCount < 0)
        return timeUs;
    const char *space = strchr(instanceId, ' ');
    const char *source = space != NULL ? space + 1 : instanceId;
    struct timespec now;
    clock_gettime(CLOCK_REALTIME, &now);
    unsigned long long nowUs = (unsigned long long)now.tv_sec * 1000000ULL + (unsigned long long)now.tv_nsec / 1000, next = 0;
    int known = 0;
    for (int i = 0; i < s_intervalCount; i++)
    {
        RecordedInterval *r = &s_intervals[i];
        unsigned long long end = r->end != 0 ? r->end : nowUs;
        if (strcmp(r->source, source) != 0)
            continue;
        known = 1;
        if (end <= timeUs)
            continue;
        if (r->begin <= timeUs)
            return timeUs;
        if (next == 0 || r->begin < next)
            next = r->begin;
    }
    return known ? next : timeUs;
}

typedef struct
{
    Group group;
    Monitor *monitor;
} MonitorGroup;

/* A group of the monitor: a live one plays from the start, an archive one is still until given a speed. */
static void *createMonitorGroup(void *monitor, int archive)
{
    MonitorGroup *g = calloc(1, sizeof *g);
    if (g == NULL)
        return NULL;
    g->group.archive = archive;
    g->group.speedMul = archive ? 0 : 1;
    g->group.speedDiv = 1;
    clock_gettime(CLOCK_MONOTONIC, &g->group.last);
    g->monitor = monitor;
    return g;
}

/* The group goes, and its ports show nothing any more. */
static void destroyMonitorGroup(void *group)
{
    MonitorGroup *g = group;
    if (g == NULL)
        return;
    pthread_mutex_lock(&s_monitorLock);
    for (int i = 0; g->monitor != NULL && i < MONITOR_PORTS; i++)
        if (g->monitor->ports[i].group == &g->group)
            g->monitor->ports[i].group = NULL;
    pthread_mutex_unlock(&s_monitorLock);
    free(g);
}

void *Monitor_CreateJitterGroup(void *monitor, int msLowerBound, int msUpperBound)
{
    return createMonitorGroup(monitor, 0);
}

void JitterGroup_Connect(void *group, int port, const char *instanceId, int preroll)
{
    if (group != NULL && !isCameraOff(instanceId))
        connectGroup(&((MonitorGroup *)group)->group, ((MonitorGroup *)group)->monitor, &port, 1, instanceId, 0);
}

void JitterGroup_Destroy(void *group)
{
    destroyMonitorGroup(group);
}

void *Monitor_CreateArchiveGroup(void *monitor, int multithreaded)
{
    return createMonitorGroup(monitor, 1);
}

/* The sequence's instance id (CreatePullStylePlannedSequenceSourceFromAccessPoints) starts with its begin time. */
void ArchiveGroup_Connect(void *group, const int *ports, int length, const char *instanceId, int cookie)
{
    if (group == NULL)
        return;
    unsigned long long begin = parsePosixTime(instanceId);
    if (begin != 0)
        ((MonitorGroup *)group)->group.startUs = begin;
    pthread_mutex_lock(&s_monitorLock);
    readIntervals();
    pthread_mutex_unlock(&s_monitorLock);
    connectGroup(&((MonitorGroup *)group)->group, ((MonitorGroup *)group)->monitor, ports, length, instanceId, cookie);
}

/* A planned sequence over the archive sources, named "<begin time> <first source>". */
char *CreatePullStylePlannedSequenceSourceFromAccessPoints(void *monitor, const char **sources, int sourcesCount, const char *beginTime,
    int position, int isReverse)
{
    const char *source = sourcesCount > 0 && sources[0] != NULL ? sources[0] : "";
    const char *begin = beginTime != NULL ? beginTime : "";
    char *instance = malloc(strlen(begin) + strlen(source) + 2);
    if (instance != NULL)
        sprintf(instance, "%s %s", begin, source);
    return instance;
}

/* The archive position of the row of port settings (a C vconn_port_endpoint_setting_t: port, cookie, start time
   in microseconds since 1970, start position): the group goes there and answers with the new cookies. A position
   asked for exactly stays where it is, recorded or not; the nearest key frame (3, 017's NearestAdjusted) is the next
   recorded one. */
typedef struct
{
    int port, cookie;
    unsigned long long startTime;
    int startPos;
} PortEndpointSetting;

int ArchiveGroup_ResetPlayback(void *group, int mode, PortEndpointSetting *settings, int length)
{
    if (group == NULL || length <= 0)
        return 0;
    pthread_mutex_lock(&s_monitorLock);
    MonitorGroup *g = group;
    clock_gettime(CLOCK_MONOTONIC, &g->group.last);
    g->group.frame = 0;
    g->group.reset = 1;
    g->group.startUs = settings[0].startTime;
    MonitorPort *first = monitorPort(g->monitor, settings[0].port);
    if (settings[0].startPos == 3 && first != NULL && recordedFrom(first->source, g->group.startUs) != 0)
        g->group.startUs = recordedFrom(first->source, g->group.startUs);
    for (int i = 0; i < length; i++)
    {
        MonitorPort *p = monitorPort(g->monitor, settings[i].port);
        if (p != NULL && p->group == &g->group)
            p->cookie = settings[i].cookie;
    }
    pthread_mutex_unlock(&s_monitorLock);
    return 1;
}

void ArchiveGroup_RemovePort(void *group, int port)
{
    pthread_mutex_lock(&s_monitorLock);
    MonitorPort *p = group != NULL ? monitorPort(((MonitorGroup *)group)->monitor, port) : NULL;
    if (p != NULL && p->group == &((MonitorGroup *)group)->group)
        p->group = NULL;
    pthread_mutex_unlock(&s_monitorLock);
}

/* Breakpoints (a callback when playback reaches a time): none is ever reached here. */
int ArchiveGroup_AddBreakpoint(void *group, const char *timestamp, void *callback)
{
    static int s_breakpoint;
    return ++s_breakpoint;
}

void ArchiveGroup_RemoveBreakpoint(void *group, int id)
{
}

void ArchiveGroup_Destroy(void *group)
{
    destroyMonitorGroup(group);
}

int ArchiveGroup_IsReverse(void *group)
{
    return 0;
}

/* Brings the group's frame up to now at its speed. Called with the lock held. */
static void advanceGroup(Group *g)
{
    struct timespec now;
    clock_gettime(CLOCK_MONOTONIC, &now);
    double ms = (now.tv_sec - g->last.tv_sec) * 1000.0 + (now.tv_nsec - g->last.tv_nsec) / 1000000.0;
    if (g->speedDiv != 0)
        g->frame += ms / FRAME_MS * g->speedMul / g->speedDiv;
    g->reset &= g->speedMul == 0;
    g->last = now;
}

int ArchiveGroup_SetPlaybackSpeed(void *group, short speedMul, short speedDiv)
{
    if (group == NULL)
        return 0;
    pthread_mutex_lock(&s_monitorLock);
    Group *g = &((MonitorGroup *)group)->group;
    advanceGroup(g);
    g->speedMul = speedMul;
    g->speedDiv = speedDiv;
    pthread_mutex_unlock(&s_monitorLock);
    return 1;
}

/* One frame on (the first after a playback reset: the frame at the position, as the engine decodes it then); a group
   that plays keeps playing. */
void ArchiveGroup_Advance(void *group)
{
    if (group == NULL)
        return;
    pthread_mutex_lock(&s_monitorLock);
    Group *g = &((MonitorGroup *)group)->group;
    advanceGroup(g);
    g->frame = g->reset ? g->frame : (long)g->frame + 1;
    g->reset = 0;
    pthread_mutex_unlock(&s_monitorLock);
}

/* The time compressor's endpoint: an archive source of the given storages; it is named after them. */
char *CreateTimeCompressorEndpointByAccessPoints(void *monitor, const char *vmdaStorageSource, const char *archiveStorageSource,
    float areaIntersect, const char *timeDiffBetweenTracks, unsigned int maxObjOnFrame, const char *searchingTimeInterval,
    const char *timeStep, const char *startTime, const char *stopTime, const void *trackIds, int trackIdsCount)
{
    const char *source = archiveStorageSource != NULL ? archiveStorageSource : "";
    char *instance = malloc(strlen(source) + 16);
    if (instance != NULL)
    {
        strcpy(instance, source);
        strcat(instance, "/TimeCompressor");
    }
    return instance;
}

void DestroyTimeCompressorEndpoint(void *monitor, const char *endpoint)
{
}

typedef struct
{
    int viewport, width, height, cookie;
    unsigned long long timestamp;
    unsigned int texTarget, texId;
    float texAtlasW, texAtlasH;
    unsigned int programId;
    int padding;
} VideoRenderingResults;

#define GL_TEXTURE_2D 0x0DE1
#define GL_TEXTURE_RECTANGLE_ARB 0x84F5
#define GL_EXTENSIONS 0x1F03
#define GL_RGB 0x1907
#define GL_UNSIGNED_BYTE 0x1401
#define GL_TEXTURE_MIN_FILTER 0x2801
#define GL_TEXTURE_MAG_FILTER 0x2800
#define GL_LINEAR 0x2601

/* A 5x7 font (rows of 5 bits, top first) for the letters, digits and the few signs of the picture's text;
   lower case is drawn as upper case, other characters as blanks. */
static const char s_glyphChars[] = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ:-./_";
static const unsigned char s_glyphs[][7] = {
    {0x0E, 0x11, 0x13, 0x15, 0x19, 0x11, 0x0E}, {0x04, 0x0C, 0x04, 0x04, 0x04, 0x04, 0x0E},
    {0x0E, 0x11, 0x01, 0x02, 0x04, 0x08, 0x1F}, {0x1F, 0x02, 0x04, 0x02, 0x01, 0x11, 0x0E},
    {0x02, 0x06, 0x0A, 0x12, 0x1F, 0x02, 0x02}, {0x1F, 0x10, 0x1E, 0x01, 0x01, 0x11, 0x0E},
    {0x06, 0x08, 0x10, 0x1E, 0x11, 0x11, 0x0E}, {0x1F, 0x01, 0x02, 0x04, 0x08, 0x08, 0x08},
    {0x0E, 0x11, 0x11, 0x0E, 0x11, 0x11, 0x0E}, {0x0E, 0x11, 0x11, 0x0F, 0x01, 0x02, 0x0C},
    {0x0E, 0x11, 0x11, 0x1F, 0x11, 0x11, 0x11}, {0x1E, 0x11, 0x11, 0x1E, 0x11, 0x11, 0x1E},
    {0x0E, 0x11, 0x10, 0x10, 0x10, 0x11, 0x0E}, {0x1C, 0x12, 0x11, 0x11, 0x11, 0x12, 0x1C},
    {0x1F, 0x10, 0x10, 0x1E, 0x10, 0x10, 0x1F}, {0x1F, 0x10, 0x10, 0x1E, 0x10, 0x10, 0x10},
    {0x0E, 0x11, 0x10, 0x17, 0x11, 0x11, 0x0F}, {0x11, 0x11, 0x11, 0x1F, 0x11, 0x11, 0x11},
    {0x0E, 0x04, 0x04, 0x04, 0x04, 0x04, 0x0E}, {0x07, 0x02, 0x02, 0x02, 0x02, 0x12, 0x0C},
    {0x11, 0x12, 0x14, 0x18, 0x14, 0x12, 0x11}, {0x10, 0x10, 0x10, 0x10, 0x10, 0x10, 0x1F},
    {0x11, 0x1B, 0x15, 0x15, 0x11, 0x11, 0x11}, {0x11, 0x11, 0x19, 0x15, 0x13, 0x11, 0x11},
    {0x0E, 0x11, 0x11, 0x11, 0x11, 0x11, 0x0E}, {0x1E, 0x11, 0x11, 0x1E, 0x10, 0x10, 0x10},
    {0x0E, 0x11, 0x11, 0x11, 0x15, 0x12, 0x0D}, {0x1E, 0x11, 0x11, 0x1E, 0x14, 0x12, 0x11},
    {0x0F, 0x10, 0x10, 0x0E, 0x01, 0x01, 0x1E}, {0x1F, 0x04, 0x04, 0x04, 0x04, 0x04, 0x04},
    {0x11, 0x11, 0x11, 0x11, 0x11, 0x11, 0x0E}, {0x11, 0x11, 0x11, 0x11, 0x11, 0x0A, 0x04},
    {0x11, 0x11, 0x11, 0x15, 0x15, 0x15, 0x0A}, {0x11, 0x11, 0x0A, 0x04, 0x0A, 0x11, 0x11},
    {0x11, 0x11, 0x11, 0x0A, 0x04, 0x04, 0x04}, {0x1F, 0x01, 0x02, 0x04, 0x08, 0x10, 0x1F},
    {0x00, 0x0C, 0x0C, 0x00, 0x0C, 0x0C, 0x00}, {0x00, 0x00, 0x00, 0x1F, 0x00, 0x00, 0x00},
    {0x00, 0x00, 0x00, 0x00, 0x00, 0x0C, 0x0C}, {0x01, 0x01, 0x02, 0x04, 0x08, 0x10, 0x10},
    {0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x1F}};

#define GLYPH_SCALE 2

/* Writes the text in white on dark at (x, y) from the picture's top left, each font pixel GLYPH_SCALE pixels wide and high,
   cut at the right edge; the rows are stored bottom first, as a GL texture's are. */
static void drawText(unsigned char *pixels, int x, int y, const char *text)
{
    for (; *text != '\0' && x + 5 * GLYPH_SCALE <= FRAME_W; text++, x += 6 * GLYPH_SCALE)
    {
        char c = *text >= 'a' && *text <= 'z' ? (char)(*text - 'a' + 'A') : *text;
        const char *at = c != '\0' ? strchr(s_glyphChars, c) : NULL;
        if (at == NULL)
            continue;
        for (int row = -GLYPH_SCALE; row < 8 * GLYPH_SCALE; row++)
            for (int col = -GLYPH_SCALE; col < 5 * GLYPH_SCALE && y + row >= 0 && y + row < FRAME_H; col++)
                if (x + col >= 0)
                    memset(&pixels[((FRAME_H - 1 - y - row) * FRAME_W + x + col) * 3], 24, 3);
        const unsigned char *glyph = s_glyphs[at - s_glyphChars];
        for (int row = 0; row < 7 * GLYPH_SCALE; row++)
            for (int col = 0; col < 5 * GLYPH_SCALE; col++)
                if (glyph[row / GLYPH_SCALE] & (0x10 >> (col / GLYPH_SCALE)))
                    memset(&pixels[((FRAME_H - 1 - y - row) * FRAME_W + x + col) * 3], 255, 3);
    }
}

/* The camera's part of a source's access point: its last segment, or the one before an endpoint
   ("hosts/Node1/DeviceIpint.1/SourceEndpoint.video:0:0" gives "DeviceIpint.1", "hosts/Node1/Cameras/Hall" gives
   "Hall"; a storage source's "src.DeviceIpint.1.SourceEndpoint.video:0:0" gives "DeviceIpint.1"); an archive
   sequence's name starts with its begin time, which is skipped. */
static void cameraName(const char *source, char *name, size_t size)
{
    const char *space = strchr(source, ' ');
    const char *begin = space != NULL ? space + 1 : source;
    const char *last = strrchr(begin, '/');
    const char *segment = last != NULL ? last + 1 : begin;
    size_t length = strlen(segment);
    if (last != NULL && strncmp(segment, "SourceEndpoint", 14) == 0)
    {
        const char *previous = last;
        while (previous > begin && previous[-1] != '/')
            previous--;
        segment = previous;
        length = (size_t)(last - previous);
    }
    else if (strncmp(segment, "src.", 4) == 0 && strstr(segment, ".SourceEndpoint") != NULL)
    {
        length = (size_t)(strstr(segment, ".SourceEndpoint") - segment - 4);
        segment += 4;
    }
    if (length >= size)
        length = size - 1;
    memcpy(name, segment, length);
    name[length] = '\0';
}

/* Draws the port's frame into its texture (with the GL context current on the calling thread): the camera's name
   and the frame's local date and time (timeUs, microseconds since 1970) over the test picture. */
static unsigned int drawFrame(MonitorPort *p, long frame, unsigned long long timeUs)
{
    static void *gl;
    static void (*bindTexture)(unsigned int, unsigned int);
    static void (*texImage2D)(unsigned int, int, int, int, int, int, unsigned int, unsigned int, const void *);
    static void (*texParameteri)(unsigned int, unsigned int, int);
    static const unsigned char *(*getString)(unsigned int);
    static unsigned char pixels[FRAME_W * FRAME_H * 3];
    if (gl == NULL)
    {
        gl = dlopen("libGL.so.1", RTLD_NOW | RTLD_GLOBAL);
        if (gl == NULL)
            return GL_TEXTURE_2D;
        bindTexture = dlsym(gl, "glBindTexture");
        texImage2D = dlsym(gl, "glTexImage2D");
        texParameteri = dlsym(gl, "glTexParameteri");
        getString = dlsym(gl, "glGetString");
    }
    const unsigned char *extensions = getString(GL_EXTENSIONS);
    unsigned int target = extensions != NULL && strstr((const char *)extensions, "GL_ARB_texture_rectangle") != NULL ? GL_TEXTURE_RECTANGLE_ARB : GL_TEXTURE_2D;
    int bar = (int)(frame * 4 % FRAME_W);
    for (int y = 0; y < FRAME_H; y++)
        for (int x = 0; x < FRAME_W; x++)
        {
            unsigned char v = (unsigned char)(64 + y);
            if (x >= bar && x < bar + 8)
                v = 230;
            else if (y >= FRAME_H - 16 && (frame >> (x * 8 / FRAME_W)) % 2 == 1)
                v = 20;
            unsigned char *px = &pixels[(y * FRAME_W + x) * 3];
            px[0] = v;
            px[1] = v;
            px[2] = (unsigned char)(v / 2 + 64);
        }
    char text[64];
    cameraName(p->source, text, sizeof text);
    drawText(pixels, 8, 8, text);
    if (timeUs != 0)
    {
        time_t seconds = (time_t)(timeUs / 1000000ULL);
        struct tm local;
        localtime_r(&seconds, &local);
        strftime(text, sizeof text, "%Y-%m-%d", &local);
        drawText(pixels, 8, 32, text);
        strftime(text, sizeof text, "%H:%M:%S", &local);
        drawText(pixels, 8, 56, text);
    }
    bindTexture(target, p->texture);
    texParameteri(target, GL_TEXTURE_MIN_FILTER, GL_LINEAR);
    texParameteri(target, GL_TEXTURE_MAG_FILTER, GL_LINEAR);
    texImage2D(target, 0, GL_RGB, FRAME_W, FRAME_H, 0, GL_RGB, GL_UNSIGNED_BYTE, pixels);
    return target;
}

/* A video result for each port that a group feeds and that has a texture. The counts come in as the arrays' lengths
   and go out as the numbers of results. */
void Monitor_Render_QueryResults(void *monitor, int *countVideo, VideoRenderingResults *video, int *countAppData, void *appData,
    int *countTextData, void *textData)
{
    int n = 0;
    pthread_mutex_lock(&s_monitorLock);
    for (int i = 0; monitor != NULL && i < MONITOR_PORTS && n < *countVideo; i++)
    {
        MonitorPort *p = &((Monitor *)monitor)->ports[i];
        if (p->group == NULL || p->texture == 0)
            continue;
        advanceGroup(p->group);
        /* An archive port shows only its source's recorded frames: one that plays on into a gap goes on at the next
           recorded interval, one still in a gap, or past the last frame, gives an end of stream (a result of width 0,
           083's VideoData.EOS) at its position. */
        int eos = 0;
        if (p->group->archive)
        {
            unsigned long long at = p->group->startUs + (unsigned long long)p->group->frame * FRAME_MS * 1000ULL;
            unsigned long long recorded = recordedFrom(p->source, at);
            if (recorded != at && recorded != 0 && p->group->speedMul > 0)
            {
                p->group->startUs = recorded;
                p->group->frame = 0;
            }
            else if (recorded != at && p->group->startUs == 0)
                continue;
            else if (recorded != at)
                eos = 1;
        }
        memset(&video[n], 0, sizeof video[n]);
        video[n].viewport = i;
        video[n].width = eos ? 0 : FRAME_W;
        video[n].height = eos ? 0 : FRAME_H;
        video[n].cookie = p->cookie;
        if (!p->group->archive)
        {
            struct timespec now;
            clock_gettime(CLOCK_REALTIME, &now);
            video[n].timestamp = (unsigned long long)now.tv_sec * 1000000ULL + (unsigned long long)now.tv_nsec / 1000;
        }
        else
            video[n].timestamp = p->group->startUs != 0
                ? p->group->startUs + (unsigned long long)p->group->frame * FRAME_MS * 1000ULL
                : (unsigned long long)p->group->frame * FRAME_MS;
        if (!eos)
        {
            video[n].texTarget = drawFrame(p, (long)p->group->frame, p->group->startUs != 0 || !p->group->archive ? video[n].timestamp : 0);
            video[n].texId = p->texture;
            /* The texture's size, which 083's VideoData gives its texture: a copy (a search thumbnail's) takes that many pixels. */
            video[n].texAtlasW = FRAME_W;
            video[n].texAtlasH = FRAME_H;
        }
        n++;
    }
    pthread_mutex_unlock(&s_monitorLock);
    *countVideo = n;
    *countAppData = 0;
    *countTextData = 0;
}

/* The client's local integrity check (046's LocalIntegrityChecker): no signed manifests are installed here, so every
   manifest reads as undefined (0, accepted in debug builds only), no file is checked and no file error is listed. */
void *SysIntegrity_CheckManifest_utf16(const unsigned short *manifestFilePathUtf16, int *manifestState, int *nFilesChecked)
{
    *manifestState = 0;
    *nFilesChecked = 0;
    return NULL;
}

int SysIntegrity_ManifestCheckResult_GetNextFileError(void *list, const char **fileName, int *error)
{
    return 0;
}

void SysIntegrity_ManifestCheckResult_Free(void *list)
{
}

/* The client's hardware-decoding option (028's NGPOptionsHelper, after the settings are saved; off in safe mode):
   there are no decoders here, so the choice is only kept. */
static int hwDecodingEnabled = 1;

void Monitor_Enable_HWDecoding(int enable)
{
    hwDecodingEnabled = enable;
}

/* The sound cards that a microphone's sound can be taken from (017's InputDevicesList) and the tunnel that takes it
   to a speaker endpoint (017's LiveAudioGrabConnection): this machine has no sound card, so the list is empty and no
   tunnel can be made (NULL, which the client reports as it does when a connection can't be made). */
typedef struct
{
    int deviceId;
    unsigned char defaultInputDevice;
    const unsigned short *name;
} InputDeviceInfo;

void *InputDevices_CreateList(void *root)
{
    return calloc(1, sizeof(int));
}

int InputDevices_GetCount(void *list)
{
    return 0;
}

InputDeviceInfo InputDevices_GetDeviceInfo(void *list, int index)
{
    InputDeviceInfo none = {0, 0, NULL};
    return none;
}

void InputDevices_DesctroyList(void *list)
{
    free(list);
}

void *SinkEndpoint_CreateAudioGrabberTunnelConnection(void *root, const char *sinkEndpointName, int deviceIndex, int volume)
{
    return NULL;
}

void SinkEndpoint_DestroyAudioGrabberTunnelConnection(void *connection)
{
}
