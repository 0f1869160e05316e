/* Stand-in for the printing system (the Windows print spooler; on Mono, System.Drawing.Printing
 * asks CUPS through libcups). Each printer queue is a folder under $ALBEBEX_PRINTER_QUEUES
 * (default /tmp/albebex-printer-queues); printing a file drops a copy into its queue's folder.
 * Built as libcups.so.2 and found before the system's by LD_LIBRARY_PATH (see README). */
#include <dirent.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

typedef struct { char *name, *instance; int is_default, num_options; void *options; } cups_dest_t;

static const char *queues(void)
{
    const char *root = getenv("ALBEBEX_PRINTER_QUEUES");
    return root && *root ? root : "/tmp/albebex-printer-queues";
}

const char *cupsGetDefault(void) { return NULL; }
const char *cupsGetPPD(const char *printer) { return NULL; }
void *ppdOpenFile(const char *filename) { return NULL; }
void ppdClose(void *ppd) { }
void *ppdFindOption(void *ppd, const char *keyword) { return NULL; }
int cupsParseOptions(const char *arg, int num_options, void **options) { *options = NULL; return 0; }
void cupsFreeOptions(int num_options, void *options) { }

/* One destination per queue folder. */
int cupsGetDests(cups_dest_t **dests)
{
    char path[4096];
    struct stat info;
    struct dirent *entry;
    int count = 0;
    DIR *dir = opendir(queues());
    *dests = NULL;
    if (dir == NULL)
        return 0;
    while ((entry = readdir(dir)) != NULL) {
        snprintf(path, sizeof path, "%s/%s", queues(), entry->d_name);
        if (entry->d_name[0] == '.' || stat(path, &info) != 0 || !S_ISDIR(info.st_mode))
            continue;
        *dests = realloc(*dests, (count + 1) * sizeof(cups_dest_t));
        memset(&(*dests)[count], 0, sizeof(cups_dest_t));
        (*dests)[count++].name = strdup(entry->d_name);
    }
    closedir(dir);
    return count;
}

void cupsFreeDests(int num_dests, cups_dest_t *dests)
{
    for (int i = 0; i < num_dests; i++)
        free(dests[i].name);
    free(dests);
}

const char *cupsTempFile(char *buffer, int length)
{
    snprintf(buffer, length, "/tmp/albebex-print-XXXXXX");
    close(mkstemp(buffer));
    return buffer;
}

/* Copies the file into the printer's queue folder; returns the job number, 0 on failure. */
int cupsPrintFile(const char *printer, const char *filename, const char *title, int num_options, void *options)
{
    static int job;
    char target[4096];
    char buffer[65536];
    size_t n;
    const char *name = strrchr(filename, '/');
    FILE *in, *out;
    snprintf(target, sizeof target, "%s/%s/%ld-%d-%s", queues(), printer, (long)time(NULL), ++job, name ? name + 1 : filename);
    if ((in = fopen(filename, "rb")) == NULL)
        return 0;
    if ((out = fopen(target, "wb")) == NULL) {
        fclose(in);
        return 0;
    }
    while ((n = fread(buffer, 1, sizeof buffer, in)) > 0)
        fwrite(buffer, 1, n, out);
    fclose(in);
    fclose(out);
    return job;
}
