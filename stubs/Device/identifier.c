/* Stand-in for the iOS native GetoOnlyIdentifier (NetWorkMananger's [DllImport("__Internal")]).
   On iOS "__Internal" is the player itself; here the build makes this file lib__Internal.so beside
   the program, which .NET's own probing finds for "__Internal" from any assembly.
   Returns this machine's id: the first line of /etc/machine-id, else the host name, malloc'd (.NET frees it). */
#include <stdio.h>
#include <string.h>
#include <unistd.h>

char *GetoOnlyIdentifier(void)
{
    char id[256] = "";
    FILE *file = fopen("/etc/machine-id", "r");
    if (file != NULL)
    {
        if (fgets(id, sizeof id, file) == NULL)
        {
            id[0] = '\0';
        }
        fclose(file);
    }
    id[strcspn(id, "\r\n")] = '\0';
    if (id[0] == '\0' && gethostname(id, sizeof id - 1) != 0)
    {
        id[0] = '\0';
    }
    return strdup(id);
}
