/* Stand-in for the native CorbaHelpers.dll, for the node querier with which 007's HostNamesList looks for the NGP
   servers of the network (the connection windows of the client, LicenseTool and BackupTool): created with its log
   file and level, asked once to query for NGP nodes, then polled for its results. There is no node discovery here:
   the querier finds no other hosts, so every poll answers an empty list. Built as libCorbaHelpers.so beside
   DRAREREX.BusinessLayer.Utility.dll, where Mono looks for "CorbaHelpers.dll". */
#include <stdlib.h>

typedef struct
{
    int logLevel;
} Querier;

void *Querier_Create2(const unsigned short *logfilePathUtf16, int logLevel)
{
    Querier *q = calloc(1, sizeof *q);
    if (q != NULL)
        q->logLevel = logLevel;
    return q;
}

/* Starts the query; nothing is sent, as no other host is looked for. */
int Querier_Query_Ngp_Nodes(void *querier)
{
    return 0;
}

/* The nodes found, a "node=... domain=... bl-endpoints=... endpoints=..." text each: none. */
char **Querier_GetResults(void *querier, int *count)
{
    *count = 0;
    return NULL;
}

void Querier_FreeResults(char **results, int count)
{
    for (int i = 0; results != NULL && i < count; i++)
        free(results[i]);
    free(results);
}

void Querier_Destroy(void *querier)
{
    free(querier);
}
