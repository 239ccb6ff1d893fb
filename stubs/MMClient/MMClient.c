/* Stand-in for the native media engine's client library MMClient.dll, for the calls with which 061's
   SnapshotProvider opens and closes its monitor container and with which garvito.ngp.mmss's MonitorContainer (for
   116's monitor window) connects and disconnects the live sources of its views, and for the list of installed add-on
   packs that 047's AddonPathHelper reads. There is no media engine here: the container only keeps what it was opened
   with and which source each view shows, and no add-on pack is installed, so the add-on list is empty. Built as libMMClient.so beside
   NotificationManager.dll and MONITOR_UI.dll, where Mono looks for "MMClient.dll". */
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
