/* Stand-in for the two kernel32.dll functions LicenseKeyer calls (a Windows API), mapped by
 * Mono's <dllmap> in AlbeBex.Runtime.dll.config. The volume serial number is derived from this
 * machine's /etc/machine-id, so the PC ID stays the same on every call. */
#include <stdio.h>
#include <string.h>

int GetWindowsDirectory(char *buffer, int size)
{
    const char *directory = "C:\\Windows";
    if (size <= (int)strlen(directory))
        return 0;
    strcpy(buffer, directory);
    return (int)strlen(directory);
}

int GetVolumeInformation(const char *rootPath, char *volumeName, unsigned int volumeNameSize,
                         unsigned int *serialNumber, unsigned int *maximumComponentLength,
                         unsigned int *fileSystemFlags, char *fileSystemName, unsigned int fileSystemNameSize)
{
    unsigned int hash = 2166136261u;
    int c;
    FILE *file = fopen("/etc/machine-id", "r");
    if (file == NULL)
        return 0;
    while ((c = fgetc(file)) != EOF && c != '\n')
        hash = (hash ^ (unsigned int)c) * 16777619u;
    fclose(file);
    *serialNumber = hash;
    *maximumComponentLength = 255;
    *fileSystemFlags = 0;
    if (volumeNameSize > 0)
        volumeName[0] = '\0';
    if (fileSystemNameSize > 4)
        strcpy(fileSystemName, "NTFS");
    return 1;
}
