/* Stand-in for the native VideoFileSystem.dll whose DumpVolume MMStorageMonitor (107) calls to dump a storage volume
   file; the media storage's own volume format can't be had here. This one reads a volume file as a run of 4096-byte
   blocks, an all-zero block being "empty" and any other "data" of no recording context, and writes the XML dump the
   monitor reads: <dump volume time><info .../><contexts/><blocks><block id type .../>...</blocks></dump>. Built as
   libVideoFileSystem.so beside MMStorageMonitor.dll, where Mono looks for "VideoFileSystem.dll". Strings come as
   UTF-16 (CharSet.Unicode); on failure the reason goes to buf (bufLen characters at most) and 0 is returned. */
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <time.h>

#define BLOCK_SIZE 4096

/* UTF-16 to UTF-8, for file names. */
static void to_utf8(const uint16_t *s, char *out, size_t size)
{
    size_t n = 0;
    for (; *s && n + 4 < size; s++) {
        uint32_t c = *s;
        if (c >= 0xD800 && c < 0xDC00 && s[1] >= 0xDC00 && s[1] < 0xE000) {
            c = 0x10000 + ((c - 0xD800) << 10) + (*++s - 0xDC00);
        }
        if (c < 0x80) {
            out[n++] = (char)c;
        } else if (c < 0x800) {
            out[n++] = (char)(0xC0 | c >> 6);
            out[n++] = (char)(0x80 | (c & 0x3F));
        } else if (c < 0x10000) {
            out[n++] = (char)(0xE0 | c >> 12);
            out[n++] = (char)(0x80 | (c >> 6 & 0x3F));
            out[n++] = (char)(0x80 | (c & 0x3F));
        } else {
            out[n++] = (char)(0xF0 | c >> 18);
            out[n++] = (char)(0x80 | (c >> 12 & 0x3F));
            out[n++] = (char)(0x80 | (c >> 6 & 0x3F));
            out[n++] = (char)(0x80 | (c & 0x3F));
        }
    }
    out[n] = 0;
}

static int fail(uint16_t *buf, uint32_t bufLen, const char *reason, const char *file)
{
    char text[1200];
    uint32_t i;
    snprintf(text, sizeof text, "%s: %s", reason, file);
    for (i = 0; bufLen > 0 && i < bufLen - 1 && text[i]; i++) {
        buf[i] = (unsigned char)text[i];
    }
    if (bufLen > 0) {
        buf[i] = 0;
    }
    return 0;
}

static void write_escaped(FILE *f, const char *s)
{
    for (; *s; s++) {
        switch (*s) {
        case '&': fputs("&amp;", f); break;
        case '<': fputs("&lt;", f); break;
        case '"': fputs("&quot;", f); break;
        default: fputc(*s, f);
        }
    }
}

int DumpVolume(const uint16_t *volumeFile, const uint16_t *dumpFile, uint16_t *buf, uint32_t bufLen)
{
    char volume[1024], dump[1024], now[32];
    unsigned char block[BLOCK_SIZE];
    const char *epoch = "0001-01-01T00:00:00";
    FILE *in, *out;
    time_t t = time(NULL);
    int id = 0, written = 0;
    size_t n, i;

    to_utf8(volumeFile, volume, sizeof volume);
    to_utf8(dumpFile, dump, sizeof dump);
    in = fopen(volume, "rb");
    if (!in) {
        return fail(buf, bufLen, "Can't open the volume", volume);
    }
    out = fopen(dump, "w");
    if (!out) {
        fclose(in);
        return fail(buf, bufLen, "Can't create the dump", dump);
    }
    strftime(now, sizeof now, "%Y-%m-%dT%H:%M:%SZ", gmtime(&t));
    fputs("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<dump volume=\"", out);
    write_escaped(out, volume);
    fprintf(out, "\" time=\"%s\">\n  <contexts />\n  <blocks>\n", now);
    while ((n = fread(block, 1, BLOCK_SIZE, in)) > 0) {
        int empty = 1;
        for (i = 0; i < n && empty; i++) {
            empty = block[i] == 0;
        }
        written += !empty;
        fprintf(out, "    <block id=\"%d\" type=\"%s\" write=\"%d\" begin=\"%s\" end=\"%s\" />\n",
                id++, empty ? "empty" : "data", empty ? 0 : written, epoch, epoch);
    }
    fprintf(out, "  </blocks>\n  <info nBlockSize=\"%d\" nBlocksCount=\"%d\" nWriteCounter=\"%d\" />\n</dump>\n",
            BLOCK_SIZE, id, written);
    fclose(in);
    return fclose(out) == 0 ? 1 : fail(buf, bufLen, "Can't write the dump", dump);
}
