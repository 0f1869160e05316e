/* Stand-in for the native ps2pdfsdk.dll PostScript-to-PDF converter (a Windows SDK), mapped by
 * Mono's <dllmap> in albebex.exe.config. VeryPDF_PSToPDF takes the converter's command line,
 * e.g. `ps2pdf -$ KEY "in.ps" "out.pdf"`, and runs Ghostscript's pdfwrite device on the two
 * quoted paths. Options (such as -$ and its key) are skipped. Returns 1 when Ghostscript
 * succeeded, 0 otherwise. */
#include <string.h>
#include <sys/types.h>
#include <sys/wait.h>
#include <unistd.h>
#include <stdlib.h>

#define MAX_PATH_LENGTH 4096

/* Copies the next double-quoted value after *cursor into target; 0 when there is none. */
static int next_quoted(const char **cursor, char *target)
{
    const char *start = strchr(*cursor, '"');
    const char *end;
    if (start == NULL)
        return 0;
    end = strchr(start + 1, '"');
    if (end == NULL || end - start - 1 >= MAX_PATH_LENGTH)
        return 0;
    memcpy(target, start + 1, end - start - 1);
    target[end - start - 1] = '\0';
    *cursor = end + 1;
    return 1;
}

int VeryPDF_PSToPDF(const char *commandLine)
{
    char input[MAX_PATH_LENGTH], output[MAX_PATH_LENGTH + 16];
    const char *cursor = commandLine;
    pid_t child;
    int status;

    if (commandLine == NULL || !next_quoted(&cursor, input))
        return 0;
    strcpy(output, "-sOutputFile=");
    if (!next_quoted(&cursor, output + strlen(output)))
        return 0;

    child = fork();
    if (child < 0)
        return 0;
    if (child == 0)
    {
        execlp("gs", "gs", "-q", "-dSAFER", "-dBATCH", "-dNOPAUSE", "-sDEVICE=pdfwrite",
               output, "-f", input, (char *)NULL);
        _exit(127);
    }
    if (waitpid(child, &status, 0) < 0)
        return 0;
    return WIFEXITED(status) && WEXITSTATUS(status) == 0 ? 1 : 0;
}
