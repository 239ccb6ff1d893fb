/* Stand-in for the native media engine's client library MMClient.dll, for the two calls with which 061's
   SnapshotProvider opens and closes its monitor container. There is no media engine here: the container only keeps
   what it was opened with. Built as libMMClient.so beside NotificationManager.dll, where Mono looks for
   "MMClient.dll". */
#include <stdlib.h>
#include <string.h>

typedef struct
{
    char *sponsorHost;
    int port;
    int viewsCount;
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
    *container = c;
    return NULL;
}

void Monitor_DestroyContainer(void *container)
{
    MonitorContainer *c = container;
    if (c != NULL)
    {
        free(c->sponsorHost);
        free(c);
    }
}
