/* Stand-in for the native cs.dll whose GetData2 gives update_database (178) the connection string kept for a
   database key name ("data", "titles", "pos", ...); the store it reads can't be had here. Built as libcs.so beside
   update_database.exe, where Mono looks for "cs.dll". The string for key K is the environment variable CS_K
   (e.g. CS_data); an unset one gives the empty string. The result must fit the caller's 10240-character buffer. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

void GetData2(const char *value, char *str)
{
    char name[256];
    const char *data;
    snprintf(name, sizeof name, "CS_%s", value);
    data = getenv(name);
    snprintf(str, 1024 * 10, "%s", data ? data : "");
}
