/* Stand-in for the native CorbaHelpers.dll, for the node querier with which 007's HostNamesList looks for the NGP
   servers of the network (the connection windows of the client, LicenseTool and BackupTool): created with its log
   file and level, asked once to query for NGP nodes, then polled for its results. The query is a multicast DNS one
   (RFC 6762) for the service _ngp._tcp.local, sent as a legacy unicast query from a port of its own (answered
   straight to that port), again at doubling intervals while it runs; each poll reads the answers come in since,
   and each node is the TXT record of its service instance ("node=... domain=... bl-endpoints=... endpoints=...",
   as stubs/NgpServer announces it), its strings joined by spaces. Built as libCorbaHelpers.so beside
   DRAREREX.BusinessLayer.Utility.dll, where Mono looks for "CorbaHelpers.dll". */
#include <errno.h>
#include <fcntl.h>
#include <iconv.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>
#include <arpa/inet.h>
#include <netinet/in.h>
#include <sys/socket.h>

#define SERVICE "_ngp._tcp.local"

typedef struct
{
    int logLevel;
    FILE *log;
    int socket;
    time_t nextQuery;
    int interval;
    int count;
    char **names;   /* the service instances found */
    char **texts;   /* their TXT strings, joined by spaces */
} Querier;

/* Writes a line into the log file for a level up to the querier's (10 error, 40 info, as 054's CorbaLogLevelMapper). */
static void logLine(Querier *q, int level, const char *format, ...)
{
    if (q->log == NULL || level > q->logLevel)
        return;
    char stamp[32];
    time_t now = time(NULL);
    strftime(stamp, sizeof stamp, "%Y-%m-%d %H:%M:%S", localtime(&now));
    fprintf(q->log, "%s %s ", stamp, level <= 10 ? "ERROR" : "INFO");
    va_list args;
    va_start(args, format);
    vfprintf(q->log, format, args);
    va_end(args);
    fputc('\n', q->log);
    fflush(q->log);
}

void *Querier_Create2(const unsigned short *logfilePathUtf16, int logLevel)
{
    Querier *q = calloc(1, sizeof *q);
    if (q == NULL)
        return NULL;
    q->logLevel = logLevel;
    size_t length = 0;
    while (logfilePathUtf16 != NULL && logfilePathUtf16[length] != 0)
        length++;
    char path[4096], *in = (char *)logfilePathUtf16, *out = path;
    size_t inLeft = length * 2, outLeft = sizeof path - 1;
    iconv_t utf8 = iconv_open("UTF-8", "UTF-16LE");
    if (length > 0 && utf8 != (iconv_t)-1 && iconv(utf8, &in, &inLeft, &out, &outLeft) != (size_t)-1)
    {
        *out = 0;
        q->log = fopen(path, "a");
    }
    if (utf8 != (iconv_t)-1)
        iconv_close(utf8);
    q->socket = socket(AF_INET, SOCK_DGRAM, 0);
    if (q->socket < 0 || fcntl(q->socket, F_SETFL, O_NONBLOCK) < 0)
        logLine(q, 10, "Cannot open the socket: %s", strerror(errno));
    return q;
}

/* Sends the query (PTR _ngp._tcp.local, class IN) to 224.0.0.251:5353 and sets the time of the next one. */
static int query(Querier *q)
{
    unsigned char message[64] = { 0 }, *p = message + 12;
    message[5] = 1; /* one question */
    for (const char *label = SERVICE, *dot; *label; label = *dot ? dot + 1 : dot)
    {
        dot = strchr(label, '.');
        if (dot == NULL)
            dot = label + strlen(label);
        *p++ = (unsigned char)(dot - label);
        memcpy(p, label, dot - label);
        p += dot - label;
    }
    p++;
    *p++ = 0, *p++ = 12, *p++ = 0, *p++ = 1;
    struct sockaddr_in group = { .sin_family = AF_INET, .sin_port = htons(5353) };
    inet_pton(AF_INET, "224.0.0.251", &group.sin_addr);
    q->nextQuery = time(NULL) + q->interval;
    q->interval = q->interval < 60 ? q->interval * 2 : 60;
    if (sendto(q->socket, message, p - message, 0, (struct sockaddr *)&group, sizeof group) < 0)
    {
        logLine(q, 10, "Cannot send the query for %s: %s", SERVICE, strerror(errno));
        return -1;
    }
    logLine(q, 40, "Query sent for %s", SERVICE);
    return 0;
}

/* Starts the query. */
int Querier_Query_Ngp_Nodes(void *querier)
{
    Querier *q = querier;
    q->interval = 1;
    return query(q);
}

/* Reads the (compressed) name at offset into name, dotted; returns the offset after it, -1 if it is broken. */
static int readName(const unsigned char *message, int length, int offset, char *name, int size)
{
    int end = -1, used = 0, jumps = 0;
    name[0] = 0;
    while (offset < length && message[offset] != 0)
    {
        if ((message[offset] & 0xC0) == 0xC0)
        {
            if (offset + 1 >= length || ++jumps > 64)
                return -1;
            if (end < 0)
                end = offset + 2;
            offset = (message[offset] & 0x3F) << 8 | message[offset + 1];
            continue;
        }
        int label = message[offset];
        if (offset + 1 + label > length || used + label + 2 > size)
            return -1;
        if (used > 0)
            name[used++] = '.';
        memcpy(name + used, message + offset + 1, label);
        used += label;
        name[used] = 0;
        offset += 1 + label;
    }
    if (offset >= length)
        return -1;
    return end < 0 ? offset + 1 : end;
}

/* Keeps the TXT records of the _ngp._tcp instances in an answer, one text a node (the latest). */
static void readAnswer(Querier *q, const unsigned char *message, int length)
{
    char name[256];
    if (length < 12 || !(message[2] & 0x80))
        return;
    int questions = message[4] << 8 | message[5];
    int records = (message[6] << 8 | message[7]) + (message[8] << 8 | message[9]) + (message[10] << 8 | message[11]);
    int offset = 12;
    for (int i = 0; i < questions; i++)
    {
        offset = readName(message, length, offset, name, sizeof name);
        if (offset < 0)
            return;
        offset += 4;
    }
    for (int i = 0; i < records; i++)
    {
        offset = readName(message, length, offset, name, sizeof name);
        if (offset < 0 || offset + 10 > length)
            return;
        int type = message[offset] << 8 | message[offset + 1];
        int dataLength = message[offset + 8] << 8 | message[offset + 9];
        const unsigned char *data = message + offset + 10;
        offset += 10 + dataLength;
        size_t nameLength = strlen(name);
        if (offset > length || type != 16 || nameLength <= strlen(SERVICE) + 1 ||
            strcasecmp(name + nameLength - strlen(SERVICE), SERVICE) != 0 || name[nameLength - strlen(SERVICE) - 1] != '.')
            continue;
        char *text = malloc(dataLength + 1);
        int used = 0;
        for (int at = 0; at < dataLength && at + 1 + data[at] <= dataLength; at += 1 + data[at])
        {
            if (used > 0)
                text[used++] = ' ';
            memcpy(text + used, data + at + 1, data[at]);
            used += data[at];
        }
        text[used] = 0;
        int found = 0;
        while (found < q->count && strcmp(q->names[found], name) != 0)
            found++;
        if (found < q->count && strcmp(q->texts[found], text) == 0)
        {
            free(text);
            continue;
        }
        if (found == q->count)
        {
            q->names = realloc(q->names, (q->count + 1) * sizeof *q->names);
            q->texts = realloc(q->texts, (q->count + 1) * sizeof *q->texts);
            q->names[q->count] = strdup(name);
            q->texts[q->count++] = NULL;
        }
        free(q->texts[found]);
        q->texts[found] = text;
        logLine(q, 40, "Node %s: %s", name, text);
    }
}

/* The nodes found so far, a "node=... domain=... bl-endpoints=... endpoints=..." text each. */
char **Querier_GetResults(void *querier, int *count)
{
    Querier *q = querier;
    unsigned char message[9000];
    ssize_t length;
    while ((length = recv(q->socket, message, sizeof message, 0)) >= 0)
        readAnswer(q, message, (int)length);
    if (errno != EAGAIN && errno != EWOULDBLOCK)
        logLine(q, 10, "Cannot read the answers: %s", strerror(errno));
    if (q->interval > 0 && time(NULL) >= q->nextQuery)
        query(q);
    *count = q->count;
    if (q->count == 0)
        return NULL;
    char **results = malloc(q->count * sizeof *results);
    for (int i = 0; i < q->count; i++)
        results[i] = strdup(q->texts[i]);
    return results;
}

void Querier_FreeResults(char **results, int count)
{
    for (int i = 0; results != NULL && i < count; i++)
        free(results[i]);
    free(results);
}

void Querier_Destroy(void *querier)
{
    Querier *q = querier;
    for (int i = 0; i < q->count; i++)
    {
        free(q->names[i]);
        free(q->texts[i]);
    }
    free(q->names);
    free(q->texts);
    if (q->socket >= 0)
        close(q->socket);
    if (q->log != NULL)
        fclose(q->log);
    free(q);
}
